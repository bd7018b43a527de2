/*
 * Builds a typed dictionary for each master table from one parsed master-data hashtable, then
 * serves those dictionaries. The constructor reads each of the 44 named sections through
 * getSimpleRecordElements and stores it in a private field. After that, the class only reads the
 * fields. For each table, a property hands out the dictionary itself, and a get method looks up
 * one entry by its long key, returning null instead of throwing when the key is absent. Callers
 * must therefore build the object once before any lookup and must null-check every single-entry
 * result.
 */
using System.Collections;
using System.Collections.Generic;

namespace DBRecord{
	/// <summary>
	/// Extends Record but has no row of its own. The constructor has no base(json) call, so
	/// Record's parameterless constructor runs, and MasterTable keeps only the per-table
	/// dictionaries, not the hashtable it was given.
	/// </summary>
	public sealed class MasterTable : Record{
		/// <summary>
		/// Each field holds one table keyed by long. All 44 are set once in the constructor and
		/// never reassigned anywhere in this class, so a dictionary a caller obtained earlier stays
		/// the one in use for the object's lifetime.
		/// </summary>
		private Dictionary<long, AccessorySkillInfo> accessorySkillInfos_;
		private Dictionary<long, AffinityInfo> affinityInfos_;
		private Dictionary<long, AlbumInfo> albumInfos_;
		private Dictionary<long, CampaignCodeInfo> campaignCodeInfos_;
		private Dictionary<long, CampaignInfo> campaignInfos_;
		private Dictionary<long, CharaInfo> charaInfos_;
		private Dictionary<long, CharaMsgInfo> charaMsgInfos_;
		private Dictionary<long, ConsumablesInfo> consumablesInfos_;
		private Dictionary<long, DungeonClearInfo> dungeonClearInfos_;
		private Dictionary<long, DungeonInfo> dungeonInfos_;
		private Dictionary<long, ElementAffinityInfo> elementAffinityInfos_;
		private Dictionary<long, ElementInfo> elementInfos_;
		private Dictionary<long, ElementLevelMagnificationInfo> elementLevelMagnificationInfos_;
		private Dictionary<long, EnemyGroupInfo> enemyGroupInfos_;
		private Dictionary<long, EnemyInfo> enemyInfos_;
		private Dictionary<long, EquipCategoryInfo> equipCategoryInfos_;
		private Dictionary<long, EquipFamilyInfo> equipFamilyInfos_;
		private Dictionary<long, EquipInfo> equipInfos_;
		private Dictionary<long, EquipRarityInfo> equipRarityInfos_;
		private Dictionary<long, ErrorCodeInfo> errorCodeInfos_;
		private Dictionary<long, ExpInfo> expInfos_;
		private Dictionary<long, FureaiLevelInfo> fureaiLevelInfos_;
		private Dictionary<long, FureaiTextInfo> fureaiTextInfos_;
		private Dictionary<long, GachaElementInfo> gachaElementInfos_;
		private Dictionary<long, GachaInfo> gachaInfos_;
		private Dictionary<long, ItemInfo> itemInfos_;
		private Dictionary<long, JobInfo> jobInfos_;
		private Dictionary<long, JobUnlockInfo> jobUnlockInfos_;
		private Dictionary<long, LoginBonusInfo> loginBonusInfos_;
		private Dictionary<long, LoginRewardInfo> loginRewardInfos_;
		private Dictionary<long, MissionInfo> missionInfos_;
		private Dictionary<long, ReviewInfo> reviewInfos_;
		private Dictionary<long, RewardInfo> rewardInfos_;
		private Dictionary<long, SetItemInfo> setItemInfos_;
		private Dictionary<long, ShopInfo> shopInfos_;
		private Dictionary<long, SkillInfo> skillInfos_;
		private Dictionary<long, StoryTextInfo> storyTextInfos_;
		private Dictionary<long, TrapInfo> trapInfos_;
		private Dictionary<long, TrapUnitInfo> trapUnitInfos_;
		private Dictionary<long, TreasureBoxInfo> treasureBoxInfos_;
		private Dictionary<long, TribeInfo> tribeInfos_;
		private Dictionary<long, TutorialStepInfo> tutorialStepInfos_;
		private Dictionary<long, WorldInfo> worldInfos_;
		private Dictionary<long, WorldTextInfo> worldTextInfos_;

		/// <summary>
		/// Each section key is the record type name plus s, for example JobInfos for JobInfo, and
		/// must match the section name in the hashtable exactly. Adding a table means a new field,
		/// a line here with its section name, and a property and get method below.
		/// </summary>
		public MasterTable(Hashtable json){
			// getSimpleRecordElements is given the record type to build and the section name. Its
			// result is stored as is, so whatever it returns for a section is what every later
			// access to that table sees.
			accessorySkillInfos_ = getSimpleRecordElements<AccessorySkillInfo>(json, "AccessorySkillInfos");
			affinityInfos_ = getSimpleRecordElements<AffinityInfo>(json, "AffinityInfos");
			albumInfos_ = getSimpleRecordElements<AlbumInfo>(json, "AlbumInfos");
			campaignCodeInfos_ = getSimpleRecordElements<CampaignCodeInfo>(json, "CampaignCodeInfos");
			campaignInfos_ = getSimpleRecordElements<CampaignInfo>(json, "CampaignInfos");
			charaInfos_ = getSimpleRecordElements<CharaInfo>(json, "CharaInfos");
			charaMsgInfos_ = getSimpleRecordElements<CharaMsgInfo>(json, "CharaMsgInfos");
			consumablesInfos_ = getSimpleRecordElements<ConsumablesInfo>(json, "ConsumablesInfos");
			dungeonClearInfos_ = getSimpleRecordElements<DungeonClearInfo>(json, "DungeonClearInfos");
			dungeonInfos_ = getSimpleRecordElements<DungeonInfo>(json, "DungeonInfos");
			elementAffinityInfos_ = getSimpleRecordElements<ElementAffinityInfo>(json, "ElementAffinityInfos");
			elementInfos_ = getSimpleRecordElements<ElementInfo>(json, "ElementInfos");
			elementLevelMagnificationInfos_ = getSimpleRecordElements<ElementLevelMagnificationInfo>(json, "ElementLevelMagnificationInfos");
			enemyGroupInfos_ = getSimpleRecordElements<EnemyGroupInfo>(json, "EnemyGroupInfos");
			enemyInfos_ = getSimpleRecordElements<EnemyInfo>(json, "EnemyInfos");
			equipCategoryInfos_ = getSimpleRecordElements<EquipCategoryInfo>(json, "EquipCategoryInfos");
			equipFamilyInfos_ = getSimpleRecordElements<EquipFamilyInfo>(json, "EquipFamilyInfos");
			equipInfos_ = getSimpleRecordElements<EquipInfo>(json, "EquipInfos");
			equipRarityInfos_ = getSimpleRecordElements<EquipRarityInfo>(json, "EquipRarityInfos");
			errorCodeInfos_ = getSimpleRecordElements<ErrorCodeInfo>(json, "ErrorCodeInfos");
			expInfos_ = getSimpleRecordElements<ExpInfo>(json, "ExpInfos");
			fureaiLevelInfos_ = getSimpleRecordElements<FureaiLevelInfo>(json, "FureaiLevelInfos");
			fureaiTextInfos_ = getSimpleRecordElements<FureaiTextInfo>(json, "FureaiTextInfos");
			gachaElementInfos_ = getSimpleRecordElements<GachaElementInfo>(json, "GachaElementInfos");
			gachaInfos_ = getSimpleRecordElements<GachaInfo>(json, "GachaInfos");
			itemInfos_ = getSimpleRecordElements<ItemInfo>(json, "ItemInfos");
			jobInfos_ = getSimpleRecordElements<JobInfo>(json, "JobInfos");
			jobUnlockInfos_ = getSimpleRecordElements<JobUnlockInfo>(json, "JobUnlockInfos");
			loginBonusInfos_ = getSimpleRecordElements<LoginBonusInfo>(json, "LoginBonusInfos");
			loginRewardInfos_ = getSimpleRecordElements<LoginRewardInfo>(json, "LoginRewardInfos");
			missionInfos_ = getSimpleRecordElements<MissionInfo>(json, "MissionInfos");
			reviewInfos_ = getSimpleRecordElements<ReviewInfo>(json, "ReviewInfos");
			rewardInfos_ = getSimpleRecordElements<RewardInfo>(json, "RewardInfos");
			setItemInfos_ = getSimpleRecordElements<SetItemInfo>(json, "SetItemInfos");
			shopInfos_ = getSimpleRecordElements<ShopInfo>(json, "ShopInfos");
			skillInfos_ = getSimpleRecordElements<SkillInfo>(json, "SkillInfos");
			storyTextInfos_ = getSimpleRecordElements<StoryTextInfo>(json, "StoryTextInfos");
			trapInfos_ = getSimpleRecordElements<TrapInfo>(json, "TrapInfos");
			trapUnitInfos_ = getSimpleRecordElements<TrapUnitInfo>(json, "TrapUnitInfos");
			treasureBoxInfos_ = getSimpleRecordElements<TreasureBoxInfo>(json, "TreasureBoxInfos");
			tribeInfos_ = getSimpleRecordElements<TribeInfo>(json, "TribeInfos");
			tutorialStepInfos_ = getSimpleRecordElements<TutorialStepInfo>(json, "TutorialStepInfos");
			worldInfos_ = getSimpleRecordElements<WorldInfo>(json, "WorldInfos");
			// Last section read. The constructor does nothing else, so once it returns, every
			// table is in place and lookups can start.
			worldTextInfos_ = getSimpleRecordElements<WorldTextInfo>(json, "WorldTextInfos");
		}

		/// <summary>
		/// Returns the stored dictionary itself, not a copy, so adding or removing entries through
		/// it changes what getAccessorySkillInfo and every other reader of this table see.
		/// </summary>
		public Dictionary<long, AccessorySkillInfo> accessorySkillInfos{
			get{ return accessorySkillInfos_; }
		}
		/// <summary>
		/// Checks ContainsKey before indexing because the Dictionary indexer throws
		/// KeyNotFoundException on an absent key. Here, getAccessorySkillInfo(7) on a table without
		/// key 7 returns null instead.
		/// </summary>
		public AccessorySkillInfo getAccessorySkillInfo(long index){
			return accessorySkillInfos_.ContainsKey(index) ? accessorySkillInfos_[index] : null;
		}

		public Dictionary<long, AffinityInfo> affinityInfos{
			get{ return affinityInfos_; }
		}
		public AffinityInfo getAffinityInfo(long index){
			return affinityInfos_.ContainsKey(index) ? affinityInfos_[index] : null;
		}

		public Dictionary<long, AlbumInfo> albumInfos{
			get{ return albumInfos_; }
		}
		public AlbumInfo getAlbumInfo(long index){
			return albumInfos_.ContainsKey(index) ? albumInfos_[index] : null;
		}

		public Dictionary<long, CampaignCodeInfo> campaignCodeInfos{
			get{ return campaignCodeInfos_; }
		}
		public CampaignCodeInfo getCampaignCodeInfo(long index){
			return campaignCodeInfos_.ContainsKey(index) ? campaignCodeInfos_[index] : null;
		}

		public Dictionary<long, CampaignInfo> campaignInfos{
			get{ return campaignInfos_; }
		}
		public CampaignInfo getCampaignInfo(long index){
			return campaignInfos_.ContainsKey(index) ? campaignInfos_[index] : null;
		}

		public Dictionary<long, CharaInfo> charaInfos{
			get{ return charaInfos_; }
		}
		/// <summary>
		/// A PartyData slot such as charaInfoId0 is a long, like this parameter. Passing a value
		/// with no entry, for example 0 when the table has no key 0, returns null, so each slot's
		/// result needs its own null check.
		/// </summary>
		public CharaInfo getCharaInfo(long index){
			return charaInfos_.ContainsKey(index) ? charaInfos_[index] : null;
		}

		public Dictionary<long, CharaMsgInfo> charaMsgInfos{
			get{ return charaMsgInfos_; }
		}
		public CharaMsgInfo getCharaMsgInfo(long index){
			return charaMsgInfos_.ContainsKey(index) ? charaMsgInfos_[index] : null;
		}

		public Dictionary<long, ConsumablesInfo> consumablesInfos{
			get{ return consumablesInfos_; }
		}
		public ConsumablesInfo getConsumablesInfo(long index){
			return consumablesInfos_.ContainsKey(index) ? consumablesInfos_[index] : null;
		}

		public Dictionary<long, DungeonClearInfo> dungeonClearInfos{
			get{ return dungeonClearInfos_; }
		}
		public DungeonClearInfo getDungeonClearInfo(long index){
			return dungeonClearInfos_.ContainsKey(index) ? dungeonClearInfos_[index] : null;
		}

		public Dictionary<long, DungeonInfo> dungeonInfos{
			get{ return dungeonInfos_; }
		}
		/// <summary>
		/// Every get method here follows the same pattern, so a null result means either the key is
		/// absent from this one table or the entry stored under it is null, since Dictionary allows
		/// null values.
		/// </summary>
		public DungeonInfo getDungeonInfo(long index){
			return dungeonInfos_.ContainsKey(index) ? dungeonInfos_[index] : null;
		}

		public Dictionary<long, ElementAffinityInfo> elementAffinityInfos{
			get{ return elementAffinityInfos_; }
		}
		public ElementAffinityInfo getElementAffinityInfo(long index){
			return elementAffinityInfos_.ContainsKey(index) ? elementAffinityInfos_[index] : null;
		}

		public Dictionary<long, ElementInfo> elementInfos{
			get{ return elementInfos_; }
		}
		public ElementInfo getElementInfo(long index){
			return elementInfos_.ContainsKey(index) ? elementInfos_[index] : null;
		}

		public Dictionary<long, ElementLevelMagnificationInfo> elementLevelMagnificationInfos{
			get{ return elementLevelMagnificationInfos_; }
		}
		public ElementLevelMagnificationInfo getElementLevelMagnificationInfo(long index){
			return elementLevelMagnificationInfos_.ContainsKey(index) ? elementLevelMagnificationInfos_[index] : null;
		}

		public Dictionary<long, EnemyGroupInfo> enemyGroupInfos{
			get{ return enemyGroupInfos_; }
		}
		public EnemyGroupInfo getEnemyGroupInfo(long index){
			return enemyGroupInfos_.ContainsKey(index) ? enemyGroupInfos_[index] : null;
		}

		public Dictionary<long, EnemyInfo> enemyInfos{
			get{ return enemyInfos_; }
		}
		public EnemyInfo getEnemyInfo(long index){
			return enemyInfos_.ContainsKey(index) ? enemyInfos_[index] : null;
		}

		public Dictionary<long, EquipCategoryInfo> equipCategoryInfos{
			get{ return equipCategoryInfos_; }
		}
		public EquipCategoryInfo getEquipCategoryInfo(long index){
			return equipCategoryInfos_.ContainsKey(index) ? equipCategoryInfos_[index] : null;
		}

		public Dictionary<long, EquipFamilyInfo> equipFamilyInfos{
			get{ return equipFamilyInfos_; }
		}
		public EquipFamilyInfo getEquipFamilyInfo(long index){
			return equipFamilyInfos_.ContainsKey(index) ? equipFamilyInfos_[index] : null;
		}

		public Dictionary<long, EquipInfo> equipInfos{
			get{ return equipInfos_; }
		}
		public EquipInfo getEquipInfo(long index){
			return equipInfos_.ContainsKey(index) ? equipInfos_[index] : null;
		}

		public Dictionary<long, EquipRarityInfo> equipRarityInfos{
			get{ return equipRarityInfos_; }
		}
		public EquipRarityInfo getEquipRarityInfo(long index){
			return equipRarityInfos_.ContainsKey(index) ? equipRarityInfos_[index] : null;
		}

		public Dictionary<long, ErrorCodeInfo> errorCodeInfos{
			get{ return errorCodeInfos_; }
		}
		public ErrorCodeInfo getErrorCodeInfo(long index){
			return errorCodeInfos_.ContainsKey(index) ? errorCodeInfos_[index] : null;
		}

		public Dictionary<long, ExpInfo> expInfos{
			get{ return expInfos_; }
		}
		public ExpInfo getExpInfo(long index){
			return expInfos_.ContainsKey(index) ? expInfos_[index] : null;
		}

		public Dictionary<long, FureaiLevelInfo> fureaiLevelInfos{
			get{ return fureaiLevelInfos_; }
		}
		public FureaiLevelInfo getFureaiLevelInfo(long index){
			return fureaiLevelInfos_.ContainsKey(index) ? fureaiLevelInfos_[index] : null;
		}

		public Dictionary<long, FureaiTextInfo> fureaiTextInfos{
			get{ return fureaiTextInfos_; }
		}
		public FureaiTextInfo getFureaiTextInfo(long index){
			return fureaiTextInfos_.ContainsKey(index) ? fureaiTextInfos_[index] : null;
		}

		public Dictionary<long, GachaElementInfo> gachaElementInfos{
			get{ return gachaElementInfos_; }
		}
		public GachaElementInfo getGachaElementInfo(long index){
			return gachaElementInfos_.ContainsKey(index) ? gachaElementInfos_[index] : null;
		}

		public Dictionary<long, GachaInfo> gachaInfos{
			get{ return gachaInfos_; }
		}
		public GachaInfo getGachaInfo(long index){
			return gachaInfos_.ContainsKey(index) ? gachaInfos_[index] : null;
		}

		/// <summary>
		/// Because the property hands out the live instance, iterating it with foreach while other
		/// code adds or removes entries through the same reference throws
		/// InvalidOperationException.
		/// </summary>
		public Dictionary<long, ItemInfo> itemInfos{
			get{ return itemInfos_; }
		}
		/// <summary>
		/// PartyData item slots and LatestDungeonData.useItemInfoId are long values, matching this
		/// parameter. A key with no entry, for example -1 when the table lacks it, yields null
		/// rather than an exception.
		/// </summary>
		public ItemInfo getItemInfo(long index){
			return itemInfos_.ContainsKey(index) ? itemInfos_[index] : null;
		}

		public Dictionary<long, JobInfo> jobInfos{
			get{ return jobInfos_; }
		}
		/// <summary>
		/// The returned JobInfo reads its columns from its own hashtable on each property access.
		/// This method only finds the record and does no parsing of its own.
		/// </summary>
		public JobInfo getJobInfo(long index){
			return jobInfos_.ContainsKey(index) ? jobInfos_[index] : null;
		}

		public Dictionary<long, JobUnlockInfo> jobUnlockInfos{
			get{ return jobUnlockInfos_; }
		}
		/// <summary>
		/// JobUnlockInfo exposes grade as an int, while JobInfo exposes grade as a string, so
		/// comparing the two by grade needs a conversion on one side. This lookup goes by the long
		/// key only.
		/// </summary>
		public JobUnlockInfo getJobUnlockInfo(long index){
			return jobUnlockInfos_.ContainsKey(index) ? jobUnlockInfos_[index] : null;
		}

		public Dictionary<long, LoginBonusInfo> loginBonusInfos{
			get{ return loginBonusInfos_; }
		}
		/// <summary>
		/// A LoginRewardInfo stores loginBonusInfoId as a long, the type this method takes. The
		/// returned LoginBonusInfo parses startSeason and endSeason with the pattern yyyy-MM-dd
		/// HH:mm:ss on each read.
		/// </summary>
		public LoginBonusInfo getLoginBonusInfo(long index){
			return loginBonusInfos_.ContainsKey(index) ? loginBonusInfos_[index] : null;
		}

		public Dictionary<long, LoginRewardInfo> loginRewardInfos{
			get{ return loginRewardInfos_; }
		}
		/// <summary>
		/// Finds one reward row by key. Collecting all rewards for one bonus means walking
		/// loginRewardInfos and comparing each row's loginBonusInfoId, because this class keeps no
		/// index by that column.
		/// </summary>
		public LoginRewardInfo getLoginRewardInfo(long index){
			return loginRewardInfos_.ContainsKey(index) ? loginRewardInfos_[index] : null;
		}

		public Dictionary<long, MissionInfo> missionInfos{
			get{ return missionInfos_; }
		}
		/// <summary>
		/// MissionData holds missionInfoId as a long, so it can be passed here directly. A null
		/// return means no usable mission row under that key, and the caller must handle that
		/// before reading conditionType or conditionValue.
		/// </summary>
		public MissionInfo getMissionInfo(long index){
			return missionInfos_.ContainsKey(index) ? missionInfos_[index] : null;
		}

		public Dictionary<long, ReviewInfo> reviewInfos{
			get{ return reviewInfos_; }
		}
		public ReviewInfo getReviewInfo(long index){
			return reviewInfos_.ContainsKey(index) ? reviewInfos_[index] : null;
		}

		public Dictionary<long, RewardInfo> rewardInfos{
			get{ return rewardInfos_; }
		}
		public RewardInfo getRewardInfo(long index){
			return rewardInfos_.ContainsKey(index) ? rewardInfos_[index] : null;
		}

		public Dictionary<long, SetItemInfo> setItemInfos{
			get{ return setItemInfos_; }
		}
		public SetItemInfo getSetItemInfo(long index){
			return setItemInfos_.ContainsKey(index) ? setItemInfos_[index] : null;
		}

		public Dictionary<long, ShopInfo> shopInfos{
			get{ return shopInfos_; }
		}
		public ShopInfo getShopInfo(long index){
			return shopInfos_.ContainsKey(index) ? shopInfos_[index] : null;
		}

		public Dictionary<long, SkillInfo> skillInfos{
			get{ return skillInfos_; }
		}
		public SkillInfo getSkillInfo(long index){
			return skillInfos_.ContainsKey(index) ? skillInfos_[index] : null;
		}

		public Dictionary<long, StoryTextInfo> storyTextInfos{
			get{ return storyTextInfos_; }
		}
		public StoryTextInfo getStoryTextInfo(long index){
			return storyTextInfos_.ContainsKey(index) ? storyTextInfos_[index] : null;
		}

		public Dictionary<long, TrapInfo> trapInfos{
			get{ return trapInfos_; }
		}
		public TrapInfo getTrapInfo(long index){
			return trapInfos_.ContainsKey(index) ? trapInfos_[index] : null;
		}

		public Dictionary<long, TrapUnitInfo> trapUnitInfos{
			get{ return trapUnitInfos_; }
		}
		public TrapUnitInfo getTrapUnitInfo(long index){
			return trapUnitInfos_.ContainsKey(index) ? trapUnitInfos_[index] : null;
		}

		public Dictionary<long, TreasureBoxInfo> treasureBoxInfos{
			get{ return treasureBoxInfos_; }
		}
		public TreasureBoxInfo getTreasureBoxInfo(long index){
			return treasureBoxInfos_.ContainsKey(index) ? treasureBoxInfos_[index] : null;
		}

		public Dictionary<long, TribeInfo> tribeInfos{
			get{ return tribeInfos_; }
		}
		public TribeInfo getTribeInfo(long index){
			return tribeInfos_.ContainsKey(index) ? tribeInfos_[index] : null;
		}

		public Dictionary<long, TutorialStepInfo> tutorialStepInfos{
			get{ return tutorialStepInfos_; }
		}
		public TutorialStepInfo getTutorialStepInfo(long index){
			return tutorialStepInfos_.ContainsKey(index) ? tutorialStepInfos_[index] : null;
		}

		public Dictionary<long, WorldInfo> worldInfos{
			get{ return worldInfos_; }
		}
		public WorldInfo getWorldInfo(long index){
			return worldInfos_.ContainsKey(index) ? worldInfos_[index] : null;
		}

		public Dictionary<long, WorldTextInfo> worldTextInfos{
			get{ return worldTextInfos_; }
		}
		/// <summary>
		/// Last of the 44 property and lookup pairs. A table added to the constructor needs its own
		/// property and get method written the same way, since nothing in this class generates
		/// them.
		/// </summary>
		public WorldTextInfo getWorldTextInfo(long index){
			return worldTextInfos_.ContainsKey(index) ? worldTextInfos_[index] : null;
		}
	}
}
