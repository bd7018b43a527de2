// Stand-in for the Unity engine: Component and Behaviour (a component that lives on a GameObject;
// Behaviour adds "enabled").
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return (object)m_GameObject == null ? null : m_GameObject.m_Transform; } }

		internal override string GetName() { return (object)m_GameObject == null ? base.GetName() : m_GameObject.name; }
		internal override void SetName(string value) { if ((object)m_GameObject == null) base.SetName(value); else m_GameObject.name = value; }

		public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }

		// Unity 4's shortcut (the scripts still use it): the Renderer on this object.
		public Renderer renderer { get { return m_GameObject.GetComponent<Renderer>(); } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if ((object)mb != null) EngineLoop.EnabledChanged(mb);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_Enabled && (object)m_GameObject != null && m_GameObject.activeInHierarchy; }
		}
	}
}
