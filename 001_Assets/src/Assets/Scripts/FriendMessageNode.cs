/*
 * Shows a fixed notice on a list node when a tab or an equipment choice has nothing valid to show;
 * the caller picks the notice through SetMessage.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendMessageNode : MonoBehaviour
{
	/// <summary>
	/// メッセージで表示するもの
	/// </summary>
	public enum TAB_TYPE{
		/// <summary>
		/// FRIEND, APPLY and OFFER are the empty-list notices for the friend tabs; the other values
		/// cover equipment and room screens.
		/// </summary>
		FRIEND,
		APPLY,//申請してきた
		OFFER,//申込みした
		INCORRECT_EQUIPMENT_WEAPON,//選択した防具に対して、武器が後半の防具を選んでいる
		INCORRECT_EQUIPMENT_PROTECTOR,//選択した防具に対して、武器が前半の防具を選んでいる
		INCORRECT_EQUIPMENT_JOB,//選択した防具はジョブ的に装備できない
		NO_ROOM,//ルームなし
	}

	[SerializeField]
	Text message;

	//表示する警告文
	const string MESSAGE_FRIEND = "現在フレンドはいません。";
	const string MESSAGE_APPLY = "現在承認待ちはありません。";
	const string MESSAGE_OFFER = "現在申請中はありません。";
	const string MESSAGE_INCORRECT_WEAPON = "装備可能な武器を選択してください。";
	const string MESSAGE_INCORRECT_PROTECTOR = "装備可能な防具を選択してください。";
	const string MESSAGE_INCORRECT_JOB = "選択した装備は現在のジョブで装備できません。";
	const string MESSAGE_NO_ROOM = "現在ルームはありません。";

	/// <summary>
	/// フレンドのデータ準備ができていなかった場合に警告文を表示する関数。
	/// </summary>
	public void SetMessage (TAB_TYPE type)
	{
		//タブから渡されてきたデータタイプで必要な文言を表示
		string message = string.Empty;
		// Each of the seven TAB_TYPE values has its own case. A value cast from outside the enum's
		// range matches none and sets the text to empty.
		switch (type) {
			case TAB_TYPE.FRIEND :
					message = MESSAGE_FRIEND;
					break;
			case TAB_TYPE.APPLY :
					message = MESSAGE_APPLY;
					break;
			case TAB_TYPE.OFFER :
					message = MESSAGE_OFFER;
					break;
			case TAB_TYPE.INCORRECT_EQUIPMENT_JOB :
					message = MESSAGE_INCORRECT_JOB;
					break;
			case TAB_TYPE.INCORRECT_EQUIPMENT_WEAPON :
					message = MESSAGE_INCORRECT_WEAPON;
					break;
			case TAB_TYPE.INCORRECT_EQUIPMENT_PROTECTOR :
					message = MESSAGE_INCORRECT_PROTECTOR;
					break;
			case TAB_TYPE.NO_ROOM :
					message = MESSAGE_NO_ROOM;
					break;
		}
		//ノードのメッセージテキストコンポーネントに情報を渡す
		this.message.text = message;
	}
}
