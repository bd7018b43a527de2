/// <summary>
/// チュートリアルのセリフ１行（話者名と本文）
/// </summary>
public class TutorialSerif
{
	public TutorialSerif(string name, string text)
	{
		this.name = name;
		text = text.Replace(@"\n", "\n");
		this.text = text;
	}

	public string Name
	{
		get { return name; }
	}

	public string Text
	{
		get { return text; }
	}

	private string name;
	private string text;
}
