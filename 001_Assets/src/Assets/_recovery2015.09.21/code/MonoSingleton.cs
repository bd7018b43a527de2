using UnityEngine;

/// <summary>
/// 常駐するマネージャー（SceneManager・AudioManager など）のシングルトン。
/// instance を初めて参照したときにシーン内を探し、無ければ作る。作ったときに OnInitialize を一度呼ぶ。
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T m_instance;

	public static T instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType<T>();
				if (m_instance == null)
				{
					m_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				DontDestroyOnLoad(m_instance.gameObject);
				m_instance.OnInitialize();
			}
			return m_instance;
		}
	}

	public virtual void OnInitialize()
	{
	}
}
