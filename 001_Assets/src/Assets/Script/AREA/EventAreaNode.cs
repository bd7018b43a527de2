/*
 * Fills one event-area list entry. It loads the world banner asynchronously and toggles the
 * "NewIcon" child by isNew. It also shows the deadline from the static GetLimitDateText, which
 * other callers can use without an instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EventAreaNode : MonoBehaviour {
	#region
	[SerializeField]
	private Text dateText = null;
	[SerializeField]
	private Text timeText = null;
	[SerializeField]
	private RawImage BannerImage = null;
	#endregion

	public void Initialize(bool isNew,DBRecord.mstWorld mstWorld) {
		AssetBundleManager.instance.loadAssetBundle (
			isOk => {
				// The texture is assigned only when the bundle callback runs, so the banner can
				// appear after the date and time text are already set.
				BannerImage.texture = isOk.Load(mstWorld.banner_id) as Texture;
				return false;
			},
			AssetBundleManager.ResourceType.BANNER_WORLD
		);
		transform.Find("NewIcon").gameObject.SetActive(isNew);

		string date;
		string time;
		GetLimitDateText (mstWorld, out date, out time);
		dateText.text = date;
		timeText.text = time;
	}

	//この値も使用するので、staticにしておく
	public static void GetLimitDateText(DBRecord.mstWorld mstWorld,out string limitDate,out string limitTime) {
		DateTime startTime;
		// A string that fails to parse leaves DateTime.MinValue, so two unparsable times compare
		// equal.
		DateTime.TryParse (mstWorld.start_time, out startTime);

		DateTime endTime;
		DateTime.TryParse (mstWorld.end_time, out endTime);

		bool IsSetEndTime = false;

		// Different start and end values mean an explicit end time. Equal ones with repeat_type 1
		// use 23:59 of the current day.
		if (!startTime.Equals (endTime)) {
			IsSetEndTime = true;
		} else if (mstWorld.repeat_type == 1) {
			endTime = DateTime.Parse("23:59");
			IsSetEndTime = true;
		}

		DateTime seasonEndTime;
		if (!DateTime.TryParse (mstWorld.end_season, out seasonEndTime)) {
			seasonEndTime = DateTime.MaxValue;
		}

		// The shown time is the earlier of end time and season end. With neither set,
		// DateTime.MaxValue prints as "12/31" and "23:59".
		if (IsSetEndTime) {
			if (endTime < seasonEndTime) {
				seasonEndTime = endTime;
			}
		}

		limitDate = seasonEndTime.ToString ("MM/dd");
		limitTime = seasonEndTime.ToString ("HH:mm");
	}

}
