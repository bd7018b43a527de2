/*
 * Scrolls a title and a subtitle text from right to left across the header in a loop. Init picks
 * the text. After the tutorial, SetAllText maps the scene name to a page number through the SCENE
 * enum and fetches that page's header entries; during the tutorial, fixed strings are used for two
 * scenes. Each setup path measures text widths, caches start positions and sets isInitDone, then
 * schedules StartAnimation after holdTime. The end of each subtitle run calls
 * OnCompleteSubtitleAnimation, which resets positions and reschedules, moving to the next entry
 * after two plays.
 */
using UnityEngine;
using UnityEngine.UI;
using DBDefinitions;
using DBRecord;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ControlSubtitle : MonoBehaviour
{

	//シーンごとの番号と、描画する文字
	private enum SCENE
	{
		Bonus = 130,
		Home = 200,
		Friend = 230,
		Mission = 240,
		Album = 250,
		Present = 260,
        Touch = 270,
		AreaSelect = 300,
        DungeonSelect = 303,
        MultiEditSetting = 306,
        MultiDungeonSelect = 307,
        MultiQuestRoomSelect = 308,
        MultiQuestStart = 309,
        QuestStart = 304,
		Room = 400,
		JobAbility = 410,
		JobChange = 420,
		EquipmentList = 430,
		Still = 440,
		Item = 450,
		MemoryForm = 460,//旧パーティ編成画面
        CoachInfo = 470,
        CoachInfoDetail = 470,
		EquipJobForm = 480,
		Gacha = 500,
		HeroStonePurchase = 510,
		Trade = 520,
		Menu = 600
	}

	//コルーチン名
	private const string COROUTINE_TITLE_ANIM = "TitleAnimation";
	private const string COROUTINE_SUBTITLE_ANIM = "SubtitleAnimation";

	//DBのデフォルト値
	private const string DEFAULT_FORMAT = "0000-00-00 00:00:00";

	[SerializeField]
	private Text title;
	private Transform titleTr;
	[SerializeField]
	private Text subtitle;
	private Transform subtitleTr;

	private float screenW;
	private float screenWidthHalf;
	private float titleWidth;
	private float subtitleW;
	/// <summary>
	/// Scroll speed in canvas units per second, since it is scaled by Time.deltaTime.
	/// </summary>
	private float velocity = 180f;     //identical to scrollableTextArea
	private Vector3 originPosForTitle;
	private Vector3 originPosForSubtitle;

	//初期化は全部済んでるか
	private bool isInitDone = false;
	//チュートリアルが終わってるか
	private bool isTutorialEnd = false;
	//アニメーションを再生した回数
	private int playTime = 0;
	//次に出す画面
	private int currentIndex = 0;
	/// <summary>
	/// Seconds of pause, via Invoke, before each scroll starts.
	/// </summary>
	private float holdTime = 2.0f;     //identical to scrollableTextArea

	/// <summary>
	/// Set only on the post-tutorial path; tutorial mode never reads it.
	/// </summary>
	private List<mstHeaderText> headerText;

	#region initializes

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="canvasW">Canvas のwidth</param>
	public void Init(float canvasW)
	{
		title.GetComponent<RectTransform>().sizeDelta = new Vector2(620f, 62f);

		screenW = canvasW;
		// Half width, used by the subtitle's end bound.
		screenWidthHalf = screenW / 2.0f;
		//チュートリアルが終わってるか
		isTutorialEnd = GameData.IsTutorialEnd();
		if (isTutorialEnd)
		{
            SetAllText();
		}
		else
		{
			SetSubtitleForTutorial();
		}
	}

	void OnEnable()
	{
		// Restarts from the start positions after every re-enable. If enabled before Init,
		// ResetStringsPosition returns early, and the coroutines exit at once because isInitDone
		// is still false.
		ResetStringsPosition();
		Invoke("StartAnimation", holdTime);
	}

	void OnDisable()
	{
		// Cancels the pending start as well as the running coroutines, so nothing resumes while
		// disabled.
		CancelInvoke("StartAnimation");
		StopAnimation();
	}

	public void SetAllText(string additionalSceneName = null)
	{
		int sceneNo = -1;
		string nowFile = MonoSingleton<SceneManager>.instance.GetCurrentScene();
        if (null == additionalSceneName)
        {
            sceneNo = GetCurrentSceneNo(nowFile);
        }
        else
        {
            // Lets a caller show another scene's texts; positions are reset so the new text starts
            // from the origin.
            sceneNo = GetCurrentSceneNo(additionalSceneName);
            // 内から表示する場合初期位置に戻す
            ResetStringsPosition();
        }
        // Scene names outside the SCENE enum get no scrolling; only the Talk scene still sets a
        // title, taken from the world record.
        if (-1 == sceneNo)
        {
            if ("Talk".Equals(nowFile))
            {
                int worldId = SingletonMono<GameDataManager>.Instance.AreaSelectedWorldId;

                //Hardなシーンを初めていくとエリア名がでない

                if (0 == worldId)
                {
                    // A world id of 0 is replaced by 1001 so that a world title is still found.
                    worldId = 1001;
                }


                mstWorld targetWorld = WebApi.GI().masterDataTable.mst_world.FirstOrDefault(world => world.id == worldId);
                title.text = targetWorld.title;

            }
			return;
		}
		//シーンの番号による表示処理
		headerText = WebApiUtility.getMstHeaderTextList(sceneNo);
		currentIndex = 0;
		playTime = 0;

		// Both branches do the same setup; an empty list leaves the texts unchanged and schedules
		// nothing.
		if (1 < headerText.Count)
		{
			InitTexts(currentIndex);
			isInitDone = true;
			Invoke("StartAnimation", holdTime);
		}
		else if (0 != headerText.Count)
		{
			InitTexts(currentIndex);
			isInitDone = true;
			Invoke("StartAnimation", holdTime);
		}
	}


	/// <summary>
	/// 文字の中身をセット
	/// </summary>
	/// <param name="index"> mstHeaderText リストの Index</param>
	private void InitTexts(int index)
	{
		title.text = headerText[index].title;
		titleWidth = title.preferredWidth;

		subtitle.text = headerText[index].text;
		subtitleW = subtitle.preferredWidth;

		subtitleTr = subtitle.transform;
		titleTr = title.transform;

		// Start positions are taken from wherever the texts are now, so after a scroll, callers
		// reset positions before calling this.
		originPosForTitle = titleTr.localPosition;
		originPosForSubtitle = subtitleTr.localPosition;
		// Afterwards it points to the next entry, e.g. 1 after loading entry 0.
		currentIndex++;
	}

	/// <summary>
	/// チュートリアルを表示する時の文字セット
	/// </summary>
	private void SetSubtitleForTutorial()
	{
		title.text = "チュートリアル";
        string sceneFileName = MonoSingleton<SceneManager>.instance.GetCurrentScene();
        bool isActive = false;
        // Only Touch and EquipJobForm get a subtitle and animation; in any other scene the title
        // changes but nothing scrolls.
        switch(sceneFileName)
        {
            case "Touch":
                subtitle.text = "フリックやタップをすると親密度がUPするよ！";
                isActive = true;
                break;
            case "EquipJobForm":
                subtitle.text = "りかこを選択してください。（黄色の服を着ている部員でーす！）";
                isActive = true;
                break;
        }

		//アニメーションさせる
		if (isActive)
		{
			titleWidth = title.preferredWidth;
			titleTr = title.transform;

			subtitleW = subtitle.preferredWidth;
			subtitleTr = subtitle.transform;

			originPosForTitle = titleTr.localPosition;
			originPosForSubtitle = subtitleTr.localPosition;

			isInitDone = true;
			Invoke("StartAnimation", holdTime);
		}
	}

	//シーン外から表示するための処理 
	public void SetSubtitle(string sub)
	{
		subtitle.text = sub;

		subtitleW = subtitle.preferredWidth;
		// ResetStringsPosition also stops the coroutines, so the new text moves again only when
		// StartAnimation next runs.
		ResetStringsPosition();
	}
	#endregion

	#region 文字の位置初期化
	//位置リセット
	private void ResetStringsPosition()
	{
		// Transforms and origins are unset until one of the setup paths has run.
		if (!isInitDone)
		{
			return;
		}
		StopAnimation();
		subtitleTr.localPosition = originPosForSubtitle;
		titleTr.localPosition = originPosForTitle;
	}
	#endregion

	#region animation 
	//アニメーション開始
	private void StartAnimation()
	{
		// Stopping first keeps a repeated call from running two copies of each coroutine; the
		// string names let StopCoroutine find them.
		StopAnimation();
		StartCoroutine(COROUTINE_TITLE_ANIM);
		StartCoroutine(COROUTINE_SUBTITLE_ANIM);
	}
	//アニメーション終了
	private void StopAnimation()
	{
		StopCoroutine(COROUTINE_TITLE_ANIM);
		StopCoroutine(COROUTINE_SUBTITLE_ANIM);
	}
	#region Coroutine
	/// <summary>
	/// 見出しを流すアニメーション
	/// </summary>
	private IEnumerator TitleAnimation()
	{
		if (!isInitDone)
		{
			yield break;
		}
		//右から左のアニメーションにしたいから確実に左に見切れたら処理抜け
		while (titleTr.localPosition.x > 0 - (screenW / 2 + titleWidth))
		{
			Vector3 pos = titleTr.localPosition;
			pos.x -= velocity * Time.deltaTime;
			titleTr.localPosition = pos;

			yield return null;
		}
	}


	/// <summary>
	/// 字幕を流すアニメーション
	/// </summary>
	private IEnumerator SubtitleAnimation()
	{
		if (!isInitDone)
		{
			yield break;
		}

		// Rearranged, this runs while x > -(screenW/2 + subtitleW); with screenW 640 and subtitleW
		// 400 it ends at -720, 4 s from x 0. Only this coroutine drives the next cycle.
		while (subtitleTr.localPosition.x - screenWidthHalf > 0 - (screenW + subtitleW))
		{
			Vector3 pos = subtitleTr.localPosition;
			pos.x -= velocity * Time.deltaTime;
			subtitleTr.localPosition = pos;

			yield return null;
		}
		OnCompleteSubtitleAnimation();
	}

	#endregion
	#endregion


	#region methodes on completing animation

	/// <summary>
	/// 次の文字のアニメーション まだ再生回数が足りなかったらそっちに行く
	/// </summary>
	private void OnCompleteSubtitleAnimation()
	{
		bool isNotFinished = false;

		if (isTutorialEnd)
		{
			//2回再生したら次のリストに行く
			if (1 != headerText.Count)
			{
				// Example with three entries: entry 0 plays twice, then entry 1 twice, then entry
				// 2. Once currentIndex equals Count the condition stays false, playTime keeps
				// rising, and the last entry repeats.
				playTime++;
				if (2 == playTime && currentIndex != headerText.Count)
				{
					playTime = 0;
					// Reset before InitTexts so the origins it captures are the start positions,
					// not the off-screen end.
					ResetStringsPosition();
					InitTexts(currentIndex);
					Invoke("StartAnimation", holdTime);
					isNotFinished = true;
				}
			}
		}

		if (!isNotFinished)
		{
			ResetStringsPosition();
			Invoke("StartAnimation", holdTime);
		}
	}
	#endregion

	//サーバーから取得したものとクライアントで定義した値を比較
	private int GetSceneNo(string sceneName)
	{
		mstHeaderText[] headerTextArray = WebApi.GI().masterDataTable.mst_header_text;

		for (int count = 0; count < headerTextArray.Length; count++)
		{
			if (headerTextArray[count].priority == 1 && headerTextArray[count].title == sceneName)
			{
				return headerTextArray[count].page_no;
			}
		}
		return -1;
	}

	#region clientData of the scene

	//クライアント側の画面判定のためのメソッド
	private int GetCurrentSceneNo(string SceneFileName)
	{
		int intScene = -1;
		// Exact, case-sensitive match against the enum names; e.g. Still returns 440 and an
		// unknown name returns -1.
		foreach (string s in System.Enum.GetNames(typeof(SCENE)))
		{
			if (s == SceneFileName)
			{
				intScene = (int)System.Enum.Parse(typeof(SCENE), s);
				break;
			}
		}
		return intScene;
	}
	#endregion

	#region BH功的ーな字幕の取得


	/// <summary>
	/// タイトルのみを変更する（ガチャのスターンボーナス獲得時に使用）
	/// </summary>
	/// <param name="sceneTitle">Scene title.</param>
	public void ChangeTitle(string sceneTitle)
	{
		// Only the text changes; titleWidth keeps the previous measurement, so the title's scroll
		// bound uses the old width until InitTexts runs again.
		title.text = sceneTitle;
	}

	#endregion
}
