using UnityEngine;

/// <summary>
/// シーン内にひとつだけ置かれる MonoBehaviour（FadeCamera）。Instance はシーン内を探し、無ければ null。
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
			}
			return instance;
		}
	}
}
