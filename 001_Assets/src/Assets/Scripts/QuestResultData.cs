using System.Collections.Generic;

/// <summary>
/// クエストの結果。Dungeon/endDungeon・multiEndDungeon の ApiResult（小文字の項目）を受け取り、
/// 画面で使うパーティや経過（大文字の項目）をクライアントが足す。オフラインでは QuestMenuManager が作る。
/// </summary>
public class QuestResultData
{
	// サーバーからの結果
	public int ErrorCode;
	public int endType;
	public int clearTime;
	public int clearRank;
	public int exp;
	public int fureaiPoint;
	public int coin;
	public List<DropItem> dropItemList;
	public List<Dictionary<string, int>> killEnemyNumList;
	public List<Dictionary<string, int>> trapNumList;
	public YushabuFriendData[] friendApplyList;

	// クライアントが足す情報
	public int AreaId;
	public int DungeonId;
	public DBRecord.trnUserParty Party;
	public DBRecord.trnUserChara[] Characters;
	public int PartyTotalHp;
	public int FinishedActionCount;
	public List<QuestEventStatus> EventStatuses;
	public List<YushabuFriendData> MeetUsers;
	public QuestReviewStatus ReviewStatus;
	public bool FirstClear;
}
