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

	[Fact]
	public void TrafficCipherRoundTripsAndDependsOnTheKey()
	{
		string key = "0123456789abcdef";
		string encrypted = AesCryptGraphy.connectParameterEncryptRJ128("{\"param\":{}}", key);
		Assert.Equal("{\"param\":{}}", AesCryptGraphy.connectParameterDecryptRJ128(encrypted, key).TrimEnd('\0'));
		Assert.NotEqual(encrypted, AesCryptGraphy.connectParameterEncryptRJ128("{\"param\":{}}", "fedcba9876543210"));
	}
}
