/*
 * Static helpers read the cached user and master tables through WebApi.GI() and WebApiUtility to
 * build resource path strings, check whether gems, items or rescues can be used, compute gacha
 * pull costs, decide why a character is greyed out when picking party members, and fill skill
 * effect templates with level-scaled numbers. The only state kept between calls is the lazily
 * cached connection suffix. Effect text passes through overload chains: the id overload finds the
 * user record, the record overload finds the master record, and both end in ConvertSkillText.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// ユーザ情報用ユーティリティクラス
public class TrnUserDataUtility
{
	/// <summary>
	/// Keys are EquipmentRarity values cast to int, and generateEquipRarityIconPath indexes this
	/// directly, so a rarity outside 0 to 4 throws KeyNotFoundException.
	/// </summary>
	public static readonly Dictionary<int, string> rarityBgName = new Dictionary<int, string> {
		{ (int)TrnUserDataUtility.EquipmentRarity.UltraRare, "icon_1ur" },
		{ (int)TrnUserDataUtility.EquipmentRarity.SuperRare, "icon_2sr" },
		{ (int)TrnUserDataUtility.EquipmentRarity.Rare, "icon_3r" },
		{ (int)TrnUserDataUtility.EquipmentRarity.Normal, "icon_4n" },
		{ (int)TrnUserDataUtility.EquipmentRarity.None, "icon_5" }
	};
	/// <summary>
	/// Stays null until getConnectionSuffix finds the ConnectionManager object and stores its
	/// server type name.
	/// </summary>
	private static string m_connectionSuffix = null;			// 接続サーバのサフィックス
	
	/// <summary>
	/// マルチクエスト挑戦ポイントの最大
	/// </summary>
	private static readonly int MULTI_FREQUENCY_MAX = 20;
	
	// レアリティ.
	public enum EquipmentRarity
	{
		/// <summary>
		/// None is 0 and the rest count up from 1 to 4, and these ints are the keys of
		/// rarityBgName.
		/// </summary>
		None = 0,       // N/A.
		Normal,         // N.
		Rare,           // R.
		SuperRare,      // SR.
		UltraRare,      // UR.
	}

	/// <summary>
	/// パーティ編成の除外理由
	/// </summary>
	public enum PARTY_ORGANIZE_EXCEPT{
		NONE,							// 除外なし
		MULTI_NORMAL_DUNGEON_PARTY,		// マルチクエスト用パーティ
		MULTI_NORMAL_DUNGEON_PARTY_LEADER,	// マルチクエスト用パーティのリーダー
		MULTI_EXEC_DUNGEON				// マルチクエストに挑戦中
	};

	/// <summary>
	/// ガチャの価格とかキャリー
	/// </summary>
	public struct GachaCostData
	{
		public int mstGachaId;
		public int gachaCostOnce;
		public int gachaCostMulti;
		public int frequency;
		public int carry;
	}

	/// <summary>
	/// 接続先のサーバの種類を返す
	/// </summary>
	public static string getConnectionSuffix()
	{
		// While the value is still null, each call searches the scene again, so the method returns
		// null until a ConnectionManager object exists.
		if( null == m_connectionSuffix ) {
			// 未取得
			GameObject connectionManager = GameObject.Find( "ConnectionManager" );
			if (null != connectionManager ) {
				// The found object must carry an AppInit component, or GetComponent returns null
				// and this line throws.
				m_connectionSuffix = connectionManager.GetComponent<AppInit>().serverType.ToString();
			}
		}
		return m_connectionSuffix;
	}

	/* ジョブキャラクターの立ち絵関係 */
	public static string generateStandImagePath( int charaInfoId, int jobInfoId, bool unlock = true)
	{
		// charaInfoId must match a row in mst_chara; otherwise Array.Find gives null and the
		// format call below throws.
		DBRecord.mstChara mstCharaTable = Array.Find( WebApi.GI().masterDataTable.mst_chara, ( DBRecord.mstChara master ) => {
			return master.id == charaInfoId;
		});		

		// jobInfoId is zero-based and padded to three digits, so jobInfoId 0 gives
		// "tsq-stand-<identifier>-001".
		string path = string.Format( "tsq-stand-{0}-{1:D3}",	 mstCharaTable.identifier, jobInfoId + 1 );  
		if( unlock == false ) {
			// A locked job gets the "_si" variant of the same image name.
			path += "_si";
		}
		return path;	
	}

	// ジョブキャラクターの友達の立ち絵のパスを生成する
	public static string generateFriendImagePath( DBRecord.mstChara chara, int jobInfoId )
	{
		// Uses the same numbering as the stand image, so jobInfoId 4 gives
		// "friend_<identifier>_005".
		return string.Format( "friend_{0}_{1:D3}", chara.identifier, jobInfoId + 1 );
	}

	/* 装備関係 */
	public static string generateEquipRarityIconPath( int rarity ) 
	{
		return "new/Equipment/" + rarityBgName[rarity];
	}
	
	public static string generateEquipTypeIconPath( int equipFamilyId ) 
	{
		return string.Format( "new/JobChange/equipment_type_icon{0}", equipFamilyId );
	}

	/// <summary>
	/// 小さい白背景のアイコンパス
	/// </summary>
	public static string generateEquipTypeIconPath_SmallWhite( int equipFamilyId ) 
	{
		// The "00" format pads to two digits, so family 3 gives "arm_type03" and family 12 gives
		// "arm_type12".
		return string.Format( "new/MemoryForm/arm_type{0:00}", equipFamilyId );
	}
	
    /// <summary>
	/// 小さい黒背景のアイコンパス
	/// </summary>
	public static string generateEquipTypeIconPath_SmallBlack( int equipFamilyId ) 
	{
		return string.Format( "new/Equipment/titl_icon{0:00}", equipFamilyId );
	}
	
	// エモーション(要件的にはジョブに結びつくがここに) 
	public static string generateStillImagePath( DBRecord.mstStill mstStill ) 
	{
		return mstStill.image_id;
	}
	// ジョブタイプアイコン用
	public static string generateJobTypeIconPath( int mstJobId ) 
	{
		// The "0" format adds no padding, so job 7 gives "job_7_b".
		return string.Format( "new/JobChange/job_{0:0}_b", mstJobId );
	}
	public static string generateStillIconPath( DBRecord.mstStill mstStill ) 
	{
		var iconName = "ic_" + mstStill.image_id;
		
		return iconName;
	}
	
	/// <summary>
	/// ゲームプレイ用のLive2Dモデルのパスを取得する
	/// </summary>
	/// <returns>Liv2Dモデルのパス</returns>
    public static string generateLive2DModelPath(DBRecord.mstChara mstChara)
    {
		// The fureai record for the character must exist; when its costume lookup returns null,
		// the character's default "_01" model is used.
		DBRecord.trnUserFureai trnUserFureai = WebApiUtility.getTrnUserFureai(mstChara.id);
        DBRecord.mstCostume mstCostume = WebApiUtility.getMstCostume(trnUserFureai.mst_costume_id);
        if (mstCostume != null)
        {
            return string.Format("Live2D/{0}/{0}.model", mstCostume.image_id);
        }
		else
		{
			return string.Format("Live2D/{0}/{0}_01.model", mstChara.identifier);
		}
	}

	/// <summary>
	/// 選択中のコスチューム情報を取得する
	/// </summary>
	public static int getCharaCostumeId( int charaInfoId )
	{
		// The key is the prefix followed by the character id, and 0 comes back when nothing was
		// saved.
		return PlayerPrefs.GetInt( PlayerPrefsUtility.PLAYER_PREFS_CHARACTER_COSTUME + charaInfoId, 0 );
	}

	/// <summary>
	/// 装備できるかどうか
	/// </summary>
	public static bool isEquipOk( int jobWearSelect, int equipFamilyInfoId )
	{
		// Family 1 tests bit 0x100, family 2 tests 0x80, and so on down to family 9 testing 0x01;
		// for example jobWearSelect 0x180 allows families 1 and 2. Ids above 9 shift the mask to 0
		// and give false.
		return ( 0 != ( jobWearSelect & ( (int)0x100 >> ( equipFamilyInfoId - 1 ) ) ) );
	}

	/// <summary>
	/// 指定キャラクターのジョブで習得出来るスキル情報を取得する
	/// </summary>
	public static DBRecord.mstAbilityRank[] getCharacterMstAbilityRank( int charaDataId, int jobInfoId )
	{
		List<DBRecord.mstAbilityRank> resultRanks = new List<DBRecord.mstAbilityRank>();

		DBRecord.trnUserChara userChara = WebApiUtility.getTrnUserChara_DataId( charaDataId );
		DBRecord.trnUserAbility[] userAbilities = WebApiUtility.getTrnUserAbilityArray( userChara.chara_info_id );
		DBRecord.mstAbilityRank[] jobRanks = WebApiUtility.getMstJobAbilityRank( jobInfoId );

		// もっている
		foreach( var rank in jobRanks ) {
			// First pass keeps each job rank whose id the user has already learned, in the job's
			// rank order.
			int _index = Array.FindIndex( userAbilities, ( DBRecord.trnUserAbility userAbility ) => { return userAbility.mst_ability_rank_id == rank.id; } );
			if(0 <= _index) {
				resultRanks.Add( rank );
			}
		}
		// レベル１レベルが無いのは取得
		foreach( var rank in jobRanks ) {
			// Second pass adds the rank-1 entry of every ability that has no learned rank yet, so
			// unlearned abilities appear after the learned ones at their first rank.
			if(1 != rank.rank) {
				continue;
			}
			int _index = resultRanks.FindIndex((DBRecord.mstAbilityRank mstAbilityRank) => { return mstAbilityRank.mst_ability_id == rank.mst_ability_id; });
			if(0 > _index) {
				resultRanks.Add(rank);
			}
		}
		return resultRanks.ToArray();
	}
	
	/// <summary>
	/// ヒーローストーンを消費できるか
	/// </summary>
	public static bool CanConsumeHeroStone(int consumeCount)
	{
		// Reads the first player row, so the player table must hold at least one row.
		var trnUserPlayer = WebApi.GI().trnUserTable.trn_user_player[0];
		
		// Paid and free gems count together; a consumeCount equal to the total still returns true.
		int freeAndCharge = trnUserPlayer.charge_gem + trnUserPlayer.free_gem;
		
		if(freeAndCharge < consumeCount) {
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// 救援できるか？
	/// </summary>
	public static bool CanUseFreeNowEnd()
	{
		var trnUserPlayer = WebApi.GI().trnUserTable.trn_user_player[0];
		// Any positive count of remaining rescues means one can be used.
		return 0 < trnUserPlayer.dungeon_free_now_end;
	}
	
	/// <summary>
	/// アイテムが消費できるか
	/// </summary>
	public static bool CanConsumeItem( int mstItemId )
	{
		var trn_user_item =
			WebApiUtility.getTrnUserItem_InfoId(mstItemId);
		
		// A null record means the user has never held the item, which counts the same as a count
		// of zero.
		if(trn_user_item != null && 0 < trn_user_item.num) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// ガチャの必要な金額とキャリーを取得します
	/// </summary>
	public static GachaCostData getGachaCostAndCarry( int mstGachaId )
	{
		DBRecord.mstGacha gacha = WebApiUtility.getMstGacha( mstGachaId );
		return getGachaCostAndCarry( gacha );
	}
	
	/// <summary>
	/// ガチャの必要な金額とキャリーを取得します
	/// </summary>
	public static GachaCostData getGachaCostAndCarry( DBRecord.mstGacha gacha )
	{
		GachaCostData result =
			new GachaCostData();
		
		if( gacha == null ) // 不正なガチャID
		{
			// An unknown gacha yields all fields zero, so callers see no cost and no pulls.
			return result;
		}
		
		result.mstGachaId = gacha.id;
		result.gachaCostOnce = gacha.cost;
		
		// 表示用
		int cost = 0;
		int frequency = 0;
		int carry = 0;

		DBRecord.mstGachaType mstGachaType = WebApiUtility.getMstGachaType( gacha.mst_gacha_type_id );
		
		// Gem gachas always offer an 11-pull at continuity_cost, with carry being the gem total;
		// the pull cap and the zero rule below do not apply.
		if(mstGachaType.cost_type.Equals("gem")){
			carry = WebApi.GI().trnUserTable.trn_user_player[0].free_gem + WebApi.GI().trnUserTable.trn_user_player[0].charge_gem;
			frequency =	11;
			cost = gacha.continuity_cost;
			
		}else {
			if(mstGachaType.cost_type.Equals("coin")){
				carry = WebApi.GI().trnUserTable.trn_user_player[0].coin;
				// Integer division already floors, so 950 coins at cost 100 gives 9; a gacha cost
				// of 0 would throw DivideByZeroException.
				frequency = Mathf.FloorToInt(carry / gacha.cost);
				
			}else {
				// Without the cost item, carry and frequency stay 0.
				DBRecord.trnUserItem trnUserItem = WebApiUtility.getTrnUserItem_InfoId( gacha.cost_mst_item_id );
				if( trnUserItem != null ) {
					carry = trnUserItem.num;
					frequency = Mathf.FloorToInt(carry / gacha.cost);
				}
			}
			
			// A single affordable pull counts as none, so a multi-pull needs at least two.
			if(frequency <= 1) {
				frequency = 0;
			}
			
			// （マルチガチャ必要数）＝（接続回数）*（コスト数）
			frequency = Mathf.Min(frequency, MULTI_FREQUENCY_MAX);
			cost = frequency * gacha.cost;
		}
		
		// 結果
		result.frequency = frequency;
		result.gachaCostMulti = cost;
		result.carry = carry;
		
		
		return result;
	}
	
	/// <summary>
	/// パーティメンバー編成時に除外する理由を取得します
	/// 使い方＝リーダー選択以外でメンバー選択するときに、除外対象をグレーにする
	/// </summary>
	public static PARTY_ORGANIZE_EXCEPT checkMemberFormExceptPattern(int charaDataId, int leaderId, bool isMulti) {
		
		// Party membership is checked before leadership, so a leader that is also listed in the
		// multi party is reported as a party member.
		if(isMulti) {
			// マルチクエスト挑戦中
			
			// マルチクエスト用パーティが作られているかのチェック
			if(WebApi.GI().trnUserTable.trn_user_dungeon_chara != null) {
				DBRecord.trnUserDungeonChara[] charas = WebApi.GI().trnUserTable.trn_user_dungeon_chara;
				for(int i = 0 ; i < charas.Length ; ++i) {
					if(charas[i].chara_data_id == charaDataId){
						// マルチ用の編成がおかれているので除外
						return PARTY_ORGANIZE_EXCEPT.MULTI_NORMAL_DUNGEON_PARTY;
					}
				}
			}
			
			// マルチクエスト用パーティのリーダーであるかのチェック
			if(leaderId == charaDataId) {
				// マルチ用の編成がおかれているキャラなので除外
				return PARTY_ORGANIZE_EXCEPT.MULTI_NORMAL_DUNGEON_PARTY_LEADER;
			}
			
		}else {
			// マルチクエスト中かのチェック
			if(WebApi.GI().trnUserTable.trn_user_latest_dungeon != null) {
				DBRecord.trnUserLatestDungeon[] dungeons = WebApi.GI().trnUserTable.trn_user_latest_dungeon;
				for(int i = 0 ; i < dungeons.Length ; ++i) {
					// 最終挑戦ダンジョンの種類がマルチで、且つマルチ潜入中であるか判定
					if( dungeons[i].type == 1 &&
						CheckMultiQuestNow(charaDataId)){
						// マルチクエスト挑戦中なので除外
						return PARTY_ORGANIZE_EXCEPT.MULTI_EXEC_DUNGEON;
					}
				}
			}
		}
		
		return TrnUserDataUtility.PARTY_ORGANIZE_EXCEPT.NONE;
	}
	
	/// <summary>
	/// 指定のキャラのマルチクエスト潜入中かチェック
	/// </summary>
	public static bool CheckMultiQuestNow(int charaDataId)
	{
		DBRecord.trnUserChara[] trnUserCharas = WebApi.GI().trnUserTable.trn_user_chara;
		
		// マルチクエストにいるかのフラグの値
		int multiQuestNow = 1;
		
		// マルチクエスト潜入中かをチェック
		for(int j = 0 ; j < trnUserCharas.Length ; ++j) {
			// Matches charaDataId against trnUserChara.id and treats a flag value of 1 as being
			// inside a multi quest.
			if(multiQuestNow == trnUserCharas[j].multi_quest_flg && charaDataId == trnUserCharas[j].id) {
				return true;			// マルチクエスト潜入中であった
			}
		}
		return false;
	}
	
	/// <summary>
	/// エモの説明文(スキル部分置き換え処理もろもろ)取得用
	/// </summary>
	public static string ConvertStillEffectText(int mstStillId)
	{   
		DBRecord.trnUserStill trnStill = WebApiUtility.getTrnUserStill_MstId(mstStillId);
		
		return ConvertStillEffectText(trnStill);
	}
	
	public static string ConvertStillEffectText(DBRecord.trnUserStill still)
	{
		if(still == null) {
			return string.Empty;
		}
		
		DBRecord.mstStill mstStill = WebApiUtility.getMstStill(still.mst_still_id);
		
		return ConvertStillEffectText(still, mstStill);
	}
	
	public static string ConvertStillEffectText(DBRecord.trnUserStill still, DBRecord.mstStill mstStill)
	{
		// Without a user record the level counts as 1, which yields the minimum skill values.
		int limit_num = still != null ? still.limit_num : 1;
		// mstStill must be non-null, and its skill is passed on without a null check, unlike in
		// the equipment path.
		DBRecord.mstSkill skill = WebApiUtility.getMstSkill(mstStill.skill_info_id);
		
		return ConvertSkillText(skill, limit_num, mstStill.limit_max, mstStill.text);
	}
	
	/// <summary>
	/// 装備効果テキスト取得
	/// </summary>
	public static string ConvertEquipmentEffectText(int mstEquipId)
	{
		DBRecord.trnUserEquip userEquip = WebApiUtility.getTrnUserEquip_InfoId(mstEquipId);
		return ConvertEquipmentEffectText(userEquip);
	}
	
	public static string ConvertEquipmentEffectText(DBRecord.trnUserEquip equip)
	{
		if(equip == null) {
			return string.Empty;
		}
		
		DBRecord.mstEquip mstEquip = WebApiUtility.getMstEquip(equip.equip_info_id);
		
		return ConvertEquipmentEffectText(equip, mstEquip);
	}
	
	public static string ConvertEquipmentEffectText(DBRecord.trnUserEquip equip, DBRecord.mstEquip mstEquip)
	{
		int limit_num = equip != null ? equip.limit_num : 1;
		DBRecord.mstSkill skill = WebApiUtility.getMstSkill(mstEquip.skill_info_id);
		string text = string.Empty;
		
		if(skill != null) {
			// Equipment text comes from the skill's own text, while still text comes from the
			// still's text.
			text = ConvertSkillText(skill, limit_num, mstEquip.limit_max, skill.text);
		}
		
		return text;
	}
	
	/// <summary>
	/// 変換前の効果テキストをもとに、スキルレベル変化に応じた数値で置き換える
	/// </summary>
	public static string ConvertSkillText(DBRecord.mstSkill skill, int limitNum, int limitMax, string text)
	{
		float rate = 0.0f;
		// With limitMax of 1 or less the rate stays 0; for limitNum 3 of limitMax 5 it is 0.5, and
		// a min of 10 with a max of 30 then gives 20, the product truncated toward zero.
		if( 1 < limitMax ) {
			rate = (float)( limitNum - 1 ) / (float)( limitMax - 1 );
		}
		
		string strEffect = text;
		
		// 「*習得値（下限）+*（習得値（上限）-*習得値（下限））*（レベル-1）/（LvMAX-1）」
		int value1 = skill.value_min_1 + (int)( ( skill.value_max_1 - skill.value_min_1 ) * rate );
		int value2 = skill.value_min_2 + (int)( ( skill.value_max_2 - skill.value_min_2 ) * rate );
		
		// 値が負の値の時は、減らすように計算する
		if(0 > value1) {
			// A negative value becomes its complement of 100, so -20 shows as 80.
			value1 = 100 + value1;
		}
		if(0 > value2) {
			value2 = 100 + value2;
		}
		
		// "{1}" is not a substring of "{1.0}", so this order leaves the multiplier placeholders
		// intact.
		strEffect = strEffect.Replace( "{1}", value1.ToString() );
		strEffect = strEffect.Replace( "{2}", value2.ToString() );
		
		// The multiplier form turns 20 into 1.2 and is formatted with the current culture.
		strEffect = strEffect.Replace( "{1.0}", (1.0f + (float)value1 * 0.01f).ToString() );
		strEffect = strEffect.Replace( "{2.0}", (1.0f + (float)value2 * 0.01f).ToString() );
		
		return strEffect;
	}
	
	/// <summary>
	///  エモの能力対象メンバーのテキスト作成
	/// </summary>
	public static string GenerateStillSkillTargetMembers(int mstStillId) {
		
		DBRecord.mstStillChara[] mstStillCharas = WebApiUtility.getMstStillCharaArray(mstStillId);
		
		string charaNames = string.Empty;
		int count = mstStillCharas.Length;
		
		for(int j = 0; j < count; ++j) {
			
			DBRecord.mstChara mstChara = WebApiUtility.getMstChara(mstStillCharas[j].mst_chara_id);
			// Names are joined with ", " and no trailing separator, and an empty array yields an
			// empty string.
			charaNames += mstChara.name;
			
			if(j + 1 < count) {
				charaNames += ", ";
			}
		}
		
		return charaNames;
	}

	/// <summary>
	/// ダンジョンチャレンジ用のデータを走査する
	/// </summary>
	public static void DebugDungeonChara()
	{
		DBRecord.trnUserDungeonChara[] dungeonCharas = WebApi.GI().trnUserTable.trn_user_dungeon_chara;
		foreach( var dungeonChara in dungeonCharas ) {
		}
	}
	
}
