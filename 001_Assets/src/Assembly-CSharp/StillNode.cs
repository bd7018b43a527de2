/*
 * Unity component for one cell in a scrolling list of stills: it holds the cell's images and
 * labels plus per-item data, and fades the number overlay's CanvasGroup frame by frame. A caller
 * sets IsFadeIn or IsFadeOut, then Update moves the alpha by Time.deltaTime each frame, so a full
 * fade from 0 to 1 takes about one second before it clamps and clears the flag.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DBParam;

public class StillNode : MonoBehaviour {

	public Image stillImage;

	public Image selectedImage;

	public Image equippedImage;

	public Text limitBreak;

	public ScrollUiButton button;

	public Text mstIdText;

    public List<int> charaId = new List<int>();
    // jobId を追加
    public List<int> jobId = new List<int>();

    // 説明文を追加
    public string description;
    // 技名を追加
    public string stillName;
    // スチル大画像のパスを追加
    public string stillLargeImagePath;
    public bool isHolo;
    // 装備チェックのフラグを追加
    public bool isEquipped;
    public int indexOfBlackHeart;

	private int mstId;

	private int stillNo;

	public int index;

	public int originIndex;

	public GameObject numberImage;

	public int limitBreakNum;

	private GameObject go;

	public CanvasGroup mstIdImageCG;

	private bool isFadeIn;

	private bool isFadeOut;

	private float alpha;

	private bool alreadyHave; // 所持チェックのフラグを追加

    public int MstId
    {
        get { return mstId; }
        set { mstId = value; }
    }

    public int StillNo
    {
        get { return stillNo; }
        set 
        {
            stillNo = value;
            // Setting StillNo also rewrites the label, zero-padded to three digits, so 7 shows as
            // No.007; mstIdText must already be assigned.
            mstIdText.text = string.Format("No.{0:D3}", stillNo);
        }
    }

    public bool IsFadeIn
    {
        set { isFadeIn = value; }
    }

    public bool IsFadeOut
    {
        set { isFadeOut = value; }
    }

    public float Alpha
    {
        set { alpha = value; }
    }

    public bool AlreadyHave
    {
        get { return alreadyHave; }
        set { alreadyHave = value; }
    }

    public int trnId;

	void OnEnable () {

		if(mstIdText.text == string.Empty) {
			return;
		}
	}

	void OnDisable() {

		if(mstIdText.text == string.Empty) {
			return;
		}
		// Clearing both flags stops a half-done fade from carrying on when the object is enabled
		// again; the flags are left set when the label is empty.
		isFadeIn = false;
		isFadeOut = false;
	}

	void Update () {

		if(isFadeIn) {
			// If both flags are set, the rise and fall cancel out within the same frame.
			mstIdImageCG.alpha += Time.deltaTime;
			if(mstIdImageCG.alpha > 1.0f) {
				isFadeIn = false;
				mstIdImageCG.alpha = 1.0f;
			}
		}

		if(isFadeOut) {
			mstIdImageCG.alpha -= Time.deltaTime;
			if(mstIdImageCG.alpha < 0.0f) {
				isFadeOut = false;
				mstIdImageCG.alpha = 0.0f;
			}
		}
	}

	public void UpdateAlpha(float alpha) {
		mstIdImageCG.alpha = alpha;
	}

	public void SetActiveOfSelectedImage(bool isEnable) {

		// The selected image's GameObject is looked up once and cached; Unity's bool test on go
		// also treats a destroyed object as missing, so it is fetched again.
		if(!go) {
			go = selectedImage.gameObject;
		}

		go.SetActive(isEnable);
	}
}
