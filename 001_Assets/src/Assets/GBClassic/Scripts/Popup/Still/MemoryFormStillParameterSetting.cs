/*
 * Shows a still's limit-break count and which team characters get its bonus, with an icon for the
 * bonus effect. setParameter finds the still's skill, the characters and jobs it favours, and
 * fills two lists: each team character whose character id or job matches adds its sprite, and an
 * effect texture chosen by skill type, target and strength. showEffectInfo shows the first
 * entries, or the no-effect label when no character matched. With two or more matches, Update
 * loops CharaAnim and EffectAnim through fade-out, image swap and fade-in, and a coroutine holds
 * each image for one second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using DBRecord;

/// <summary>
/// 思い出日記形式のスチル情報
/// </summary>
public class MemoryFormStillParameterSetting : MonoBehaviour
{

    /// <summary>
    /// Filled as "limit_num/limit_max", for example "3/5"; setParameter sets it to empty when any
    /// argument is null.
    /// </summary>
    [SerializeField]
    private Text m_limitBreakText;
    [SerializeField]
    private Image TargetCharaIcon;
    [SerializeField]
    private RawImage EffectIcon;
    [SerializeField]
    private Text NoEffect;

    [SerializeField]
    private StatusEffectIcon statusEffectIcon;
    [SerializeField]
    private MonsterEffectIcon monsterEffectIcon;
    /// <summary>
    /// Indexed by chara_info_id minus one, so character id 1 uses element 0.
    /// </summary>
    [SerializeField]
    private Sprite[] CharacterIcons;

    /// <summary>
    /// Cast from mst_skill_effect_id; any value other than 1, 5 or 6 falls to the default case,
    /// which hides EffectIcon.
    /// </summary>
    private enum EFFECT_TYPE
    {
        STATUS = 1,
        ENEMYCLAN = 5,
        ENEMYCLAN_DEF = 6
    }

    /// <summary>
    /// Cast from target_id_1 when the skill is a status skill; values start at 1.
    /// </summary>
    private enum EFFECT_TYPE_STATUS
    {
        HP = 1,
        ATTACK,
        DEF,
        SPEED,
        DROP
    }

    /// <summary>
    /// Cast from target_id_1 for both enemy-clan effect types; 1 to 9 select Mon_family_01 to
    /// Mon_family_09.
    /// </summary>
    private enum EFFECT_TYPE_ENEMY_CLAN
    {
        WOLF = 1,
        DRAGON,
        BIRD,
        BUG,
        MACHINE,
        FISH,
        SNAIL,
        SKULL,
        EVIL,
    }

    /// <summary>
    /// Every array is indexed by the effect level from setEffectImageList, which runs 0 to 2, so
    /// each needs three textures.
    /// </summary>
    [Serializable]
    private class StatusEffectIcon
    {
        [SerializeField]
        internal Texture[] HealthUp_EffectIcons;
        [SerializeField]
        internal Texture[] AttackUp_EffectIcons;
        [SerializeField]
        internal Texture[] DefenseUp_EffectIcons;
        [SerializeField]
        internal Texture[] SpeedUp_EffectIcons;
        [SerializeField]
        internal Texture[] DropUp_EffectIcons;
    }

    /// <summary>
    /// The plain arrays serve effect type ENEMYCLAN and the _def arrays serve ENEMYCLAN_DEF.
    /// </summary>
    [Serializable]
    private class MonsterEffectIcon
    {
        [SerializeField]
        internal Texture[] Mon_family_01;
        [SerializeField]
        internal Texture[] Mon_family_02;
        [SerializeField]
        internal Texture[] Mon_family_03;
        [SerializeField]
        internal Texture[] Mon_family_04;
        [SerializeField]
        internal Texture[] Mon_family_05;
        [SerializeField]
        internal Texture[] Mon_family_06;
        [SerializeField]
        internal Texture[] Mon_family_07;
        [SerializeField]
        internal Texture[] Mon_family_08;
        [SerializeField]
        internal Texture[] Mon_family_09;
        [SerializeField]
        internal Texture[] Mon_family_01_def;
        [SerializeField]
        internal Texture[] Mon_family_02_def;
        [SerializeField]
        internal Texture[] Mon_family_03_def;
        [SerializeField]
        internal Texture[] Mon_family_04_def;
        [SerializeField]
        internal Texture[] Mon_family_05_def;
        [SerializeField]
        internal Texture[] Mon_family_06_def;
        [SerializeField]
        internal Texture[] Mon_family_07_def;
        [SerializeField]
        internal Texture[] Mon_family_08_def;
        [SerializeField]
        internal Texture[] Mon_family_09_def;
    }

    /// <summary>
    /// Both groups fade together, but only CharaAnim's alpha decides when a fade ends; EffectAnim
    /// is then set to the same value.
    /// </summary>
    [SerializeField]
    private CanvasGroup CharaAnim;
    [SerializeField]
    private CanvasGroup EffectAnim;
    /// <summary>
    /// Phase flags read by Update. _fadeOut starts true, so a fade-out runs from the first frame
    /// unless showEffectInfo clears it.
    /// </summary>
    [SerializeField]
    private bool _fadeIn;
    [SerializeField]
    private bool _fadeOut = true;
    /// <summary>
    /// Filled side by side; for status and enemy-clan skills each matching character adds one entry
    /// to each list, so _charaIconIndex selects a sprite and its effect texture together.
    /// </summary>
    private List<Sprite> _targetCharaImageList = new List<Sprite>();
    private List<Texture> _effectImageList = new List<Texture>();
    /// <summary>
    /// Set by startAnim once more than one character matched; OnEnable checks it before restarting
    /// the hold timer.
    /// </summary>
    private bool _animationCanPlay = false;
    private int _charaIconIndex = 0;

    /// <summary>
    /// Expects the still's user record, its master record and the team's characters. The slash text
    /// is written before any lookup, so it shows even when no character matches.
    /// </summary>
    public void setParameter(trnUserStill trnStill, mstStill mstStill, trnUserChara[] trnUserCharas)
    {
        // Returns before the lists are cleared, so the icons keep whatever an earlier call showed.
        if(trnStill == null || mstStill == null || trnUserCharas == null)
        {
            m_limitBreakText.text = string.Empty;
            return;
        }
        m_limitBreakText.text = string.Format("{0}/{1}",trnStill.limit_num,mstStill.limit_max);
 
        mstSkill mstSkill = getMstSkill(mstStill);
        //スチルの効果があるキャラを取得
        mstChara[] effectChara = getStillEffectChara(mstStill.id);
        //スチルの効果があるジョブを取得 
        int[] effectJobIds = getStillEffectJob(mstStill.id);

        // Cleared on each call so repeated calls don't add to earlier results.
        _targetCharaImageList.Clear();
        _effectImageList.Clear();

        //編成情報取得
        for(int i = 0; i < trnUserCharas.Length; i++) 
        {
            // A character counts when its character id is in the still's list, its job is in the
            // still's job list, or both.
            bool charaIsInTeam = effectCharaIsInTeam(effectChara, trnUserCharas[i]);
            bool isJobSet = jobIsSet(effectJobIds, trnUserCharas[i]);
            // A full match scales the skill value by 1 and a single match by 0.5; for example a
            // value of 60 gives 60 (level 2) or 30 (level 1). A character with neither match adds
            // nothing.
            if (charaIsInTeam && isJobSet)
            {
                setTargerCharacterImageList(trnUserCharas[i]);
                setEffectImageList(mstSkill, 1f);
            }
            else if (charaIsInTeam || isJobSet)
            {
                setTargerCharacterImageList(trnUserCharas[i]);
                setEffectImageList(mstSkill, 0.5f);
            }
        }
        // Must run after the loop, since it reads both lists.
        showEffectInfo();
    }

    /// <summary>
    /// True when the character's job_info_id equals any listed job id; a null character or an empty
    /// job list gives false.
    /// </summary>
    private bool jobIsSet(int[] effectJobIds,trnUserChara trnUserChara)
    {
        foreach (int jobId in effectJobIds)
        {
            if(trnUserChara != null && jobId == trnUserChara.job_info_id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when the character's chara_info_id equals the id of any master character the still
    /// lists; a null character gives false.
    /// </summary>
    private bool effectCharaIsInTeam(mstChara[] mstEffectCharas, trnUserChara trnUserCharas)
    {
        foreach(mstChara charaData in mstEffectCharas)
        {
            if(trnUserCharas != null && trnUserCharas.chara_info_id == charaData.id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Turns each still-character link into its master character record, keeping the link order.
    /// </summary>
    private mstChara[] getStillEffectChara(int mstStillId)
    {
        mstStillChara[] mstStillChara = WebApiUtility.getMstStillCharaArray(mstStillId);
        int length = mstStillChara.Length;
        mstChara[] returnValue = new mstChara[length];
        for(int i = 0; i < length; i++)
        {
            returnValue[i] = WebApiUtility.getMstChara(mstStillChara[i].mst_chara_id);
        }
        
        return returnValue;
    }

    /// <summary>
    /// Collects the mst_job_id of each still-job link for the still.
    /// </summary>
    private int[] getStillEffectJob(int mstStillId)
    {
        mstStillJob[] mstStillChara = WebApiUtility.getMstStillJobArray(mstStillId);
        int length = mstStillChara.Length;
        int[] returnValue = new int[length];
        for (int i = 0; i < length; i++)
        {
            returnValue[i] = mstStillChara[i].mst_job_id;
        }

        return returnValue;
    }

    /// <summary>
    /// Shows the first character and effect, or the no-effect label when no character matched.
    /// </summary>
    private void showEffectInfo()
    {

        //スチルの効果があるキャラの編成がない場合、効果なしを表示する
        if (_targetCharaImageList.Count > 0)
        {
            TargetCharaIcon.sprite = _targetCharaImageList[0];
            TargetCharaIcon.gameObject.SetActive(true);
            NoEffect.gameObject.SetActive(false);
        }
        else
        {
            NoEffect.gameObject.SetActive(true);
            EffectIcon.gameObject.SetActive(false);
            TargetCharaIcon.gameObject.SetActive(false);
        }

        // Checked apart from the character list, as the two lists can differ in length when the
        // skill type hit the default case.
        if (_effectImageList.Count > 0)
        {
            EffectIcon.texture = _effectImageList[0];
            EffectIcon.gameObject.SetActive(true);
            

        }
        
        // Only two or more characters need the cycling animation.
        if (_targetCharaImageList.Count > 1)
        {
            _charaIconIndex = 0;
            startAnim();
        }
        else
        {
            // Stops the fade-out that _fadeOut's starting value would trigger, leaving the single
            // icon visible.
            _fadeOut = false;
        }
    }

    private void setTargerCharacterImageList(trnUserChara trnUserChara)
    {
        // chara_info_id must be 1 or more and within CharacterIcons.
        int index = trnUserChara.chara_info_id - 1;
        Sprite tempImage = CharacterIcons[index];
        _targetCharaImageList.Add(tempImage);
    }

    private void setEffectImageList(mstSkill mstSkill, float Percentage)
    {
        // value_min_1 times the match factor; 40 at half strength gives 20, which is level 1.
        float effectValue = mstSkill.value_min_1 * Percentage;

        // Below 20 gives level 0, 20 up to but not including 50 gives level 1, 50 or more gives
        // level 2.
        int effectLevel = 0;
        if (effectValue < 20)
        {
            effectLevel = 0;
        }
        else if(effectValue < 50)
        {
            effectLevel = 1;
        }
        else
        {
            effectLevel = 2;
        }

        int effectType = mstSkill.mst_skill_effect_id;
        // Effect type picks the icon family and target_id_1 picks the icon within it.
        switch ((EFFECT_TYPE)effectType)
        {
            case EFFECT_TYPE.STATUS:
                setStatusEffectIcon(mstSkill.target_id_1, effectLevel);
                break;
            case EFFECT_TYPE.ENEMYCLAN:
                setEnemyClanEffectIcon(mstSkill.target_id_1, effectLevel);
                break;
            case EFFECT_TYPE.ENEMYCLAN_DEF:
                setEnemyClanEffectIconDef(mstSkill.target_id_1, effectLevel);
                break;
            default:
                EffectIcon.gameObject.SetActive(false);
                break;
        }
    }

    private void setStatusEffectIcon(int type,int effectLevel)
    {
        Texture effectTexture = null;

        switch ((EFFECT_TYPE_STATUS)type)
        {
            case EFFECT_TYPE_STATUS.HP:
                effectTexture = statusEffectIcon.HealthUp_EffectIcons[effectLevel];
                break;
            case EFFECT_TYPE_STATUS.ATTACK:
                effectTexture = statusEffectIcon.AttackUp_EffectIcons[effectLevel];
                break;
            case EFFECT_TYPE_STATUS.DEF:
                effectTexture = statusEffectIcon.DefenseUp_EffectIcons[effectLevel];
                break;
            case EFFECT_TYPE_STATUS.SPEED:
                effectTexture = statusEffectIcon.SpeedUp_EffectIcons[effectLevel];
                break;
            case EFFECT_TYPE_STATUS.DROP:
                effectTexture = statusEffectIcon.DropUp_EffectIcons[effectLevel];
                break;
            default:
                EffectIcon.gameObject.SetActive(false);
                break;
        }
        // An unknown target id still adds a null entry, so the entry count stays one per
        // character.
        _effectImageList.Add(effectTexture);

    }

    private void setEnemyClanEffectIcon(int type,int effectLevel)
    {
        Texture effectTexture = null;

        switch ((EFFECT_TYPE_ENEMY_CLAN)type)
        {
            case EFFECT_TYPE_ENEMY_CLAN.WOLF:
                effectTexture = monsterEffectIcon.Mon_family_01[effectLevel];
                break;
            case EFFECT_TYPE_ENEMY_CLAN.DRAGON:
                effectTexture = monsterEffectIcon.Mon_family_02[effectLevel];
                break;
            case EFFECT_TYPE_ENEMY_CLAN.BIRD:
                effectTexture = monsterEffectIcon.Mon_family_03[effectLevel];
                break;
            case EFFECT_TYPE_ENEMY_CLAN.BUG:
                effectTexture = monsterEffectIcon.Mon_family_04[effectLevel];
                break;
            case EFFECT_TYPE_ENEMY_CLAN.MACHINE:
                effectTexture = monsterEffectIcon.Mon_family_05[effectLevel];
                break;
            case EFFECT_TYPE_ENEMY_CLAN.FISH:
                effectTexture = monsterEffectIcon.Mon_family_06[effectLevel];
                break;
            case EFFECT_TYPE_ENEMY_CLAN.SNAIL:
                effectTexture = monsterEffectIcon.Mon_family_07[effectLevel];
                break;
            case EFFECT_TYPE_ENEMY_CLAN.SKULL:
                effectTexture = monsterEffectIcon.Mon_family_08[effectLevel];
                break;
            case EFFECT_TYPE_ENEMY_CLAN.EVIL:
                effectTexture = monsterEffectIcon.Mon_family_09[effectLevel];
                break;
        }
        // Unlike the status case, an unknown clan id adds a null texture without hiding
        // EffectIcon.
        _effectImageList.Add(effectTexture);

    }

    private void setEnemyClanEffectIconDef(int type, int effectLevel)
    {
        Texture effectTexture = null;

        switch ((EFFECT_TYPE_ENEMY_CLAN)type)
        {
            case EFFECT_TYPE_ENEMY_CLAN.WOLF:
                effectTexture = monsterEffectIcon.Mon_family_01_def[effectLevel];
                break;
            case EFFECT_TYPE_ENEMY_CLAN.DRAGON:
                effectTexture = monsterEffectIcon.Mon_family_02_def[effectLevel];
                break;
            case EFFECT_TYPE_ENEMY_CLAN.BIRD:
                effectTexture = monsterEffectIcon.Mon_family_03_def[effectLevel];
                break;
            case EFFECT_TYPE_ENEMY_CLAN.BUG:
                effectTexture = monsterEffectIcon.Mon_family_04_def[effectLevel];
                break;
            case EFFECT_TYPE_ENEMY_CLAN.MACHINE:
                effectTexture = monsterEffectIcon.Mon_family_05_def[effectLevel];
                break;
            case EFFECT_TYPE_ENEMY_CLAN.FISH:
                effectTexture = monsterEffectIcon.Mon_family_06_def[effectLevel];
                break;
            case EFFECT_TYPE_ENEMY_CLAN.SNAIL:
                effectTexture = monsterEffectIcon.Mon_family_07_def[effectLevel];
                break;
            case EFFECT_TYPE_ENEMY_CLAN.SKULL:
                effectTexture = monsterEffectIcon.Mon_family_08_def[effectLevel];
                break;
            case EFFECT_TYPE_ENEMY_CLAN.EVIL:
                effectTexture = monsterEffectIcon.Mon_family_09_def[effectLevel];
                break;
        }
        _effectImageList.Add(effectTexture);

    }

    /// <summary>
    /// Fade-out begins on the next Update, as CharaAnim's alpha falls from where it is.
    /// </summary>
    private void startAnim()
    {
        _animationCanPlay = true;
        _fadeOut = true;
    }

    /// <summary>
    /// Holds the fully shown images for one second before Update starts the next fade-out.
    /// </summary>
    private IEnumerator fadeOutAnim()
    {
        yield return new WaitForSeconds(1);
        _fadeOut = true;

    }

    /// <summary>
    /// Moves to the next character and wraps; with 3 entries, index 2 goes to 3, which is past 2,
    /// so it returns to 0.
    /// </summary>
    private void changeCharacterEffectImage()
    {
        _charaIconIndex++;
        if (_charaIconIndex > (_targetCharaImageList.Count - 1))
        {
            _charaIconIndex = 0;
        }
        TargetCharaIcon.sprite = _targetCharaImageList[_charaIconIndex];
        if (_effectImageList.Count > 0)
        {
            EffectIcon.texture = _effectImageList[_charaIconIndex];
        }
    }

    /// <summary>
    /// Linear search of the master skill table by skill_info_id; returns null when no id matches.
    /// </summary>
    private mstSkill getMstSkill(mstStill mstStill)
    {
        int mstSkillInfoId = mstStill.skill_info_id;

        mstSkill[] tempMstSkill = WebApi.GI().masterDataTable.mst_skill;

        foreach (mstSkill temp in tempMstSkill)
        {
            if(temp.id == mstSkillInfoId)
            {
                return temp;
            }
        }
        return null;
    }

    /// <summary>
    /// Unity stops a GameObject's coroutines when it is deactivated, so a pending hold is lost;
    /// this pauses the fade-out and starts a new one-second hold.
    /// </summary>
    private void OnEnable()
    {
        if (_animationCanPlay)
        {
            _fadeOut = false;
            StartCoroutine(fadeOutAnim());
        }
    }

    /// <summary>
    /// Fades need both canvas groups; if either is unassigned nothing animates.
    /// </summary>
    void Update()
    {
        if(CharaAnim != null && EffectAnim != null)
        {
            if (_fadeIn)
            {
                // Alpha rises by frame time, so a full fade-in takes about one second.
                CharaAnim.alpha += Time.deltaTime;
                EffectAnim.alpha += Time.deltaTime;
                if (CharaAnim.alpha >= 1)
                {

                    // Fade-in ends here and the hold coroutine sets _fadeOut after one second.
                    _fadeIn = false;
                    StartCoroutine(fadeOutAnim());
                    CharaAnim.alpha = 1;
                    EffectAnim.alpha = 1;
                }
            }

            if (_fadeOut)
            {
                // A full fade-out also takes about one second.
                CharaAnim.alpha -= Time.deltaTime;
                EffectAnim.alpha -= Time.deltaTime;
                if (CharaAnim.alpha <= 0)
                {
                    // The image is swapped while fully transparent, then fade-in starts from alpha
                    // 0.
                    changeCharacterEffectImage();
                    _fadeOut = false;
                    _fadeIn = true;
                    CharaAnim.alpha = 0;
                    EffectAnim.alpha = 0;
                }
            }
        }
        
    }

}
