using UnityEngine;

/// <summary>
/// ゲーム中ずっと残るデータ管理（GameDataManager・QuestManager など）のシングルトン。
/// Instance を初めて参照したときにシーン内を探し、無ければ作る。重複したものは Awake で消える。
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : SingletonMono<T>
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
				if (instance == null)
				{
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return instance;
		}
	}

	protected virtual void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = (T)this;
		DontDestroyOnLoad(gameObject);
	}
}
