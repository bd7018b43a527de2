// Stand-in for the Unity engine: GameObject (components, active state, tag, layer, Find, SendMessage).
// A "placeholder" GameObject stands for scene or prefab content that is not in the repository: on it,
// GetComponent adds a missing concrete component (its serialized fields filled, see Placeholders.cs),
// and transform.Find / GetChild make missing children.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_DontDestroyOnLoad;
		internal bool m_IsPlaceholder;   // stands for scene/prefab content (see Placeholders.cs)
		internal bool m_IsAsset;         // a prefab or bundle asset: not in the scene, gets no lifecycle calls
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			Init(name, false, false);
		}

		public GameObject(string name, params Type[] components)
		{
			Init(name, false, false);
			if (components != null)
				foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool asset, bool rectTransform)
		{
			Init(name, asset, rectTransform);
		}

		void Init(string name, bool asset, bool rectTransform)
		{
			this.name = name;
			m_IsAsset = asset;
			Transform t = rectTransform ? new RectTransform() : new Transform();
			t.m_GameObject = this;
			m_Transform = t;
			m_Components.Add(t);
			if (!asset) EngineLoop.RegisterGameObject(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		public int layer { get; set; }

		public string tag
		{
			get { return m_Tag; }
			set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		public bool CompareTag(string tag) { return m_Tag == tag; }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!m_ActiveSelf) return false;
				Transform p = m_Transform.m_Parent;
				return (object)p == null || p.m_GameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_Destroyed || m_ActiveSelf == value) return;
			bool wasActive = activeInHierarchy;
			m_ActiveSelf = value;
			bool isActive = activeInHierarchy;
			if (wasActive && !isActive) EngineLoop.Deactivate(this);
			else if (!wasActive && isActive) EngineLoop.Activate(this);
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		// As in Unity: a component added by a script gets no placeholder filling (its fields stay as constructed).
		public Component AddComponent(Type componentType)
		{
			return AddComponentInternal(componentType, false, 0);
		}

		// Unity 4's AddComponent(string) (the scripts still call it): the component class of that name.
		public Component AddComponent(string className)
		{
			Type type = FindComponentType(className);
			if (type == null)
			{
				Debug.LogError("AddComponent asking for invalid class name '" + className + "'", this);
				return null;
			}
			return AddComponent(type);
		}

		internal static Type FindComponentType(string className)
		{
			if (string.IsNullOrEmpty(className)) return null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && (t.Name == className || t.FullName == className) && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}

		// Unity 4's shortcut (the scripts still use it): the Renderer on this object.
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		internal Component AddComponentInternal(Type type, bool fill, int fillLevel)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
			{
				Debug.LogError("AddComponent asking for invalid type " + (type == null ? "null" : type.FullName));
				return null;
			}
			if (m_Destroyed) return null;
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(m_Transform is RectTransform)) m_Transform.ReplaceWithRectTransform();
				return m_Transform;
			}

			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type needed in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (needed != null && FindComponent(needed) == null && !needed.IsAbstract && !needed.IsInterface)
						AddComponentInternal(needed, fill, fillLevel);
				}
			}

			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			c.m_GameObject = this;
			m_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null && !m_IsAsset) EngineLoop.RegisterBehaviour(mb);

			if (fill)
			{
				EngineLoop.s_Suspend++;
				try { Placeholders.Fill(c, fillLevel); }
				finally { EngineLoop.s_Suspend--; }
			}
			if (EngineLoop.s_Suspend == 0 && !m_IsAsset && activeInHierarchy) EngineLoop.Activate(this);
			return c;
		}

		internal Component FindComponent(Type type)
		{
			for (int i = 0; i < m_Components.Count; i++)
			{
				Component c = m_Components[i];
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		// On a placeholder, a missing concrete component is added (it stands for prefab content), unless the object
		// already holds another kind of the same group (EngineHost.ExclusiveComponents: prefabs told apart by it).
		internal Component FindOrAddOnPlaceholder(Type type)
		{
			Component c = FindComponent(type);
			if ((object)c == null && m_IsPlaceholder && Placeholders.CanAdd(type) && !HoldsOtherOfGroup(type))
				c = AddComponentInternal(type, true, 0);
			return c;
		}

		bool HoldsOtherOfGroup(Type type)
		{
			foreach (string[] group in EngineHost.ExclusiveComponents)
				if (Array.IndexOf(group, type.Name) >= 0)
					foreach (Component other in m_Components)
						if (!other.m_Destroyed && other.GetType() != type && Array.IndexOf(group, other.GetType().Name) >= 0) return true;
			return false;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return FindOrAddOnPlaceholder(type);
		}

		public Component GetComponent(string type)
		{
			for (int i = 0; i < m_Components.Count; i++)
			{
				Component c = m_Components[i];
				if (!c.m_Destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
			}
			return null;
		}

		// Not a Unity member: the scripts call GetSafeComponent<T>() (an extension that is not in the repository);
		// it gets the component and logs an error when it is missing.
		public T GetSafeComponent<T>()
		{
			T c = GetComponent<T>();
			if (c == null || (c is Object && !(Object)(object)c)) Debug.LogError("Expected to find component of type " + typeof(T) + " but found none", this);
			return c;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			GetComponents(list);
			return list.ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c is T) results.Add((T)(object)c);
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			foreach (GameObject go in EngineLoop.Hierarchy(this))
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				Component c = go.FindComponent(type);
				if ((object)c != null) return c;
			}
			// A placeholder stands for prefab content: the component is added on the object itself.
			if (m_IsPlaceholder && (includeInactive || activeInHierarchy)) return FindOrAddOnPlaceholder(type);
			return null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			foreach (Component c in GetComponentsInChildren(typeof(T), includeInactive)) list.Add((T)(object)c);
			return list.ToArray();
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			foreach (GameObject go in EngineLoop.Hierarchy(this))
			{
				if (!includeInactive && !go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			return list.ToArray();
		}

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
			{
				if (!t.m_GameObject.activeInHierarchy) continue;
				Component c = t.m_GameObject.FindComponent(type);
				if ((object)c != null) return c;
			}
			return null;
		}

		// ---- messages ----
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			// as Unity: inactive objects get no messages
			if (!(activeInHierarchy && EngineLoop.SendMessageTo(this, methodName, value)) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!", this);
		}

		// ---- static finders (active scene objects only, as Unity) ----
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (name.IndexOf('/') >= 0)
			{
				bool absolute = name.StartsWith("/");
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string first = slash < 0 ? path : path.Substring(0, slash);
				string rest = slash < 0 ? null : path.Substring(slash + 1);
				foreach (GameObject go in EngineLoop.AllGameObjects())
				{
					if (go.name != first || !go.activeInHierarchy) continue;
					if (absolute && (object)go.m_Transform.m_Parent != null) continue;
					Transform t = rest == null ? go.m_Transform : go.m_Transform.FindExisting(rest);
					if ((object)t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
				}
				return null;
			}
			foreach (GameObject go in EngineLoop.AllGameObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in EngineLoop.AllGameObjects())
				if (go.m_Tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}
}
