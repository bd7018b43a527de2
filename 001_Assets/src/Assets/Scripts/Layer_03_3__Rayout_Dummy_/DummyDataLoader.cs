/*
 * Makes sure a ConnectionManager object exists, then seeds the WebApi singleton from the inspector
 * text assets at most once per run, and destroys this object in every case.
 */
using UnityEngine;
using DBRecord;
using WebApiResponse;

public class DummyDataLoader : MonoBehaviour {
	[SerializeField]
	TextAsset m_masterData;
	[SerializeField]
	TextAsset m_trnUserData;
		
	static bool Initialized = false;
	
	void Awake() {
		if (GameObject.Find("ConnectionManager") == null) {
			GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/General/ConnectionManager"));
			obj.name = "ConnectionManager";
		}
		
		// A master table that is already loaded counts as initialized, so the dummy assets never
		// overwrite it.
		if (WebApi.GI().masterDataTable != null) {
			Initialized = true;
		}
		
		if (Initialized) {
			Destroy (this.gameObject);
			return;
		}
		
		if (m_masterData) {
			WebApi.GI().loadDummyMasterData(m_masterData.text);
		}
		if (m_trnUserData) {
			WebApi.GI().loadDummyTrnUserData(m_trnUserData.text);
		}
		Initialized = true;
		Destroy (this.gameObject);
	}
}
