/*
 * Singleton that collects login and surprise reward record IDs in the order they are added.
 * DownloadControl fills it from the login response, and the bonus screen reads the lists back.
 */
using System.Collections.Generic;

public class BonusData : MonoSingleton<BonusData> {
	private bool isInitialized;
	private List<int> loginRewardRecordIDs = new List<int>();
	private List<int> surpriseRewardRecordIDs = new List<int>();
	#region Properties
	public List<int> LoginRewardRecordIDs {
		get {
			return loginRewardRecordIDs;
		}
	}

	public List<int> SurpriseRewardRecordIDs {
		get {
			return surpriseRewardRecordIDs;
		}
	}
	#endregion Properties

	public override void OnInitialize() {
		isInitialized = true;
	}

	/// <summary>
	/// Appends without checking for duplicates.
	/// </summary>
	public void SetLoginRewardRecordID(int recordId) {
		loginRewardRecordIDs.Add (recordId);
	}

	public void SetSurpriseRewardRecordID(int recordId) {
		surpriseRewardRecordIDs.Add (recordId);
	}


}
