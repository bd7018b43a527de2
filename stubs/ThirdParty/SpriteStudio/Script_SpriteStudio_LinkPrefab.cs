// Stand-in for the SpriteStudio 5 player for Unity (a renderer, not rebuilt): the "control" component that, while
// enabled, puts the animation it links under itself. The linked prefab is not in the repo: when no animation root
// is under it, it makes a child holding a Script_SpriteStudio_PartsRoot (named after the control, less "_Control").
using UnityEngine;

public class Script_SpriteStudio_LinkPrefab : MonoBehaviour
{
	void Update()
	{
		if (GetComponentInChildren<Script_SpriteStudio_PartsRoot>() != null)
		{
			return;
		}

		string name = gameObject.name.Replace("(Clone)", string.Empty).Replace("_Control", string.Empty);
		GameObject instance = new GameObject(name);
		instance.transform.SetParent(transform, false);
		Script_SpriteStudio_PartsRoot partsRoot = instance.AddComponent<Script_SpriteStudio_PartsRoot>();
		partsRoot.InstanceGameObjectControl = gameObject;
	}
}
