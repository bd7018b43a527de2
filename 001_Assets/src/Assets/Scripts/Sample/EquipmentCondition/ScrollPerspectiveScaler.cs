/*
 * Lays out one character stand image per user character as a horizontal carousel under this
 * transform, keeps one focused, and scales and fades the images by their distance from the
 * parent's position. Start builds the images from the user character table, picks the first focus
 * from a PlayerPrefs id chosen by the current scene, and calls ChangeFocus and then OnScrollScale.
 * ChangeFocus places up to five images, one before the focus and three after it, and tells the
 * three settings components which character is focused. OnChangeValue, OnChangeFocusForce and the
 * best-fit equip callback all go through ChangeFocus.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using GameDataEnum;
using DBDefine;


/// <summary>
/// キャラ画像のスクロールを可能にするクラス
/// </summary>
public class ScrollPerspectiveScaler : MonoBehaviour
{
    [SerializeField]
    private CharacterFocusSetting m_charaFocus = null;
    [SerializeField]
    private CharacterInformationSetting m_charaSetting = null;
    [SerializeField]
    private PartyButtonSetting m_buttonSetting;

    /// <summary>
    /// Index into m_imageList that wraps around at both ends.
    /// </summary>
    private int m_focusIndex = 0;

    /// <summary>
    /// World-space x distance between neighboring images.
    /// </summary>
    [SerializeField]
    private float m_space = 200;
    /// <summary>
    /// How far, in parent-local x, the content must be dragged before OnChangeValue moves the
    /// focus.
    /// </summary>
    [SerializeField]
    private float m_swipe = 50;


    private List<CharacterImageData> m_imageList = new List<CharacterImageData>();
    /// <summary>
    /// Filled by ChangeFocus: slot 1 holds the focused image, slot 0 the image before it, and slots
    /// 2 to 4 the next three.
    /// </summary>
    private RawImage[] m_visibleList = new RawImage[5];
    private static readonly string PREFAB_PATH = "Prefabs/EquipJobForm/CharacterImage";
    /// <summary>
    /// The range of offsets from the focus that stay visible, -1 to 3. Their difference, 4, is the
    /// highest slot index.
    /// </summary>
    private static readonly int INDEX_MINIMUM = -1;
    private static readonly int INDEX_MAXIMUM = 3;
    void Start()
    {
        m_focusIndex = 0;
        foreach (DBRecord.trnUserChara chData in WebApi.GI().trnUserTable.trn_user_chara)
        {
            AddCharacterImage(chData.id, chData.chara_info_id, chData.job_info_id);
        }

        int focusCharaDataId = 0;
        // When the top of the scene stack is MultiEditSetting, the saved focus id is read from a
        // different PlayerPrefs key; 0 is the default.
        if("MultiEditSetting" == MonoSingleton<SceneManager>.instance.getSceneStackPeek())
        { 
            focusCharaDataId = PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_MULTI_SELECTED_CHARACTER_ID, 0);
        }
        else
        {
            focusCharaDataId = PlayerPrefs.GetInt(PlayerPrefsUtility.PLAYER_PREFS_EQUIPJOB_INIT_FOCUS, 0);
        }

        
        int focusIndex = m_imageList.FindIndex(data => data.trnCharaId == focusCharaDataId);
        // An id that is not in the list falls back to the first character.
        focusIndex = (-1 == focusIndex) ? 0 : focusIndex;
        ChangeFocus(focusIndex);
        OnScrollScale();
    }

    /// <summary>
    /// 切り替えたい対象のキャラからキャラ画像を作る際に使用する
    /// </summary>
    /// <param name="charaId">キャラのデータID</param>
    /// <param name="charaInfoId">キャラのマスターID</param>
    /// <param name="charaJobId">キャラのジョブID</param>
    public void AddCharacterImage(int charaId, int charaInfoId, int charaJobId)
    {
        Vector3 vec = transform.parent.position;
        // Each new image is placed m_space further right; with m_space 200, the third image sits
        // 400 units right of the parent.
        Vector3 new_vec = new Vector3(vec.x + m_imageList.Count * m_space, vec.y, vec.z);

        // The prefab is loaded from Resources on every call.
        UnityEngine.Object imagePrefab = Resources.Load(PREFAB_PATH);
        GameObject goImage = Instantiate(imagePrefab, new_vec, Quaternion.identity) as GameObject;

        goImage.transform.SetParent(transform);
        RawImage image = goImage.GetComponent<RawImage>();


        AssetBundleUtility.setCharacterStandImage(image, charaInfoId, charaJobId, true);

        // Moving the image to the first sibling draws later images behind earlier ones until
        // ChangeFocus reorders them.
        goImage.transform.SetAsFirstSibling();

        CharacterImageData imgData = new CharacterImageData(image, charaId, charaInfoId);

        m_imageList.Add(imgData);
        // m_charaFocus gets one Add per image, keeping its count in step with m_imageList.
        m_charaFocus.Add();
    }

    public void OnScrollScale()
    {
        Vector3 center = transform.parent.position;
        foreach (RawImage image in m_visibleList)
        {
            if (null == image)
            {
                continue;
            }
            // Scale is 1 at the parent's x, 0.5 at the right screen edge and above 1 to the left.
            // For example, center 400, screen width 1200 and an image at 200 give 0.5 + 0.5 × 1.25
            // = 1.125.
            float param = 0.5f + 0.5f * (1f - (image.transform.position.x - center.x) / (Screen.width - center.x));
            image.transform.transform.localScale = new Vector3(param, param, 1);
            // A negative scale, which occurs more than twice the center-to-edge distance to the
            // right, hides the image.
            if (0.0f > param)
            {
                image.transform.gameObject.SetActive(false);
            }
            else
            {
                image.transform.gameObject.SetActive(true);
            }
            Color col = new Color(1, 1, 1);
            // Only images left of center (scale above 1) fade: 50 units left gives alpha 0.5, and
            // 100 or more gives 0 or below. All other images stay fully opaque white.
            if (1 < param)
            {
                col.a = (100.0f - (center.x - image.transform.position.x)) / 100.0f;
            }

            image.color = col;
        }
    }

    public void OnChangeValue()
    {
        // diff is this transform's x offset inside its parent, and the focus moves only when it
        // exceeds m_swipe; for example, 60 moves it with m_swipe at 50.
        float diff = transform.parent.InverseTransformPoint(transform.position).x;
        if (m_swipe < Mathf.Abs(diff))
        {
            // A positive offset picks the previous image, wrapping from 0 to the last; a negative
            // offset picks the next, wrapping from the last back to 0.
            if (0 < diff)
            {
                ChangeFocus((m_focusIndex - 1 + m_imageList.Count) % m_imageList.Count);
            }
            else
            {
                ChangeFocus((m_focusIndex + 1) % m_imageList.Count);
            }
        }
    }

    public void OnChangeFocusForce(int moveDirectionIndex)
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
        // Adding Count keeps the index non-negative for a step of -1; with 4 images, focus 0 moved
        // by -1 becomes 3.
        ChangeFocus((m_imageList.Count + m_focusIndex + moveDirectionIndex) % m_imageList.Count);
    }


    /// <summary>
    /// 指定のとおりのIndexのCharacterImage(RawImage)にフォーカスを当てる
    /// </summary>
    /// <param name="focus">フォーカスを当てるIndex</param>
    private void ChangeFocus(int focus)
    {
        m_focusIndex = focus;

        // center is read before this transform moves. Because the images are its children, the
        // move shifts them all, and the loop then places each visible image in world x relative to
        // that saved point.
        Vector3 center = m_imageList[m_focusIndex].image.transform.position;
        Vector3 newPos = transform.position;
        newPos.x = m_imageList[m_focusIndex].image.transform.position.x;
        transform.position = newPos;

        int Count = m_imageList.Count;
        int ArrayCount = INDEX_MAXIMUM - INDEX_MINIMUM;
        for (int origIndex = 0; origIndex < Count; origIndex++)
        {
            RawImage image = m_imageList[origIndex].image;
            Vector3 vec = image.transform.position;
            // Adding Count and subtracting INDEX_MINIMUM maps the focus to slot 1 and the image
            // before it to slot 0, with wrapping. With 6 images and focus 0, image 5 gets 0,
            // images 1 to 3 get 2 to 4, and image 4 gets 5, so it is hidden.
            int diff = (origIndex - m_focusIndex + Count - INDEX_MINIMUM) % Count;
            if (0 > diff || ArrayCount < diff)
            {
                image.gameObject.SetActive(false);
            }
            else
            {
                m_visibleList[diff] = image;
                image.gameObject.SetActive(true);
                // Visible images sit from -1 to 3 times m_space from the center. A single image
                // gets diff 0 and stays at the center instead of one step left.
                vec.x = center.x + (1 == Count ? 0 : diff - 1) * m_space;
                image.transform.position = vec;
                // Higher slots get lower sibling indices, so they are drawn further back.
                image.transform.SetSiblingIndex(Count - diff - 1);
            }
        }
        // The settings components receive the focused character's user id, and the info setting
        // also gets its master id.
        m_buttonSetting.OnChangeFocus(m_imageList[focus].trnCharaId);
        m_charaSetting.OnChangeFocus(m_imageList[focus].mstCharaId, m_imageList[focus].trnCharaId);
        m_charaFocus.OnChangeFocus(focus);
    }

    public void OnPuhsedBestFitEquip()
    {
        MonoSingleton<AudioManager>.instance.PlayButtonSE(true);
        DBRecord.trnUserChara targetChara = WebApiUtility.getTrnUserChara_DataId(
            m_imageList[m_focusIndex].trnCharaId);
        DBRecord.mstJob job = WebApiUtility.getMstJob(targetChara.job_info_id);
        // Nothing happens when the user has no equipment table.
        if(null == WebApi.GI().trnUserTable.trn_user_equip)
        {
            return;
        }

        string debug = string.Empty;
        // Keeps the equipment that the focused character's job can wear and whose limit_num is
        // above 0.
        DBRecord.trnUserEquip[] used = Array.FindAll(
            WebApi.GI().trnUserTable.trn_user_equip, equip =>
            {
                DBRecord.mstEquip mstEquip = WebApiUtility.getMstEquip(equip.equip_info_id);
                bool canEquip = TrnUserDataUtility.isEquipOk(job.wear_select, mstEquip.equip_family_info_id);
                canEquip &= (0 < equip.limit_num);
                debug += string.Format("[{0}]canEquip[{1}]:{2}\n", 
                    mstEquip.equip_family_info_id, mstEquip.name, canEquip);
                return canEquip;
            }
        );

        int calWpn = 0;
        int calWpnAtk = 0;


        foreach (DBRecord.trnUserEquip cal in used)
        {
            DBRecord.mstEquip eq = WebApiUtility.getMstEquip(cal.equip_info_id);
            DBRecord.mstEquipFamily fm = WebApiUtility.getMstEquipFamily(eq.equip_family_info_id);
            if (EquipCategoryEnum.WEAPON != fm.equip_category_id)
            {
                continue;
            }

            // Items whose use_chara_data_id is neither 0 nor this character's id are skipped.
            if (0 != cal.use_chara_data_id && targetChara.id != cal.use_chara_data_id)
            {
                continue;
            }


            // The strict comparison keeps the first of equal attack values, and an item with
            // attack 0 is never picked, so calWpn can stay 0.
            if (calWpnAtk < cal.attack)
            {
                calWpn = cal.id;
                calWpnAtk = cal.attack;
            }
        }

        int calPrt = 0;
        int calPrtDef = 0;
        foreach (DBRecord.trnUserEquip cal in used)
        {
            DBRecord.mstEquip eq = WebApiUtility.getMstEquip(cal.equip_info_id);
            DBRecord.mstEquipFamily fm = WebApiUtility.getMstEquipFamily(eq.equip_family_info_id);
            if (EquipCategoryEnum.PROTECTOR != fm.equip_category_id)
            {
                continue;
            }
            if (0 != cal.use_chara_data_id && targetChara.id != cal.use_chara_data_id)
            {
                continue;
            }
            // Protectors are chosen the same way, by highest defense, with ties kept by first
            // seen.
            if (calPrtDef < cal.defense)
            {
                calPrt = cal.id;
                calPrtDef = cal.defense;
            }
        }

        DBRecord.trnUserJob targetJob = WebApiUtility.getTrnUserJob_InfoId(targetChara.job_info_id, targetChara.id);
        // No request is sent when the job already has both chosen items equipped.
        if ((targetJob.equip_did_wpn == calWpn) && (targetJob.equip_did_prt == calPrt))
        {
            return;
        }
        WebApi.GI().Equip_changeEquip(
            () =>
            {
                // The callback re-runs ChangeFocus with whatever focus index is current when the
                // response arrives, which refreshes the panels.
                ChangeFocus(m_focusIndex);
            },
            targetChara.id, calWpn, calPrt);
    }

    /// <summary>
    /// Pairs an image with the user character id and the master character id that ChangeFocus
    /// passes to the settings components.
    /// </summary>
    private class CharacterImageData
    {
        public CharacterImageData(RawImage img, int trn, int mst)
        {
            image = img;
            trnCharaId = trn;
            mstCharaId = mst;
        }
        public RawImage image;

        public int trnCharaId;

        public int mstCharaId;
    }
}
