// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object (name, instance id,
// Instantiate, Destroy at the end of the frame, DontDestroyOnLoad, FindObjectOfType, and Unity's "== null"
// for destroyed objects).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextInstanceId;

		internal int m_InstanceID;
		internal bool m_Destroyed;
		string m_Name = string.Empty;

		public Object()
		{
			m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextInstanceId);
		}

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string value) { m_Name = value ?? string.Empty; }

		public HideFlags hideFlags { get; set; }

		public override int GetHashCode() { return m_InstanceID; }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null && !(other is Object)) return false;
			return CompareBaseObjects(this, o);
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Unity: a destroyed object compares equal to null.
		static bool CompareBaseObjects(Object lhs, Object rhs)
		{
			bool lhsNull = (object)lhs == null;
			bool rhsNull = (object)rhs == null;
			if (lhsNull && rhsNull) return true;
			if (rhsNull) return !lhs.IsAlive;
			if (lhsNull) return !rhs.IsAlive;
			return ReferenceEquals(lhs, rhs);
		}

		internal virtual bool IsAlive { get { return !m_Destroyed; } }

		public static implicit operator bool(Object exists) { return !CompareBaseObjects(exists, null); }
		public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
		public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }

		// ---- Instantiate ----
		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, null, false, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, null, false, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Instantiate(original, null, false, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Instantiate(original, null, false, position, rotation);
		}

		internal Object MemberwiseCloneObject()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextInstanceId);
			copy.m_Destroyed = false;
			return copy;
		}

		// ---- Destroy ----
		// Destroy happens at the end of the current frame (after LateUpdate and end-of-frame coroutines),
		// or once t seconds of game time have passed.
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if ((object)obj == null || obj.m_Destroyed) return;
			EngineLoop.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			DestroyImmediate(obj, false);
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if ((object)obj == null || obj.m_Destroyed) return;
			EngineLoop.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component) go = ((Component)target).gameObject;
			if ((object)go == null) return;
			go.transform.root.gameObject.m_DontDestroyOnLoad = true;
		}

		// ---- Find ----
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineLoop.FindObjects(type, true)) return o;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in EngineLoop.FindObjects(typeof(T), false)) list.Add((T)o);
			return list.ToArray();
		}
	}
}
