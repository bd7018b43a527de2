using Xunit;

public class AesCryptGraphyTests
{
	[Fact]
	public void SaveFileCipherRoundTripsWith256BitBlocks()
	{
		string text = "{\"trn_user_player\":[" + string.Join(",", System.Linq.Enumerable.Repeat("{\"id\":1,\"name\":\"コーチ\"}", 2000)) + "]}";
		string encrypted = AesCryptGraphy.encryptRJ256(text);
		Assert.NotEqual(text, encrypted);
		// ゼロ詰めのパディングは復号後も残る（Mono と同じ）
		Assert.Equal(text, AesCryptGraphy.DecryptRJ256(encrypted).TrimEnd('\0'));
	}
}
