// Stand-in for the Unity engine: placeholders for the scene and prefab content that is not in the repository.
//
// Rule: when the stand-in creates a scene root from the scene table, or a component is added to a placeholder
// GameObject (by GetComponent on a placeholder, or by filling), the component's serialized fields (public
// non-static non-readonly fields without [NonSerialized], and [SerializeField] ones, through the type
// hierarchy) that are still null get what Unity's deserializer would give from an empty scene:
//   string "", arrays empty, List<> empty, [Serializable] non-Unity classes/structs new (filled the same way,
//   up to 5 nested levels), GameObject fields a placeholder child named after the field, concrete Component
//   fields a placeholder child (named after the field) carrying that component (interfaces, abstract types,
//   Component/Behaviour/MonoBehaviour themselves stay null), Object fields (a prefab the scene refers to) a blank
//   prefab named after the field. Other Unity objects (Sprite, TextAsset...) stay null, unless
//   EngineHost.SceneAssets names the asset the scene refers to. A field that the host names as an asset
//   (EngineHost.PrefabFields: a prefab, or art) gets a blank asset (not in the scene, no lifecycle) instead. A
//   placeholder child of that name that the scene already holds (EngineHost.SceneObjects) is the field's object.
//   A [Serializable] class that a field initializer already made is filled the same way.
// Depth: the component a fill starts from is level 0; the components made for its fields (level 1) and for
// theirs (level 2) are filled the same way; the components made below (level 3) only get the plain values (strings, lists,
// classes): their GameObject/Component fields stay null. A later GetComponent on a placeholder starts a new fill.
// The engine's own components (UI and the like) are filled by the same rule.
// A field whose type is one of the loading scene's root controllers refers to that root (one object, as in the
// scene), not to a new placeholder; an array of that type holds the scene's other roots of the type; the same holds
// for the scripts of a prefab that the host names (EngineHost.PrefabScripts). Fields in EngineHost.EmptyFields stay
// null (the scene leaves them empty), unless the loading scene's row holds a root of their type (then they refer to it).
// A field that the host names in EngineHost.FieldParents gets its placeholder under that path of placeholders; one in
// EngineHost.SceneValues gets that number.
// Placeholder children are placeholders themselves, with a RectTransform (the content is mostly UI).
// On a placeholder GameObject: GetComponent<T>()/GetComponent(Type) adds a missing concrete T (filled as above),
// GetComponentInChildren adds it on the object itself when no child has it, transform.Find(path)/FindChild makes
// the missing path, GetChild(i) makes the missing children "Child<n>" up to i. A scene root from the scene table,
// a Resources/AssetBundle prefab and its clones are placeholders. Objects made by scripts (new GameObject,
// AddComponent) are not: there Unity's own behaviour holds (GetComponent may return null, Find may miss).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		const int MaxObjectLevel = 2;   // components at levels 0 to 2 get object placeholders for their fields
		const int MaxClassDepth = 5;

		// While a scene loads: its root controllers, which fields of their types refer to.
		internal static List<Component> s_SceneRoots;

		internal static bool CanAdd(Type type)
		{
			return type != null && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
				&& !type.IsGenericTypeDefinition && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
		}

		internal static Transform NewChild(string name, Transform parent)
		{
			GameObject go = new GameObject(name, parent.m_GameObject.m_IsAsset, true);
			go.m_IsPlaceholder = true;
			go.m_Transform.SetParent(parent, false);
			return go.m_Transform;
		}

		// A blank asset GameObject (prefab from Resources or an AssetBundle): not in the scene, no lifecycle.
		internal static GameObject NewPrefab(string name)
		{
			GameObject go = new GameObject(name, true, true);
			go.m_IsPlaceholder = true;
			return go;
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral) return false;
			if (f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type, Type stopAt)
		{
			for (Type t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object)) yield break;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) yield return f;
			}
		}

		internal static void Fill(Component c, int level)
		{
			if (c is Transform) return;
			FillFields(c, c.m_GameObject, level, 0);
		}

		static void FillFields(object target, GameObject owner, int level, int classDepth)
		{
			foreach (FieldInfo f in SerializedFields(target.GetType(), null))
			{
				object value;
				try { value = f.GetValue(target); }
				catch (Exception) { continue; }
				string key = target.GetType().Name + "." + f.Name;
				float number;
				if (EngineHost.SceneValues.TryGetValue(key, out number)) { f.SetValue(target, Convert.ChangeType(number, f.FieldType)); continue; }
				// an array that a field initializer made of nulls is what the scene fills
				if (value != null && !(value is Object[] && EngineHost.ArrayLengths.ContainsKey(key) && Array.TrueForAll((Object[])value, e => (object)e == null))) continue;
				if (EngineHost.EmptyFields.Contains(key) && (s_SceneRoots == null || !s_SceneRoots.Exists(r => r.m_GameObject.m_IsPlaceholder && f.FieldType.IsInstanceOfType(r)))) continue;
				string parents, asset;
				bool prefab = EngineHost.PrefabFields.Contains(key);
				bool numbered = EngineHost.FieldParents.TryGetValue(key, out parents) && parents.Contains("{0}");
				GameObject at = parents != null && parents.Length > 0 && !numbered ? owner.m_Transform.Find(parents).m_GameObject : owner;
				object made = MakeArray(key, f.FieldType, f.Name, at, level, prefab, numbered ? parents : null)
					?? (EngineHost.SceneAssets.TryGetValue(key, out asset) ? Resources.Load(asset, f.FieldType) : null)
					?? (prefab && !f.FieldType.IsArray ? BlankAsset(f.FieldType, f.Name) : Make(f.FieldType, f.Name, at, level, classDepth));
				if (parents == string.Empty)
				{
					// a root object of the scene
					GameObject root = made as GameObject ?? (made is Component ? ((Component)made).gameObject : null);
					if (root != null) { root.m_Transform.SetParent(null, false); root.tag = "RootObject"; }
				}
				if (EngineHost.InactiveFields.Contains(key))
				{
					GameObject go = made as GameObject ?? (made is Component ? ((Component)made).gameObject : null);
					if (go != null) go.SetActive(false);
					// a root of the scene held inactive sits under the root that refers to it, and leaves with it
					if (go != null && go != owner && (object)go.m_Transform.m_Parent == null && s_SceneRoots != null) go.m_Transform.SetParent(owner.m_Transform, false);
				}
				if (made != null)
				{
					try { f.SetValue(target, made); }
					catch (Exception) { }
				}
			}
			// [Serializable] structs, and classes that the script already made (field initializers), hold their strings etc. too
			foreach (FieldInfo f in SerializedFields(target.GetType(), null))
			{
				Type ft = f.FieldType;
				if (ft.IsPrimitive || ft.IsEnum || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft) || classDepth >= MaxClassDepth) continue;
				if (!ft.IsDefined(typeof(SerializableAttribute), false) || ft.Assembly == typeof(Object).Assembly || ft.Namespace == "System") continue;
				object boxed = f.GetValue(target);
				if (boxed == null) continue;
				FillFields(boxed, owner, level, classDepth + 1);
				if (!ft.IsValueType) continue;
				try { f.SetValue(target, boxed); }
				catch (Exception) { }
			}
		}

		// An array (or List<>) of scene objects or art whose length the host gives (EngineHost.ArrayLengths): that many
		// placeholders or blank assets; with numbered parents ("Member{0}/Bar"), the i-th sits under the i-th parent.
		static object MakeArray(string key, Type t, string fieldName, GameObject owner, int level, bool prefab, string numberedParents)
		{
			int length;
			bool list = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
			if (!(t.IsArray || list) || !EngineHost.ArrayLengths.TryGetValue(key, out length)) return null;
			Type e = list ? t.GetGenericArguments()[0] : t.GetElementType();
			if (!typeof(Object).IsAssignableFrom(e)) return null;
			bool sceneObject = !prefab && (e == typeof(GameObject) || typeof(Component).IsAssignableFrom(e));
			if (sceneObject && e != typeof(GameObject) && !CanAdd(e)) return null;
			Array array = Array.CreateInstance(e, length);
			for (int i = 0; i < length; i++)
				array.SetValue(sceneObject ? Make(e, fieldName + i, numberedParents == null ? owner : owner.m_Transform.Find(string.Format(numberedParents, i)).m_GameObject, level, 0) : BlankAsset(e, fieldName + i), i);
			return list ? Activator.CreateInstance(t, array) : array;
		}

		static object Make(Type t, string fieldName, GameObject owner, int level, int classDepth)
		{
			if (t == typeof(string)) return string.Empty;
			if (t.IsArray && s_SceneRoots != null && typeof(Component).IsAssignableFrom(t.GetElementType()))
			{
				List<Component> others = s_SceneRoots.FindAll(r => t.GetElementType().IsInstanceOfType(r) && r.m_GameObject != owner);
				if (others.Count > 0)
				{
					Array array = Array.CreateInstance(t.GetElementType(), others.Count);
					for (int i = 0; i < others.Count; i++) array.SetValue(others[i], i);
					return array;
				}
			}
			if (t.IsArray) return t.GetArrayRank() == 1 ? Array.CreateInstance(t.GetElementType(), 0) : null;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			if (t == typeof(GameObject))
			{
				if (level > MaxObjectLevel) return null;
				return (owner.m_Transform.FindExisting(fieldName) ?? NewChild(fieldName, owner.m_Transform)).m_GameObject;
			}
			if (typeof(Component).IsAssignableFrom(t))
			{
				if (s_SceneRoots != null)
					foreach (Component root in s_SceneRoots)
						if (t.IsInstanceOfType(root)) return root;
				if (level > MaxObjectLevel || !CanAdd(t)) return null;
				Transform child = owner.m_Transform.FindExisting(fieldName) ?? NewChild(fieldName, owner.m_Transform);
				return child.m_GameObject.FindComponent(t) ?? child.m_GameObject.AddComponentInternal(t, true, level + 1);
			}
			if (t == typeof(Object)) return NewPrefab(fieldName);
			if (typeof(Object).IsAssignableFrom(t)) return null;
			if (t.IsClass && !t.IsAbstract && classDepth < MaxClassDepth && t.IsDefined(typeof(SerializableAttribute), false)
				&& t.Assembly != typeof(Object).Assembly && t.Namespace != "System" && !typeof(Delegate).IsAssignableFrom(t)
				&& !typeof(IDictionary).IsAssignableFrom(t))
			{
				ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (ctor == null) return null;
				object o;
				try { o = ctor.Invoke(null); }
				catch (Exception) { return null; }
				FillFields(o, owner, level, classDepth + 1);
				return o;
			}
			return null;
		}

		// A prefab that the host says carries scripts (EngineHost.PrefabScripts): they are added and filled as the
		// prefab file would give them, a field of one of their types referring to that script on the prefab.
		internal static void AddPrefabScripts(GameObject prefab, string[] scripts)
		{
			List<Component> added = new List<Component>();
			foreach (string name in scripts)
			{
				Type type = GameObject.FindComponentType(name);
				Component c = (object)type == null ? null : prefab.FindComponent(type) ?? prefab.AddComponentInternal(type, false, 0);
				if ((object)c != null) added.Add(c);
			}
			List<Component> sceneRoots = s_SceneRoots;
			s_SceneRoots = added;
			try { foreach (Component c in added) Fill(c, 0); }
			finally { s_SceneRoots = sceneRoots; }
		}

		// A blank asset of the requested type, named as asked: a GameObject placeholder for GameObject/Object
		// (or a Component type, returned on such a placeholder), a blank instance otherwise.
		internal static Object BlankAsset(Type type, string name)
		{
			if (type == null || type == typeof(Object) || type == typeof(GameObject)) return NewPrefab(name);
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = NewPrefab(name);
				return go.FindOrAddOnPlaceholder(type);
			}
			if (type == typeof(TextAsset)) return new TextAsset(string.Empty) { name = name };
			if (type.FullName == "UnityEngine.Texture")
			{
				Type tex2D = typeof(Object).Assembly.GetType("UnityEngine.Texture2D");
				if (tex2D != null) type = tex2D;
			}
			if (type.IsAbstract || type.IsInterface) return null;
			if (!typeof(Object).IsAssignableFrom(type)) return null;
			try
			{
				Object o = (Object)Activator.CreateInstance(type, true);
				o.name = name;
				return o;
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
