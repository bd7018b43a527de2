/*
 * Holds the widgets and data of one friend list entry, plus an event that ExecuteFunction fires
 * when the friend popup's OK button is tapped.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class FriendNode : MonoBehaviour
{
	public delegate void Func ();

	/// <summary>
	/// Starting with an empty delegate keeps ExecuteFunction from throwing when nothing has
	/// subscribed. Subscribers run in the order they were added.
	/// </summary>
	public event Func SetFunction = delegate() {};

	public List<int> charaId = new List<int> ();
	public List<int> jobId = new List<int> ();
	public List<int> attackValues = new List<int> ();
	public List<int> defenseValues = new List<int> ();
	public List<int> speedValues = new List<int> ();
	public List<int> searchValues = new List<int> ();

	public Button buttonInSearchNode;
	public Button[] buttonInApplyNode;
	public Button buttonInOfferNode;
	public Button buttonInFriendNode;

	public Image gradeIcon;
	public Text gradeName;
	public Text userName;
	public Text lastLoginTime;
	public Text charaLevel;
	public Text jobLevel;
	public RawImage jobIcon;
	public Text targetMember;
	public GameObject targetJobIconParent;
	public string skillName;
	public Text stillDesc;
	public Image leaderImage;
	public ScrollUiButton nodeButton;
	public int playerDataId;
	public object mst_still_id;
	public string leaderName;
	public object comment;
	public int leaderJobInfoId;
	public int rank;

	//指定ノードにある関数を呼び出す関数
	public void ExecuteFunction ()
	{
		SetFunction ();
	}
}
