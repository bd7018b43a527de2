// Stand-in for the Unity engine: Object.Instantiate. A GameObject is cloned with its components and children;
// as Unity does, the scripts' serialized fields are copied (the engine's own components copy all their fields),
// references into the cloned hierarchy are remapped to the clones, arrays/List<>/[Serializable] classes are
// copied as new containers, UnityEvents start empty (runtime listeners are not copied), and non-serialized
// script fields keep the values the new instance's constructor gave them. Other objects are copied shallowly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly object Skip = new object();

		internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null || original.m_Destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");

			GameObject srcGo = original as GameObject;
			if ((object)srcGo == null && original is Component) srcGo = ((Component)original).m_GameObject;
			if ((object)srcGo == null)
			{
				Object copy = original.MemberwiseCloneObject();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone;
			EngineLoop.s_Suspend++;
			try
			{
				clone = CloneTree(srcGo, map, pairs);
				foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
				clone.name = srcGo.name + "(Clone)";
				Transform ct = clone.m_Transform;
				if ((object)parent != null) ct.SetParent(parent, position.HasValue ? false : worldPositionStays);
				if (position.HasValue) ct.position = position.Value;
				if (rotation.HasValue) ct.rotation = rotation.Value;
			}
			finally
			{
				EngineLoop.s_Suspend--;
			}
			EngineLoop.Activate(clone);
			if (original is Component) return map[original];
			return clone;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			Transform st = src.m_Transform;
			GameObject dst = new GameObject(src.name, false, st is RectTransform);
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.hideFlags = src.hideFlags;
			dst.m_IsPlaceholder = src.m_IsPlaceholder;
			map[src] = dst;

			Transform dt = dst.m_Transform;
			map[st] = dt;
			dt.m_LocalPosition = st.m_LocalPosition;
			dt.m_LocalRotation = st.m_LocalRotation;
			dt.m_LocalScale = st.m_LocalScale;
			RectTransform srt = st as RectTransform;
			if ((object)srt != null)
			{
				RectTransform drt = (RectTransform)dt;
				drt.m_AnchorMin = srt.m_AnchorMin;
				drt.m_AnchorMax = srt.m_AnchorMax;
				drt.m_Pivot = srt.m_Pivot;
				drt.m_SizeDelta = srt.m_SizeDelta;
			}

			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component nc;
				try
				{
					nc = (Component)Activator.CreateInstance(c.GetType(), true);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException ?? e);
					continue;
				}
				nc.m_GameObject = dst;
				dst.m_Components.Add(nc);
				Behaviour sb = c as Behaviour;
				if ((object)sb != null) ((Behaviour)nc).m_Enabled = sb.m_Enabled;
				MonoBehaviour mb = nc as MonoBehaviour;
				if ((object)mb != null) EngineLoop.RegisterBehaviour(mb);
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}

			foreach (Transform child in st.m_Children)
			{
				if (child.m_Destroyed) continue;
				GameObject cc = CloneTree(child.m_GameObject, map, pairs);
				cc.m_Transform.m_Parent = dt;
				dt.m_Children.Add(cc.m_Transform);
			}
			return dst;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral || f.IsStatic) continue;
					if (!engine && !Placeholders.IsSerialized(f)) continue;
					object v = CloneValue(f.GetValue(src), map, engine, 0);
					if (ReferenceEquals(v, Skip)) continue;
					try { f.SetValue(dst, v); }
					catch (Exception) { }
				}
			}
		}

		static bool IsUnityEvent(Type t)
		{
			for (; t != null; t = t.BaseType)
				if (t.FullName != null && t.FullName.StartsWith("UnityEngine.Events.")) return true;
			return false;
		}

		static object CloneValue(object v, Dictionary<Object, Object> map, bool engine, int depth)
		{
			if (v == null) return null;
			Object o = v as Object;
			if ((object)o != null)
			{
				Object m;
				return map.TryGetValue(o, out m) ? m : o;
			}
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (depth > 8) return engine ? v : Skip;
			Array arr = v as Array;
			if (arr != null)
			{
				if (arr.Rank != 1) return engine ? v : Skip;
				Array na = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++)
				{
					object e = CloneValue(arr.GetValue(i), map, engine, depth + 1);
					na.SetValue(ReferenceEquals(e, Skip) ? null : e, i);
				}
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v;
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object item in src)
				{
					object e = CloneValue(item, map, engine, depth + 1);
					nl.Add(ReferenceEquals(e, Skip) ? null : e);
				}
				return nl;
			}
			if (IsUnityEvent(t))
			{
				try { return Activator.CreateInstance(t, true); }
				catch (Exception) { return v; }
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace != "System"
				&& !(v is IDictionary))
			{
				ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (ctor != null)
				{
					object n;
					try { n = ctor.Invoke(null); }
					catch (Exception) { return engine ? v : Skip; }
					CopySerializableClass(v, n, map, depth + 1);
					return n;
				}
			}
			return engine ? v : Skip;
		}

		static void CopySerializableClass(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral || f.IsStatic) continue;
					if (!engine && !Placeholders.IsSerialized(f)) continue;
					object v = CloneValue(f.GetValue(src), map, engine, depth);
					if (ReferenceEquals(v, Skip)) continue;
					try { f.SetValue(dst, v); }
					catch (Exception) { }
				}
			}
		}
	}
}
