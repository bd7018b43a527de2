// Stand-in for the Unity engine: the player loop. Keeps the scene's objects and behaviours, calls the
// lifecycle messages by reflection (private, protected virtual and override methods too, searched through
// the type hierarchy as Unity does), runs coroutines, Invoke, pending Destroys and scene loads.
// Exceptions thrown by a script are logged with Debug.LogException and do not stop the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class EngineLoop
	{
		internal static int s_Suspend;   // > 0 while the stand-in builds objects: Awake/OnEnable wait
		internal static bool s_InFrame;

		static readonly List<GameObject> s_GameObjects = new List<GameObject>();   // scene objects, creation order
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Routine> s_Routines = new List<Routine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<PendingDestroy> s_Destroys = new List<PendingDestroy>();
		static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

		// scenes
		internal static readonly Dictionary<string, Type[]> s_Scenes = new Dictionary<string, Type[]>();
		static readonly List<PendingLoad> s_PendingLoads = new List<PendingLoad>();
		internal static string s_LoadedLevelName = string.Empty;
		internal static float s_LevelLoadTime;

		sealed class InvokeEntry
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float time;
			internal bool cancelled;
		}

		sealed class PendingDestroy
		{
			internal Object obj;
			internal float time;
		}

		sealed class PendingLoad
		{
			internal string name;
			internal bool additive;
			internal AsyncOperation op;
		}

		internal sealed class Routine
		{
			internal MonoBehaviour owner;
			internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			internal IEnumerator root;
			internal string methodName;
			internal Coroutine handle;
			internal bool done;
			internal int kind;          // what it waits for (K_...)
			internal int yieldFrame;
			internal float resumeTime;
			internal Routine waitRoutine;
			internal AsyncOperation waitOp;
		}

		const int K_NextFrame = 0, K_Seconds = 1, K_EndOfFrame = 2, K_Routine = 3, K_Async = 4;

		// ================= registry =================
		internal static void RegisterGameObject(GameObject go) { s_GameObjects.Add(go); }
		internal static void RegisterBehaviour(MonoBehaviour mb) { s_Behaviours.Add(mb); }

		internal static IEnumerable<GameObject> AllGameObjects()
		{
			for (int i = 0; i < s_GameObjects.Count; i++)
			{
				GameObject go = s_GameObjects[i];
				if (!go.m_Destroyed && !go.m_IsAsset) yield return go;
			}
		}

		internal static IEnumerable<GameObject> RootObjects()
		{
			for (int i = 0; i < s_GameObjects.Count; i++)
			{
				GameObject go = s_GameObjects[i];
				if (!go.m_Destroyed && !go.m_IsAsset && (object)go.m_Transform.m_Parent == null) yield return go;
			}
		}

		// The object and all its descendants, parent first.
		internal static List<GameObject> Hierarchy(GameObject go)
		{
			List<GameObject> list = new List<GameObject>();
			AddHierarchy(go.m_Transform, list);
			return list;
		}

		static void AddHierarchy(Transform t, List<GameObject> list)
		{
			if (t.m_Destroyed) return;
			list.Add(t.m_GameObject);
			for (int i = 0; i < t.m_Children.Count; i++) AddHierarchy(t.m_Children[i], list);
		}

		internal static IEnumerable<Object> FindObjects(Type type, bool firstOnly)
		{
			foreach (GameObject go in AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) { yield return go; if (firstOnly) yield break; continue; }
				for (int i = 0; i < go.m_Components.Count; i++)
				{
					Component c = go.m_Components[i];
					if (c.m_Destroyed || !type.IsInstanceOfType(c)) continue;
					yield return c;
					if (firstOnly) yield break;
				}
			}
		}

		// ================= reflection =================
		// Finds an instance method by name (any visibility) with the given parameter count, searching from the
		// most derived type up to (not including) MonoBehaviour.
		internal static MethodInfo FindMethod(Type type, string name, int paramCount, bool includeEngineBases)
		{
			if (name == null) return null;
			string key = type.AssemblyQualifiedName + "|" + name + "|" + paramCount;
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found)) return found;
			found = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == paramCount) { found = mi; break; }
				}
				if (found != null) break;
			}
			s_Methods[key] = found;
			return found;
		}

		internal static object Call(Object target, MethodInfo mi, object[] args)
		{
			try
			{
				return mi.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, target);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e, target);
			}
			return null;
		}

		// Calls a lifecycle message if the behaviour has it. Start may be a coroutine.
		static void Message(MonoBehaviour mb, string name)
		{
			MethodInfo mi = FindMethod(mb.GetType(), name, 0, false);
			if (mi == null) return;
			object r = Call(mb, mi, null);
			IEnumerator e = r as IEnumerator;
			if (e != null && name == "Start" && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) StartRoutine(mb, e, null);
		}

		internal static bool SendMessageTo(GameObject go, string methodName, object value)
		{
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.m_Destroyed) continue;
				MethodInfo mi = FindMethod(mb.GetType(), methodName, 1, true);
				if (mi != null)
				{
					Type pt = mi.GetParameters()[0].ParameterType;
					if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value))
					{
						Call(mb, mi, new object[] { value });
						received = true;
						continue;
					}
				}
				mi = FindMethod(mb.GetType(), methodName, 0, true);
				if (mi != null)
				{
					Call(mb, mi, null);
					received = true;
				}
			}
			return received;
		}

		// ================= activation =================
		// Awake (once) and OnEnable for every behaviour under go that is active in the hierarchy.
		internal static void Activate(GameObject go)
		{
			if (s_Suspend > 0 || go.m_IsAsset || go.m_Destroyed || !go.activeInHierarchy) return;
			ActivateRecursive(go);
		}

		static void ActivateRecursive(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!go.activeInHierarchy || go.m_Destroyed) return;
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.m_Destroyed) continue;
				if (!mb.m_Awoken)
				{
					mb.m_Awoken = true;
					Message(mb, "Awake");
				}
				if (mb.m_Enabled && !mb.m_EnabledState && !mb.m_Destroyed && go.activeInHierarchy)
				{
					mb.m_EnabledState = true;
					Message(mb, "OnEnable");
				}
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				if (!go.activeInHierarchy || go.m_Destroyed) return;
				if (!child.m_Destroyed && child.m_GameObject.m_ActiveSelf) ActivateRecursive(child.m_GameObject);
			}
		}

		// OnDisable for every enabled behaviour under go; their coroutines stop (as Unity does on deactivation).
		internal static void Deactivate(GameObject go)
		{
			foreach (GameObject g in Hierarchy(go))
			{
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb == null) continue;
					StopAllRoutines(mb);
					if (mb.m_EnabledState)
					{
						mb.m_EnabledState = false;
						Message(mb, "OnDisable");
					}
				}
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			GameObject go = mb.m_GameObject;
			if ((object)go == null || go.m_IsAsset || mb.m_Destroyed) return;
			if (mb.m_Enabled)
			{
				if (mb.m_EnabledState || !go.activeInHierarchy || s_Suspend > 0) return;
				if (!mb.m_Awoken)
				{
					mb.m_Awoken = true;
					Message(mb, "Awake");
				}
				if (!mb.m_EnabledState && mb.m_Enabled && !mb.m_Destroyed)
				{
					mb.m_EnabledState = true;
					Message(mb, "OnEnable");
				}
			}
			else if (mb.m_EnabledState)
			{
				mb.m_EnabledState = false;
				Message(mb, "OnDisable");
			}
		}

		// ================= destroy =================
		internal static void ScheduleDestroy(Object obj, float t)
		{
			s_Destroys.Add(new PendingDestroy { obj = obj, time = t > 0f ? Time.time + t : float.NegativeInfinity });
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if ((object)go != null) { DestroyGameObject(go); return; }
			if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
				return;
			}
			Component c = obj as Component;
			if ((object)c != null) { DestroyComponent(c); return; }
			obj.m_Destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> all = Hierarchy(go);
			if (!go.m_IsAsset && go.activeInHierarchy)
			{
				foreach (GameObject g in all)
					foreach (Component c in g.m_Components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if ((object)mb != null && mb.m_EnabledState)
						{
							mb.m_EnabledState = false;
							Message(mb, "OnDisable");
						}
					}
			}
			foreach (GameObject g in all)
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb == null) continue;
					StopAllRoutines(mb);
					CancelInvokes(mb, null);
				}
			foreach (GameObject g in all)
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb != null && mb.m_Awoken && !mb.m_Destroyed) Message(mb, "OnDestroy");
				}
			Transform t = go.m_Transform;
			if ((object)t.m_Parent != null)
			{
				t.m_Parent.m_Children.Remove(t);
				t.m_Parent = null;
			}
			foreach (GameObject g in all)
			{
				g.m_Destroyed = true;
				foreach (Component c in g.m_Components) c.m_Destroyed = true;
			}
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				if (mb.m_EnabledState)
				{
					mb.m_EnabledState = false;
					Message(mb, "OnDisable");
				}
				StopAllRoutines(mb);
				CancelInvokes(mb, null);
				if (mb.m_Awoken) Message(mb, "OnDestroy");
			}
			if ((object)c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
			c.m_Destroyed = true;
		}

		// ================= coroutines =================
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e, string methodName)
		{
			Routine r = new Routine { owner = owner, root = e, methodName = methodName };
			r.handle = new Coroutine { m_Routine = r };
			r.stack.Push(e);
			s_Routines.Add(r);
			Step(r);
			return r.handle;
		}

		static void Step(Routine r)
		{
			while (!r.done)
			{
				if (r.stack.Count == 0 || r.owner.m_Destroyed) { r.done = true; return; }
				IEnumerator top = r.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e, r.owner);
					r.done = true;
					return;
				}
				if (r.done) return;   // stopped from inside
				if (!moved) { r.stack.Pop(); continue; }
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null) { r.stack.Push(nested); continue; }
				SetWait(r, y);
				return;
			}
		}

		static void SetWait(Routine r, object y)
		{
			r.yieldFrame = Time.frameCount;
			r.waitRoutine = null;
			r.waitOp = null;
			if (y is WaitForSeconds)
			{
				r.kind = K_Seconds;
				r.resumeTime = Time.time + ((WaitForSeconds)y).m_Seconds;
			}
			else if (y is WaitForEndOfFrame) r.kind = K_EndOfFrame;
			else if (y is Coroutine && ((Coroutine)y).m_Routine != null)
			{
				r.kind = K_Routine;
				r.waitRoutine = ((Coroutine)y).m_Routine;
			}
			else if (y is AsyncOperation)
			{
				r.kind = K_Async;
				r.waitOp = (AsyncOperation)y;
			}
			else r.kind = K_NextFrame;
		}

		static bool Ready(Routine r)
		{
			switch (r.kind)
			{
				case K_NextFrame: return Time.frameCount > r.yieldFrame;
				case K_Seconds: return Time.frameCount > r.yieldFrame && Time.time >= r.resumeTime;
				case K_Routine: return r.waitRoutine.done;
				case K_Async: return r.waitOp.isDone;
				default: return false;
			}
		}

		internal static void StopRoutines(MonoBehaviour owner, IEnumerator e, Coroutine c, string methodName)
		{
			foreach (Routine r in s_Routines)
			{
				if (r.done || !ReferenceEquals(r.owner, owner)) continue;
				if ((e != null && ReferenceEquals(r.root, e)) || (c != null && ReferenceEquals(r, c.m_Routine)) || (methodName != null && r.methodName == methodName))
					r.done = true;
			}
		}

		internal static void StopAllRoutines(MonoBehaviour owner)
		{
			foreach (Routine r in s_Routines)
				if (ReferenceEquals(r.owner, owner)) r.done = true;
		}

		// ================= Invoke =================
		internal static void AddInvoke(MonoBehaviour owner, string methodName, float time)
		{
			s_Invokes.Add(new InvokeEntry { owner = owner, method = methodName, time = Time.time + Math.Max(0f, time) });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string methodName)
		{
			foreach (InvokeEntry e in s_Invokes)
				if (ReferenceEquals(e.owner, owner) && (methodName == null || e.method == methodName)) e.cancelled = true;
		}

		// ================= scenes =================
		// Loading happens at the end of the current frame (as Unity does); a load asked for outside a frame
		// happens at the end of the next EngineHost.Frame().
		internal static AsyncOperation RequestLoad(string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation { m_IsDone = false };
			if (name == null || !s_Scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' is not in the scene table");
				op.m_IsDone = true;
				return op;
			}
			s_PendingLoads.Add(new PendingLoad { name = name, additive = additive, op = op });
			return op;
		}

		static void DoLoad(PendingLoad load)
		{
			if (!load.additive)
			{
				foreach (GameObject root in new List<GameObject>(RootObjects()))
					if (!root.m_DontDestroyOnLoad && !root.m_Destroyed) DestroyGameObject(root);
				s_LoadedLevelName = load.name;
				s_LevelLoadTime = Time.time;
			}
			List<GameObject> created = new List<GameObject>();
			List<Component> roots = new List<Component>();
			s_Suspend++;
			try
			{
				foreach (Type type in s_Scenes[load.name])
				{
					string numbered = null;
					int copies = 1;
					foreach (var copy in EngineHost.RootCopies)
						if (copy.Key.StartsWith(type.Name + ".", StringComparison.Ordinal)) { numbered = copy.Key.Substring(type.Name.Length + 1); copies = copy.Value; }
					for (int i = 0; i < copies; i++)
					{
						GameObject go = new GameObject(numbered == null ? type.Name : type.Name + i);
						go.tag = "RootObject";
						go.m_IsPlaceholder = true;
						Component c = go.AddComponentInternal(type, false, 0);
						if ((object)c != null) roots.Add(c);
						if ((object)c != null && numbered != null) SetNumber(c, numbered, i);
						created.Add(go);
					}
				}
				// the scene objects that the code finds by path (EngineHost.SceneObjects), with their scripts
				string[] entries;
				if (EngineHost.SceneObjects.TryGetValue(load.name, out entries))
					foreach (string entry in entries) MakeSceneObject(entry, created, roots);
				// the roots are filled once all exist: a field of a root's type refers to that root, as in the scene
				Placeholders.s_SceneRoots = roots;
				foreach (Component c in roots) Placeholders.Fill(c, 0);
			}
			finally
			{
				Placeholders.s_SceneRoots = null;
				s_Suspend--;
			}
			foreach (GameObject go in created) Activate(go);
			load.op.m_IsDone = true;
		}

		static void SetNumber(Component c, string field, int number)
		{
			for (Type t = c.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null) { f.SetValue(c, number); return; }
			}
		}

		// "A/B/C" or "A/B/C:Script": placeholders along the path (the root tagged RootObject, or MainCamera for
		// Unity's "Main Camera"), the last one inactive when EngineHost.InactiveFields names the path; with a
		// script, the last one holds that script and no other (it is not a placeholder)
		static void MakeSceneObject(string entry, List<GameObject> created, List<Component> roots)
		{
			int colon = entry.IndexOf(':');
			string path = colon < 0 ? entry : entry.Substring(0, colon);
			string[] names = path.Split('/');
			GameObject root = created.Find(g => g.name == names[0] && (object)g.m_Transform.m_Parent == null);
			if ((object)root == null)
			{
				root = new GameObject(names[0], false, true);
				root.tag = names[0] == "Main Camera" ? "MainCamera" : "RootObject";
				root.m_IsPlaceholder = true;
				created.Add(root);
			}
			Transform t = root.m_Transform;
			for (int i = 1; i < names.Length; i++) t = t.FindExisting(names[i]) ?? Placeholders.NewChild(names[i], t);
			if (EngineHost.InactiveFields.Contains(path)) t.m_GameObject.m_ActiveSelf = false;
			if (colon < 0) return;
			t.m_GameObject.m_IsPlaceholder = false;	// it holds the script named, and no other
			Component c = t.m_GameObject.AddComponentInternal(GameObject.FindComponentType(entry.Substring(colon + 1)), false, 0);
			if ((object)c != null) roots.Add(c);
		}

		// ================= frame =================
		internal static void Frame()
		{
			if (s_InFrame) throw new InvalidOperationException("EngineHost.Frame() was called from inside a frame");
			s_InFrame = true;
			try
			{
				WWW.CompleteInFlight(TimeSpan.FromSeconds(10));
				Time.Advance();

				MonoBehaviour[] behaviours = s_Behaviours.ToArray();
				foreach (MonoBehaviour mb in behaviours)
				{
					if (mb.m_Destroyed || !mb.m_EnabledState || mb.m_Started) continue;
					mb.m_Started = true;
					Message(mb, "Start");
				}
				foreach (MonoBehaviour mb in behaviours)
					if (!mb.m_Destroyed && mb.m_EnabledState && mb.m_Started) Message(mb, "Update");

				foreach (Routine r in s_Routines.ToArray())
				{
					if (r.done) continue;
					if (r.owner.m_Destroyed) { r.done = true; continue; }
					if (r.kind != K_EndOfFrame && Ready(r)) Step(r);
				}

				foreach (InvokeEntry e in s_Invokes.ToArray())
				{
					if (e.cancelled) continue;
					if (e.owner.m_Destroyed) { e.cancelled = true; continue; }
					if (e.time > Time.time) continue;
					e.cancelled = true;
					MethodInfo mi = FindMethod(e.owner.GetType(), e.method, 0, true);
					if (mi == null)
					{
						Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.", e.owner);
						e.cancelled = true;
						continue;
					}
					Call(e.owner, mi, null);
				}

				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
					if (!mb.m_Destroyed && mb.m_EnabledState && mb.m_Started) Message(mb, "LateUpdate");

				foreach (Routine r in s_Routines.ToArray())
				{
					if (r.done) continue;
					if (r.owner.m_Destroyed) { r.done = true; continue; }
					if (r.kind == K_EndOfFrame) Step(r);
				}

				foreach (PendingDestroy p in s_Destroys.ToArray())
				{
					if (p.time > Time.time) continue;
					s_Destroys.Remove(p);
					DestroyNow(p.obj);
				}

				if (s_PendingLoads.Count > 0)
				{
					PendingLoad[] loads = s_PendingLoads.ToArray();
					s_PendingLoads.Clear();
					foreach (PendingLoad load in loads) DoLoad(load);
				}

				Compact();
			}
			finally
			{
				s_InFrame = false;
			}
		}

		static void Compact()
		{
			s_GameObjects.RemoveAll(g => g.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			s_Routines.RemoveAll(r => r.done);
			s_Invokes.RemoveAll(e => e.cancelled);
			s_Destroys.RemoveAll(p => (object)p.obj == null || p.obj.m_Destroyed);
		}

		internal static void Reset()
		{
			foreach (GameObject root in new List<GameObject>(RootObjects()))
			{
				try { DestroyGameObject(root); }
				catch (Exception e) { Debug.LogException(e); }
			}
			// objects made while the roots were destroyed (an OnDestroy that asks a singleton for its instance) go too
			foreach (GameObject go in s_GameObjects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
			}
			s_GameObjects.Clear();
			s_Behaviours.Clear();
			foreach (Routine r in s_Routines) r.done = true;
			s_Routines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			s_Scenes.Clear();
			s_PendingLoads.Clear();
			s_LoadedLevelName = string.Empty;
			s_LevelLoadTime = 0f;
			s_Suspend = 0;
			s_InFrame = false;
		}
	}
}
