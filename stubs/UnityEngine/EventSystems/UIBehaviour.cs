// Stand-in for the Unity engine: UIBehaviour, the MonoBehaviour base of every UI component, with its protected lifecycle.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected UIBehaviour() { }

		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }

		public virtual bool IsActive() { return isActiveAndEnabled; }
	}
}
