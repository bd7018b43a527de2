using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 会話（ストーリー）画面。会話文はマスターの mst_world_text（テキストIDの行）から読む。
/// エリアのお話（mst_world.world_text_info）の後はクエスト選択へ、ストーリークエストのお話（mst_dungeon.start_text_id）の後は
/// 既読を Dungeon/story で送ってクエスト開始へ。タップでひとことずつ出し、最後にスキップ（次へ）ボタンで進む。
/// </summary>
public class TalkControl : MonoBehaviour
{
	private const string TALK_FACE_IMG_PATH = "Sprites/Face/";
	private const string NEXT_IMG_PATH = "new/Talk/area_next_button";

	[SerializeField]
	private Object talk_R;

	[SerializeField]
	private Object talk_L;

	[SerializeField]
	private GameObject parentOfContent;

	[SerializeField]
	private Image _skipButton;

	private List<StoryTextElement> _textList;
	private int _talkCount;
	private bool _talkFinished;
	private bool _isMoving;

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

	private void Start()
	{
		_textList = CreateStoryTextList(GetTextId(SingletonMono<GameDataManager>.Instance));

		// 会話文が無ければそのまま次へ
		if (_textList.Count == 0)
		{
			talkEnd();
			return;
		}
		addContent();
	}

	private static string GetTextId(GameDataManager gameData)
	{
		switch (gameData.StoryType)
		{
			case StoryType.AreaStory:
				DBRecord.mstWorld world = WebApiUtility.getMstWorld(gameData.AreaSelectedWorldId);
				return world == null ? null : world.world_text_info;
			case StoryType.QuestStartStory:
				DBRecord.mstDungeon dungeon = WebApiUtility.getMstDungeon(gameData.StoryQuestDungeonId);
				return dungeon == null ? null : dungeon.start_text_id;
		}
		return null;
	}

	/// <summary>
	/// 画面タップで次のひとこと
	/// </summary>
	public void touchScreen()
	{
		if (_talkFinished)
		{
			return;
		}
		addContent();
	}

	/// <summary>
	/// スキップ（最後は次へ）ボタン
	/// </summary>
	public void OnPressSkip()
	{
		MonoSingleton<AudioManager>.instance.PlayButtonSE();

		talkEnd();
	}

	private void addContent()
	{
		StoryTextElement textElement = _textList[_talkCount];
		DBRecord.mstChara charaInfo = WebApiUtility.getMstChara(textElement.CharaInfoId);

		GameObject node = (GameObject)Instantiate(_talkCount % 2 == 0 ? talk_L : talk_R);
		node.transform.SetParent(parentOfContent.transform, false);
		node.transform.FindChild("Face").GetComponent<Image>().sprite = getFaceSprite(charaInfo.identifier, textElement.Expression);
		node.transform.FindChild("Baloon/Text").GetComponent<Text>().text = textElement.Text;
		node.transform.FindChild("Name").GetComponent<Text>().text = charaInfo.name;

		_talkCount++;
		if (_talkCount == _textList.Count)
		{
			_talkFinished = true;
			_skipButton.sprite = Resources.Load<Sprite>(NEXT_IMG_PATH);
		}
	}

	// 表情のスプライト（ReviewControl と同じ face_{キャラ識別子の先頭3文字}2 の表情番号）
	private static Sprite getFaceSprite(string charaExpression, string expression)
	{
		if (charaExpression.Length > 3)
		{
			charaExpression = charaExpression.Substring(0, 3);
		}
		Object[] objects = Resources.LoadAll(TALK_FACE_IMG_PATH + string.Format("face_{0}2", charaExpression));
		return (Sprite)objects[GameData.getExpressionId(expression)];
	}

	private void talkEnd()
	{
		if (_isMoving)
		{
			return;
		}
		_isMoving = true;
		_talkFinished = true;

		GameDataManager gameData = SingletonMono<GameDataManager>.Instance;
		if (gameData.StoryType == StoryType.QuestStartStory)
		{
			// 既読にしてストーリークエストの開始へ
			WebApi.GI().Dungeon_Story(result => {
				MonoSingleton<SceneManager>.instance.moveScene("QuestStart");
			}, gameData.StoryQuestDungeonId);
			return;
		}

		DBRecord.mstWorld world = WebApiUtility.getMstWorld(gameData.AreaSelectedWorldId);
		bool isMulti = world != null && world.type.Equals(AreaSelectTabControl.WorldTypeMulti);
		MonoSingleton<SceneManager>.instance.moveScene(isMulti ? "MultiDungeonSelect" : "DungeonSelect");
	}

	/// <summary>
	/// テキストIDの会話文（mst_world_text の行を id 順に）。無ければ空
	/// </summary>
	public static List<StoryTextElement> CreateStoryTextList(string textId)
	{
		return WebApi.GI().masterDataTable.mst_world_text.Where(text => text.identifier == textId).OrderBy(text => text.id)
			.Select(text => new StoryTextElement(text.chara_info_id, text.expression, text.text, text.voice_id)).ToList();
	}
}
