/*
 * Builds the five combat stats and the experience bar of one character as gauges, each split into
 * a base part from character and job, an equipment part and a skill part. The int constructor
 * fetches the character, its current job, that job's two equipment records and the master rows,
 * then hands them to calcStatus, which can also be called directly with records the caller already
 * holds. calcStatus interpolates each base value by level, adds the equipment sums, asks
 * calcStillSet for per-stat skill percentages and replaces every gauge, so the getters return the
 * latest calculation. The no-argument constructor leaves all gauges at zero.
 */
using UnityEngine;
using DBRecord;
using LitJson;

public class CharacterGuageStatus
{
    public static readonly int CHARACTER_PARAMETER_MAX = 9999;
    Guage m_hp;
    Guage m_attack;
    Guage m_defense;
    Guage m_speed;
    Guage m_search;
    Guage m_exp;

    public Guage hp { get { return m_hp; } }
    public Guage attack { get { return m_attack; } }
    public Guage defense { get { return m_defense; } }
    public Guage speed { get { return m_speed; } }
    public Guage search { get { return m_search; } }
    public Guage exp { get { return m_exp; } }

    /// <summary>
    /// One bar of a stat: three stacked parts and the cap it is drawn against. calcTotal adds only
    /// the three parts, so a total can exceed guageMax without being clipped here.
    /// </summary>
    public class Guage
    {
        public int blue_CahraAndJob;
        public int orange_Equip;
        public int red_Still;
        public int guageMax;

        public Guage ()
        {

        }

        public Guage( int blue, int orange, int red, int max)
        {
            blue_CahraAndJob 	= blue;
            orange_Equip 		= orange;
            red_Still			= red;
            guageMax 			= max;
        }

        public int calcTotal()
        {
            return blue_CahraAndJob + orange_Equip + red_Still;
        }
    }

    public CharacterGuageStatus()
    {
        m_hp = new Guage();
        m_attack = new Guage();
        m_defense = new Guage();
        m_speed = new Guage();
        m_search = new Guage();
        m_exp = new Guage();
    }

    /// <summary>
    /// 指定のキャラクターIDの情報からステータスを計算するコンストラクタ
    /// 装備もキャラクター別に計算するため同士やステータスが異なる可能性あり
    /// </summary>
    /// <param name="charaInfoId"></param>
    public CharacterGuageStatus(int charaInfoId)
    {
        // The job row is found by the character's current job id and the character's id, and that
        // job's wpn and prt ids select the two equipment records, so equipment can differ per job.
        trnUserChara chara      = WebApiUtility.getTrnUserChara_InfoId(charaInfoId);
        trnUserJob userJob      = WebApiUtility.getTrnUserJob_InfoId(chara.job_info_id,chara.id);
        trnUserEquip weapon     = WebApiUtility.getTrnUserEquip_DataId(userJob.equip_did_wpn);
        trnUserEquip armor      = WebApiUtility.getTrnUserEquip_DataId(userJob.equip_did_prt);

        mstChara mstChara 	    = WebApiUtility.getMstChara(chara.chara_info_id);
        mstJob mstJob 		    = WebApiUtility.getMstJob(userJob.job_info_id);

        calcStatus(chara, mstChara, mstJob, weapon, armor);
    }

    /// <summary>
    /// Either equipment piece may be null. Each present piece adds its attack, defense, speed and
    /// search to the attack, defense, speed and search gauges. The HP gauge gets no equipment part
    /// because charaValue stays 0.
    /// </summary>
    public void calcStatus(trnUserChara chara, mstChara mstChara, mstJob mstJob, trnUserEquip weapon, trnUserEquip prt, PartyType pType = global::PartyType.NormalQuest)
    {
        int charaValue = 0;
        int weaponValue = 0;
        int prtValue = 0;
        int weaponSpeedValue = 0;
        int prtSpeedValue = 0;

        //装備時に実行、加算値
        if (weapon != null)
        {
            weaponValue 		+= weapon.attack;
            prtValue 			+= weapon.defense;
            weaponSpeedValue 	+= weapon.speed;
            prtSpeedValue 		+= weapon.search;
        }
            
        //装備時に実行、加算値
        if (prt != null)
        {
            weaponValue 		+= prt.attack;
            prtValue 			+= prt.defense;
            weaponSpeedValue 	+= prt.speed;
            prtSpeedValue 		+= prt.search;
        }

        int nowCharaLevel 		= chara.chara_level;
        // The number of rows in the experience master is used as the top level, which is the end
        // point of the level interpolation.
        int maxLvInGame 		= WebApi.GI().masterDataTable.mst_exp.Length;

        // スキル効果を取得
        float[] effects = calcStillSet(chara.chara_info_id, chara.job_info_id, pType);

        //HP
        //計算結果保存用変数
        int charaValueHp = calcCharacterStatus(mstChara.hp, mstChara.max_hp, nowCharaLevel, maxLvInGame, mstJob.hp_rate);
        // The skill part is a percentage of base plus equipment, truncated to int. For example,
        // base 720, equipment 80 and a 10 percent skill give 80.
        m_hp = new Guage(charaValueHp, charaValue, (int)((charaValueHp + charaValue) * effects[0] / 100f), CHARACTER_PARAMETER_MAX);

        //攻撃力
        //計算結果保存用変数
        int charaValueAtk = calcCharacterStatus(mstChara.attack, mstChara.max_attack, nowCharaLevel, maxLvInGame, mstJob.attack_rate);
        m_attack = new Guage(charaValueAtk, weaponValue, (int)((charaValueAtk + weaponValue) * effects[1] / 100f), CHARACTER_PARAMETER_MAX);

        //防御力
        //計算結果保存用変数
        int charaValueDef = calcCharacterStatus(mstChara.defense, mstChara.max_defense, nowCharaLevel, maxLvInGame, mstJob.defense_rate);
        m_defense = new Guage(charaValueDef, prtValue, (int)((charaValueDef + prtValue) * effects[2] / 100f), CHARACTER_PARAMETER_MAX);

        //素早さ
        //計算結果保存用変数
        int charaValueSpeed = calcCharacterStatus(mstChara.speed, mstChara.max_speed, nowCharaLevel, maxLvInGame, mstJob.speed_rate);
        m_speed = new Guage(charaValueSpeed, weaponSpeedValue, (int)((charaValueSpeed + weaponSpeedValue) * effects[3] / 100f), CHARACTER_PARAMETER_MAX);

        //索敵
        //計算結果保存用変数
        int charaValueSearch = calcCharacterStatus(mstChara.search, mstChara.max_search, nowCharaLevel, maxLvInGame, mstJob.search_rate);
        m_search = new Guage(charaValueSearch, prtSpeedValue, (int)((charaValueSearch + prtSpeedValue) * effects[4] / 100f), CHARACTER_PARAMETER_MAX);

        //経験値
        m_exp = makeExpGuage(chara);
    }
    /// <summary>
    /// キャラクターのステータスを計算する
    /// 出力結果はそのままではなく、ステータス倍率も含んでいるので注意
    /// </summary>
    /// <param name="maxLvInGame">ゲーム内での最大レベル</param>
    /// <returns>計算済みのステータス、出力値</returns>
    int calcCharacterStatus(int value, int maxValue, int level, int maxLevel, int jobRate)
    {
        // Interpolates linearly from value at level 1 to maxValue at maxLevel, then scales by the
        // job rate in percent. For example, value 100, max 1100, level 51, max level 101 and rate
        // 120 give (100 + 1000 * 50 / 100) * 1.2 = 720.
        return (int)((value + (maxValue - value) * (float)(level - 1) / (maxLevel - 1)) * (jobRate / 100f));
    }

    /// <summary>
    /// スキルによるステータスの強化倍率を算出
    /// </summary>
    /// <param name="charaInfoId">判定を行うキャラクターID</param>
    /// <param name="jobInfoId">判定を行うジョブID</param>
    /// <param name="partyType">判定を行う部隊ID</param>
    float[] calcStillSet(int charaInfoId, int jobInfoId, PartyType partyType = PartyType.NormalQuest)
    {
        // The slot order hp, attack, defense, speed, search matches the indices calcStatus reads.
        // A stat without an effect keeps 0 because TryGetValue writes the default on a miss.
        float[] rv = new float[5];
        var stillSet = StatusUtility.GetTrnUserStillSet(partyType);
        var effects = StatusUtility.FetchStillStatusEffects(stillSet, charaInfoId, jobInfoId);
        effects.TryGetValue( StatusUtility.StatusType.Hp, out rv[0] );
        effects.TryGetValue( StatusUtility.StatusType.Attack, out rv[1] );
        effects.TryGetValue( StatusUtility.StatusType.Defence, out rv[2] );
        effects.TryGetValue( StatusUtility.StatusType.Speed, out rv[3] );
        effects.TryGetValue( StatusUtility.StatusType.Search, out rv[4] );
        return rv;
    }

    Guage makeExpGuage(trnUserChara chara)
    {
        // Reads the row for the next level. chara_n is the experience that step needs and
        // chara_n_total is the cumulative amount that reaches it, so with 500, 2000 and 1700
        // earned the bar shows 200 of 500.
        mstExp mstExp = WebApiUtility.getMstExp(chara.chara_level + 1);

        var max = 1;
        var current = 0;
        // Without a next-level row the bar becomes 0 of 1, so the cap is never zero.
        if( mstExp != null ) {
            max     = mstExp.chara_n;
            current = max - (mstExp.chara_n_total - chara.chara_exp);
        }

        Guage rv = new Guage(current, 0, 0, max);
        return rv;
    }
}
