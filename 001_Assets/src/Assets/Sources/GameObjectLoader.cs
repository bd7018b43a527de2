/*
 * Startup component that instantiates the prefabs assigned in the inspector as its children and
 * marks itself DontDestroyOnLoad, so they persist across scenes. When a scene that contains
 * another loader is loaded again, CheckInstance finds the earlier loader already flagged as loaded
 * and the newcomer destroys itself, so the prefabs are created only once.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// 起動時に必要なプレハブを読み込み、DontDestroyする
/// 
/// Manager系はとりあえずここで読み込みます
/// </summary>
public class GameObjectLoader : MonoBehaviour
{
	/// <summary>
	/// Awake時に読み込むResourceフォルダ内のオブジェクトのパス名リスト
	/// </summary>
	/// <remarks>
	/// Managerクラスなどを中心に読み込むことを想定して作っている
	/// リソースのインデックスはインスペクタから設定　この機能はもしかすると間違ってDontDestroyされる場合があることを考慮してTagに設定しない。
	/// </remarks>
	public GameObject[] LoadGameObjectListOnAwake;

	private bool _loaded;

	void Awake()
	{
		// The check runs before _loaded is set, so this instance's own flag is still false and
		// does not count against it.
		if (!CheckInstance()) {
			Destroy(gameObject);
			return;
		}
		_loaded = true;

		LoadGameObject(LoadGameObjectListOnAwake);
	}

	void Start()
	{
	}

	/// <summary>
	/// インスタンスの存在チェック
	/// </summary>
	/// <returns>重複していないならtrue</returns>
	private bool CheckInstance()
	{
		var goArray = FindObjectsOfType<GameObjectLoader>();

		//重複はNG
		return goArray.All(go => !go._loaded);
	}

	/// <summary>
	/// プレハブを実体化し、破棄しないように設定する
	/// </summary>
	/// <param name="loadGameObjects">読み込むオブジェクトの配列</param>
	/// <returns>なし</returns>
	private void LoadGameObject(GameObject[] loadGameObjects)
	{
		DontDestroyOnLoad(this);

		foreach (GameObject prefab in loadGameObjects) {
			// Empty slots in the inspector array are skipped.
			if (prefab) {
				var obj = Instantiate(prefab) as GameObject;
				if (obj != null) {
					obj.name = prefab.name;// (Clone)と余計な名前が付くので省く
					obj.transform.parent = this.transform;
				}
			}
		}
	}
}
