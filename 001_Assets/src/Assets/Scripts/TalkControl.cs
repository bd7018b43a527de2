using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 会話（ストーリー）画面。会話文は Resources の Story/{テキストID}（1 行に キャラID,表情,本文,ボイスID）から読む。
/// </summary>
public class TalkControl : MonoBehaviour
{
	private const string STORY_TEXT_PATH = "Story/";

	public enum StoryType
	{
		AreaStory,
		QuestStartStory,
		QuestEndStory,
		Review,
	}

	/// <summary>
	/// 会話のひとこと
	/// </summary>
	public class StoryTextElement
	{
		public int CharaInfoId { get; private set; }
		public string Expression { get; private set; }
		public string Text { get; private set; }
		public string VoiceId { get; private set; }

		public StoryTextElement(int charaInfoId, string expression, string text, string voiceId)
		{
			CharaInfoId = charaInfoId;
			Expression = expression;
			Text = text;
			VoiceId = voiceId;
		}

		// 探索の振り返り（mst_review）のひとこと
		public StoryTextElement(DBRecord.mstReview review)
			: this(review.chara_info_id, review.expression, review.text, review.voice_id)
		{
		}
	}

	/// <summary>
	/// テキストIDの会話文を読む。無ければ空
	/// </summary>
	public static List<StoryTextElement> CreateStoryTextList(string textId)
	{
		var list = new List<StoryTextElement>();
		TextAsset textAsset = Resources.Load<TextAsset>(STORY_TEXT_PATH + textId);
		if (textAsset == null)
		{
			return list;
		}
		var reader = new StringReader(textAsset.text);
		string line;
		while ((line = reader.ReadLine()) != null)
		{
			string[] columns = line.Split(new[] { ',' }, 4);
			int charaInfoId;
			if (columns.Length < 3 || !int.TryParse(columns[0], out charaInfoId))
			{
				continue;
			}
			list.Add(new StoryTextElement(charaInfoId, columns[1], columns[2], columns.Length > 3 ? columns[3] : string.Empty));
		}
		return list;
	}
}
