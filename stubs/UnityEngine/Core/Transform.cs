// Stand-in for the Unity engine: Transform (parent/child hierarchy, local and world position, rotation, scale).
// On a placeholder GameObject, Find/FindChild and GetChild make a missing child (it stands for prefab content).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		internal Transform() { }

		// ---- hierarchy ----
		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p != null && p.m_Destroyed) p = null;
			if (ReferenceEquals(p, m_Parent)) return;
			for (Transform t = p; (object)t != null; t = t.m_Parent)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Cannot set the parent of '" + name + "' to one of its own children.", this);
					return;
				}
			}
			Vector3 wp = position;
			Quaternion wr = rotation;
			Vector3 ws = lossyScale;
			bool wasActive = m_GameObject.activeInHierarchy;

			if ((object)m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = p;
			if ((object)p != null) p.m_Children.Add(this);

			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
				m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}

			bool isActive = m_GameObject.activeInHierarchy;
			if (wasActive && !isActive) EngineLoop.Deactivate(m_GameObject);
			else if (!wasActive && isActive) EngineLoop.Activate(m_GameObject);
		}

		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.m_Parent != null) t = t.m_Parent;
				return t;
			}
		}

		public int childCount { get { return m_Children.Count; } }

		public Transform GetChild(int index)
		{
			if (index >= 0 && index >= m_Children.Count && m_GameObject.m_IsPlaceholder)
			{
				// A placeholder stands for prefab content: make the children it would have had.
				while (m_Children.Count <= index)
					Placeholders.NewChild("Child" + m_Children.Count, this);
			}
			if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
			return m_Children[index];
		}

		public Transform Find(string name)
		{
			Transform t = FindExisting(name);
			if ((object)t == null && m_GameObject.m_IsPlaceholder && !string.IsNullOrEmpty(name))
			{
				// A placeholder stands for prefab content: make the missing path.
				t = this;
				foreach (string part in name.Split('/'))
				{
					if (part.Length == 0) continue;
					Transform next = t.FindDirectChild(part);
					t = (object)next != null ? next : Placeholders.NewChild(part, t);
				}
			}
			return t;
		}

		[Obsolete("FindChild has been deprecated. Use Transform.Find instead.")]
		public Transform FindChild(string name) { return Find(name); }

		internal Transform FindExisting(string path)
		{
			if (path == null) return null;
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				if (part == "..") { t = t.m_Parent; if ((object)t == null) return null; continue; }
				t = t.FindDirectChild(part);
				if ((object)t == null) return null;
			}
			return t;
		}

		Transform FindDirectChild(string name)
		{
			foreach (Transform c in m_Children)
				if (!c.m_Destroyed && c.name == name) return c;
			return null;
		}

		public void SetSiblingIndex(int index)
		{
			if ((object)m_Parent == null) return;
			List<Transform> list = m_Parent.m_Children;
			list.Remove(this);
			if (index < 0) index = 0;
			if (index > list.Count) index = list.Count;
			list.Insert(index, this);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public IEnumerator GetEnumerator()
		{
			// Like Unity's enumerator: walks the live child list by index.
			for (int i = 0; i < m_Children.Count; i++) yield return m_Children[i];
		}

		// ---- local values ----
		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		// ---- world values ----
		public Vector3 position
		{
			get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = (object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = m_LocalRotation * Vector3.Scale(m_LocalScale, p) + m_LocalPosition;
			return (object)m_Parent == null ? local : m_Parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = (object)m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition);
			return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		// ---- moves ----
		public void Translate(Vector3 translation, Space relativeTo)
		{
			if (relativeTo == Space.World) position += translation;
			else position += TransformDirection(translation);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * q;
			else rotation = q * rotation;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }

		// Used by AddComponent<RectTransform>() on an object that has a plain Transform (as Unity does).
		internal void ReplaceWithRectTransform()
		{
			GameObject go = m_GameObject;
			RectTransform rt = new RectTransform();
			rt.m_GameObject = go;
			rt.m_Parent = m_Parent;
			rt.m_Children = m_Children;
			rt.m_LocalPosition = m_LocalPosition;
			rt.m_LocalRotation = m_LocalRotation;
			rt.m_LocalScale = m_LocalScale;
			if ((object)m_Parent != null)
			{
				int i = m_Parent.m_Children.IndexOf(this);
				if (i >= 0) m_Parent.m_Children[i] = rt;
			}
			foreach (Transform c in m_Children) c.m_Parent = rt;
			int ci = go.m_Components.IndexOf(this);
			go.m_Components[ci] = rt;
			go.m_Transform = rt;
			m_Children = new List<Transform>();
			m_Parent = null;
			m_Destroyed = true;
		}
	}
}
