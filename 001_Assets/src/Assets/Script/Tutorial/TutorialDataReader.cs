using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// チュートリアルのセリフデータ読み込み。
/// Resources の new/Tutorial/TutorialSerif_{セクション番号}（1 行に 話者名,本文。本文の \n は改行）を読む。
/// </summary>
public class TutorialDataReader
{
	private const string PATH_TUTORIAL_SERIF = "new/Tutorial/TutorialSerif_";

	private List<TutorialSerif> serifList = new List<TutorialSerif>();

	public TutorialDataReader(int sectionNo)
	{
		TextAsset textAsset = Resources.Load<TextAsset>(PATH_TUTORIAL_SERIF + sectionNo);
		if (null == textAsset) {
			return;
		}

		StringReader reader = new StringReader(textAsset.text);
		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			if (string.Empty == line) {
				continue;
			}

			string[] text = line.Split(new char[] { ',' }, 2);
			serifList.Add(new TutorialSerif(text[0], text[1]));
		}
	}

	public List<TutorialSerif> SerifList
	{
		get { return serifList; }
	}
}
