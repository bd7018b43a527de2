/*
 * Runs a tutorial dialogue overlay: Init loads the lines for a section number, and OnEnable (or
 * Init itself for section 37) shows the first line and fades the balloon in. Each NextSerif call
 * either finishes the current line's typing animation or shows the next line, and the speaker's
 * name decides which character is highlighted and which name tag and arrow appear. When the lines
 * run out, the canvas group fades out, the stored callback runs, and outside sections 30, 35 and
 * 37 the character images and background are hidden. It also shows the skip popup, warning popups
 * chosen by code, and the coach name entry that sends the name to the server before advancing
 * tutorial progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ControlTutorial : MonoBehaviour
{
	/* キャラクター名 */
	private const string NAME_MAYU = "まゆ";
	private const string NAME_KOMUGI = "こむぎ";

	/* Mayu = Left(Point_01), Komugi = Right(Point_06) */
	[SerializeField] private Transform 	charaParent;
	[SerializeField] private RawImage 	mayuImage;
	[SerializeField] private RawImage 	komugiImage;
	[SerializeField] private Image 		background;
	[SerializeField] private Image 		directionLeft;
	[SerializeField] private Image 		directionRight;
	[SerializeField] private Text 		message;
	[SerializeField] private CanvasGroup cg;
	[SerializeField] private Image 		nameTagImage;
	[SerializeField] private Text 		charaName;
	[SerializeField] private GameObject popup;

	/* スキップ機能関連 */
	[SerializeField] private Button skipButton;
	[SerializeField] private Button outsideSkipButton;

	/* セリフ管理*/
	[SerializeField] private BalloonTextController 	textController;

	/* グローバルメッセージポップアップ（一部処理だけ使うかも） */
	[SerializeField] private InitPopup commonPopupMgr;
	[SerializeField] private GameObject commonPopup;

	/* コーチ名入力ポップアップ（ID20020） */
	[SerializeField] private GameObject coachNamePopup;
    [SerializeField] private Button coachNameConfirmButton;
    [SerializeField] private Text coachName;
  
	/* チュートリアルデータ */
	List<TutorialSerif> serifList;
	/// <summary>
	/// Cached line count; it stays zero until Init runs, so an OnEnable before Init hides the
	/// characters and does nothing else.
	/// </summary>
	int serifListSize;
	/// <summary>
	/// Index of the next line to show, not of the one on screen; SetDatas advances it only after a
	/// line is really set.
	/// </summary>
	int currentIndex;

	System.Action callback;

	private List<Sprite> nameTagImageList = new List<Sprite>();

	/// <summary>
	/// Grey tint applied to whichever character is not speaking.
	/// </summary>
	private Color32 idleColor = new Color32(100, 100, 100, 255);
	private Color32 originColor = new Color32(255, 255, 255, 255);

	int sectionNo;

	public void Init(int section, System.Action callback)
	{
		// The list is only empty on the first call, so later calls skip loading the sprites and do
		// not register the skip listener a second time.
		if (nameTagImageList.Count == 0){
			string[] nameBasePath = new string[] {
				"new/Tutorial/name_base_may",
				"new/Tutorial/name_base_kom",
			};

			for (int i = 0; i < nameBasePath.Length; i++){
				// Index 0 is Mayu's tag and index 1 is Komugi's, the order SetBalloonDirection
				// relies on.
				nameTagImageList.Add(Resources.Load<Sprite>(nameBasePath[i]));
			}

			skipButton.onClick.AddListener(() => {
				MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
				// Skipping saves tutorial progress with argument 1, and the Home scene loads only
				// in that call's completion callback.
				WebApi.GI().UpdateTutorialProgress(() => {
					MonoSingleton<SceneManager>.instance.moveScene("Home");
				}, 1);
			});
		}

		// Runs before sectionNo is assigned, so it works from the parameter alone.
		ChangeUniform(section);

		this.sectionNo = section;
		serifList = new TutorialDataReader(this.sectionNo).SerifList;
		serifListSize = serifList.Count;
		currentIndex = 0;

		this.callback = callback;

		// Section 37 shows its first line at once instead of waiting for OnEnable.
		if (this.sectionNo == 37){
			SetDatas();
			FadeBalloon(true);
		}

		if (this.sectionNo == 35 || this.sectionNo == 37){
			outsideSkipButton.gameObject.SetActive(false);
		}
	}

	void ChangeUniform(int section) 
	{
		// 模擬戦後にユニフォームに着替える
		if (section > 3 && section < 30) {
			// 編成画面に遷移したタイミングでパックされたユニフォームを外す
			AssetBundleUtility.setCharacterStandImage(mayuImage, 1, 1, true);
			AssetBundleUtility.setCharacterStandImage(komugiImage, 5, 1, true);
		} else if (GameData.GetTutorialProgress() == 6){
			// 6章終了時はすでにユニフォームに着替えているので処理を終了
			return;
		} else {
			// 編成から出たらユニフォームに着替え
			AssetBundleUtility.setCharacterStandImage(mayuImage, 1, 0, true);
			AssetBundleUtility.setCharacterStandImage(komugiImage, 5, 0, true);
		}
	}

	/** OnEnable直後にチュートリアルが発火するので、
	  * そのための初期設定を見やすくまとめておこう。
	  */
	void OnEnable() 
	{
		if (serifListSize == 0)	{
			charaParent.gameObject.SetActive(false);
			return;
		}

		SetDatas();
		FadeBalloon(true);
	}

	void SetDatas() 
	{
		// 前回のセリフが表示中だったらアニメーションをスキップする
		if (!textController.IsPopSkip && !textController.IsCompleteDisplayText) {
			textController.showAllText();
			return;
		}

		textController.SetNextLine(serifList[currentIndex].Text);
		// テキストによって表示位置を変える
		SetBalloonDirection(serifList[currentIndex].Name);
		currentIndex++;
	}

	/* カットインの表示位置を調整 */
	void SetBalloonDirection(string name) 
	{
		// If the same speaker talks again, the highlight and arrow stay as they are; the empty
		// check forces the first line to set them.
		if (charaName.text != string.Empty && name == charaName.text) {
			return;
		}

		SetImageColor(name);

		// Any name other than Mayu's is treated as Komugi.
		if (NAME_MAYU == name) {
			charaName.text = NAME_MAYU;
			nameTagImage.sprite = nameTagImageList[0];
			directionLeft.gameObject.SetActive(true);
			directionRight.gameObject.SetActive(false);
		}
		else {
			charaName.text = NAME_KOMUGI;
			nameTagImage.sprite = nameTagImageList[1];
			directionLeft.gameObject.SetActive(false);
			directionRight.gameObject.SetActive(true);
		}
	}

	void SetImageColor(string name)
	{
		if (NAME_MAYU == name) {
			mayuImage.color = originColor;
			komugiImage.color = idleColor;
			// Moving the speaker to the last sibling draws it in front of the other character.
			mayuImage.transform.SetAsLastSibling();
		}
		else {
			mayuImage.color = idleColor;
			komugiImage.color = originColor;
			komugiImage.transform.SetAsLastSibling();
		}
	}

	void FadeBalloon(bool isOn) 
	{
		if (null == cg)	return;

		// A fade starts only from fully hidden or fully shown, so a call made while a fade is
		// running does nothing.
		if (isOn && cg.alpha == 0f) {
			StartCoroutine("FadeIn");
		}
		else if (!isOn && cg.alpha == 1f) {
			StartCoroutine("FadeOut");
		}
	}

	/* 表示フェードイン */
	IEnumerator FadeIn() 
	{
		while (cg.alpha < 1f) {
			// At a rate of 2 per second, a full fade takes about half a second.
			cg.alpha += Time.deltaTime * 2f;
			yield return null;
		}

		cg.alpha = 1f;
	}

	/* 表示フェードアウト */
	IEnumerator FadeOut() 
	{
		while (cg.alpha > 0f) {
			cg.alpha -= Time.deltaTime * 2f;
			yield return null;
		}

		cg.alpha = 0f;
		if (null != callback) callback();

		if (30 != this.sectionNo && 35 != this.sectionNo && 37 != this.sectionNo) {
			mayuImage.gameObject.SetActive(false);
			komugiImage.gameObject.SetActive(false);
			background.gameObject.SetActive(false);
		}
	}

	public void NextSerif() 
	{
		// ポップアップ表示中は無効
		if (popup.activeSelf)	{
			return;
		}

		// 最後のセリフが表示されたらフェードアウト補完
		if (currentIndex >= serifListSize) {
			if (!textController.IsPopSkip && !textController.IsCompleteDisplayText) {
				textController.showAllText();
				return;
			}

			FadeBalloon(false);
			return;
		}

		SetDatas();
	}

	public void ShowSkipPopup() 
	{
		if (!popup.activeSelf) {
			popup.SetActive(true);
		}
	}

	/* 汎用エラーメッセージ処理 */
	public void SetMessage(int type) 
	{
		// Codes 20020 and 20034 are the server error codes passed on by ShowCoachNamePopup; for
		// any other type the popup is still activated without SetMessage being called.
		switch (type) {
			// チュートリアルで進行不能になる警告だからタイトルが課金警告だけど文は自由に書いていい。
			case 1:
				commonPopupMgr.SetMessage(InitPopup.POPUP_TYPE.WARNING_TUTORIAL, () => {});
				break;

			case 2:
				commonPopupMgr.SetMessage(InitPopup.POPUP_TYPE.WARNING_BEFORE_MEMBER_SETTING, () => {});
				break;

			case 3:
				commonPopupMgr.SetMessage(InitPopup.POPUP_TYPE.WARNING_TUTORIAL_EQUIPJOB, () => {});
				break;

			case 20020:
				commonPopupMgr.SetMessage(InitPopup.POPUP_TYPE.ERROR_INPUT_INVALID_NAME, () => {});
				break;

			case 20034:
				commonPopupMgr.SetMessage(InitPopup.POPUP_TYPE.ERROR_INPUT_STRING_NUM_OVER_12, () => {});
				break;
		}

		commonPopup.SetActive(true);
	}

	public void ShowCoachNamePopup(System.Action callback) 
	{
		// The confirm listener is added only when this call opens the popup from an inactive
		// state.
		if (!coachNamePopup.activeSelf) {
			coachNamePopup.SetActive(true);

			coachNameConfirmButton.onClick.AddListener(() => {
				// An empty name does nothing, and no request is sent.
				if (coachName.text != string.Empty) {
					MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
					WebApi.GI().change_name((org) => {
						// A nonzero ErrorCode ends the flow; only 20020 and 20034 show a message,
						// and other codes return silently.
						if (org["ErrorCode"] != null && "0" != org["ErrorCode"].ToString()) {
							string errorCode = org["ErrorCode"].ToString();
							switch (errorCode) {
								case "20020":
									SetMessage(int.Parse(errorCode));
									break;

								case "20034":
									SetMessage(int.Parse(errorCode));
									break;
							}

							return;
						}
						
						// Only after progress is saved does the popup's PopupController close, the
						// finish event get tracked and the caller's callback run.
						WebApi.GI().UpdateTutorialProgress(() => {
							coachNamePopup.transform.parent.GetComponent<PopupController>().ClosePopup();
							MetapsAnalyticsHelper.TrackEventTutorial(MetapsAnalyticsHelper.TUTORIAL_SUBCATEGORY_FINISH);
							callback();
						}, 0);
					}, coachName.text);
				}
			});
		}
	}
}
