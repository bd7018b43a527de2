/*
 * Builds a horizontally scrolling carousel of job stand images for one character and keeps one of
 * them focused. Start reads the target character from PlayerPrefs, adds one image per master job
 * through AddCharacterImage, then focuses the character's current job and scales the images.
 * ChangeFocus is reached from swipes, arrow buttons and image clicks. It lays the images out
 * around the focused one, fills m_visibleList in slot order, and tells the focus, information and
 * pop-up components which character and job are selected. OnScrollScale then shrinks each image by
 * its distance from the parent's x position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DBRecord;

public class JobChangeScrollControl : MonoBehaviour
{
    /// <summary>
    /// Links an instantiated image to the character info id and master job id it was built for; an
    /// entry's index in m_imageList is its carousel index.
    /// </summary>
    private class JobImageData
    {
        public RawImage image;
        public int trnCharaId;
        public int mstJobId;

        public JobImageData(RawImage img, int chara, int mstJob)
        {
            image = img;
            trnCharaId = chara;
            mstJobId = mstJob;
        }
    }

    /// <summary>
    /// Loaded on first use and shared by every instance of this component.
    /// </summary>
    static UnityEngine.Object m_prefab;

    static readonly string PREFAB_PATH = "new/JobChange/Prefab/JobImage";
    /// <summary>
    /// With -1, ChangeFocus puts the focused image in slot 1, leaving slot 0 for the one before it;
    /// slots above INDEX_MAXIMUM - INDEX_MINIMUM (4) wrap to the left side.
    /// </summary>
    static readonly int INDEX_MINIMUM = -1;
    static readonly int INDEX_MAXIMUM = 3;

    [SerializeField]
	float m_space = 190.0f;
    [SerializeField]
    float m_swipe = 50.0f;

    [SerializeField]
    CharacterFocusSetting m_jobFocus;

    [SerializeField]
    JobInformationSetting m_jobSetting;

    [SerializeField]
    JobChangePopUpControl _JobPopUpControl;

    List<JobImageData> m_imageList = new List<JobImageData>();
    RawImage[] m_visibleList;

    int m_focusIndex;

    void Start()
    {
		// Replaces the serialized spacing with a third of the screen width, computed by integer
		// division, e.g. 1080 pixels gives 360.
		m_space = Screen.width / 3;

        m_focusIndex = 0;

        // 現在の情報を取得する為正解データの取得
        int trnCharacterId = PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_JOB_ORGANIZE_TARGET_DATA_ID);
        DBRecord.trnUserChara target =  WebApiUtility.getTrnUserChara_DataId(trnCharacterId);

        // NOTE:アンロック状態で見た目を変更
        foreach (DBRecord.mstJob mst in WebApi.GI().masterDataTable.mst_job)
        {
            bool isUnlock = null != WebApiUtility.getTrnUserJobUnlock(mst.id);
            AddCharacterImage(target.chara_info_id,mst.id,isUnlock);
        }

        // One slot per image; ChangeFocus fills every slot because its slot formula is a rotation
        // of the list indices.
        m_visibleList = new RawImage[m_imageList.Count];
        
		// Maps job id 1 to list index 0, so it relies on mst_job being ordered by id starting at
		// 1.
		ChangeFocus(target.job_info_id - 1);

        OnScrollScale();
    }

    public Texture findJobTexture(int jobId)
    {
        Texture findTexture = null;
        // Returns the first matching image's texture, or null when no image has the job.
        foreach(JobImageData data in m_imageList)
        {
            if(jobId == data.mstJobId)
            {
                findTexture = data.image.texture;
                break;
            }
        }

        return findTexture;
    }

    void AddCharacterImage(int charaInfoId, int mstJobId, bool isUnlock)
    {
        UnityEngine.Object prefab = null;
        if (null == m_prefab)
        {
            m_prefab = Resources.Load(PREFAB_PATH);
        }
        prefab = m_prefab;
        GameObject character = Instantiate(prefab) as GameObject;
        character.transform.SetParent(this.transform);
        character.name = string.Format("job_{0}_{1}", mstJobId, isUnlock ? "unlock" : "lock");

        RawImage characterImage = character.GetComponent<RawImage>();

        AssetBundleUtility.setCharacterStandImage(characterImage, charaInfoId, mstJobId, isUnlock);

        characterImage.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        // Each new image goes first among siblings, so later jobs are drawn behind earlier ones
        // until OnScrollScale reorders them.
        character.transform.SetAsFirstSibling();

        JobImageData imageData = new JobImageData(characterImage, charaInfoId, mstJobId);
        m_imageList.Add(imageData);

        // One entry per image keeps m_jobFocus indices in line with m_imageList.
        m_jobFocus.Add();
        if (isUnlock)
        {
            // ボタンにをセットして、
            Button b = character.GetComponent<Button>();

            b.onClick.AddListener(
                () =>
                {
                    // The index is looked up at click time from the captured entry, and focus
                    // changes before the pop-up is told.
                    ChangeFocus(m_imageList.IndexOf(imageData));
                    _JobPopUpControl.OnPressJobImage(character);
                }
            );
        }
        else
        {
            Button b = character.GetComponent<Button>();

            b.onClick.AddListener(
                () =>
                {
                    ChangeFocus(m_imageList.IndexOf(imageData));
                    // Locked jobs still take focus but open the not-learned pop-up instead.
                    _JobPopUpControl.OnPressNotLeanJobImage();
                }
            );
        }
    }

    public void OnScrollScale()
    {
        float max = 0;
        int width = (int)(this.transform.parent.position.x);

        for (int i = 0; i < m_visibleList.Length; ++i)
        {
            RawImage img = m_visibleList[i];
            // Scale falls linearly with horizontal distance from the parent's x: 0.7 at that x,
            // 0.5 at a distance equal to it, e.g. with x 540 an image at 810 gets 0.5 + 0.2 * 0.5
            // = 0.6.
            float s = 0.5f + 0.2f * (1.0f - (Mathf.Abs(img.transform.position.x - width) / width));

            img.transform.transform.localScale = new Vector3(s, s, 1.0f);

            // Moving each new maximum to last sibling leaves the largest image drawn on top.
            if (max < s)
            {
                max = s;
                img.transform.SetAsLastSibling();
            }
        }
    }

    public void OnChangeValue()
    {
        // How far the content has been dragged from its parent's origin.
        float diff = this.transform.parent.InverseTransformPoint(this.transform.position).x;

        if (m_swipe < Mathf.Abs(diff))
        {
            // A drag right past m_swipe focuses the previous image, wrapping: with 5 images, focus
            // 0 goes to 4; a drag left focuses the next one.
            if (0.0f < diff)
            {
                ChangeFocus(((m_focusIndex - 1) + m_imageList.Count) % m_imageList.Count);
            }
            else
            {
                ChangeFocus(((m_focusIndex + 1)) % m_imageList.Count);
            }
        }
    }

    public void OnChangeFocusForce(int moveDirectionIndex)
    {
        // サウンド再生
        MonoSingleton<AudioManager>.instance.PlayButtonSE();

        // Adding Count keeps the sum non-negative for a step of -1, so focus 0 with -1 and 5
        // images gives 4.
        ChangeFocus(((m_imageList.Count + m_focusIndex + moveDirectionIndex)) % m_imageList.Count);
    }

    void ChangeFocus(int focus)
    {
        m_focusIndex = focus;
        // Read before the container moves; every image is placed relative to this position.
        Vector3 focusPosition = m_imageList[m_focusIndex].image.transform.position;

        Vector3 position = this.transform.position;
        position.x = m_imageList[m_focusIndex].image.transform.position.x;
        this.transform.position = position;

        int imageCount = m_imageList.Count;
        for (int i = 0; i < imageCount; ++i)
        {
            RawImage img = m_imageList[i].image;
            Vector3 pos = img.transform.position;
            // Slot is the list distance from the focus plus one, wrapped: with 7 images and focus
            // 0, image 0 gets slot 1, image 1 slot 2 and image 6 slot 0.
            int index = (i - m_focusIndex + imageCount - INDEX_MINIMUM) % imageCount;

            if (INDEX_MAXIMUM - INDEX_MINIMUM < index)
            {
                img.gameObject.SetActive(false);
                m_visibleList[index] = img;
                img.gameObject.SetActive(true);
                // Slots 5 and up go left of the focus; with 7 images, slot 5 lands at -3 spacings
                // and slot 6 at -2.
                pos.x = focusPosition.x + ((imageCount - (index - 1)) * -m_space);
            }
            else
            {
                m_visibleList[index] = img;
                img.gameObject.SetActive(true);
                // Slots 0 to 4 run from one spacing left to three spacings right of the focus.
                pos.x = focusPosition.x + (index - 1) * m_space;
            }
            img.transform.position = pos;
        }

        // trnCharaId holds the chara info id that was passed to AddCharacterImage.
        m_jobSetting.OnChangeFocus(m_imageList[focus].trnCharaId, m_imageList[focus].mstJobId);
        m_jobFocus.OnChangeFocus(focus);
        _JobPopUpControl.OnChangeFocus(m_imageList[focus].trnCharaId, m_imageList[focus].mstJobId);
    }
}
