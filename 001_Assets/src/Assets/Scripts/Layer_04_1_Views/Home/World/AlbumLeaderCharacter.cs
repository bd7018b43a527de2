/*
 * On start, shows the leader character of the first party as a stand image; needs user tables
 * loaded and at least one party.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlbumLeaderCharacter : MonoBehaviour {
	// Use this for initialization
	void Start () {
		RawImage image = GetComponent<RawImage>();
		var charaData =
			WebApiUtility.getTrnUserChara_DataId(
				WebApi.GI().trnUserTable.trn_user_party[0].leader_chara_data_id);
		AssetBundleUtility.setCharacterStandImage(
			image, 
			charaData.chara_info_id,
			0,
			true);
	}
}
