// Part of the host (stands for the Unity player's input and a scene's bound buttons): the typed commands.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
	public class Commands
	{
		public void Run(string line)
		{
			string[] parts = line.Split(new[] { ' ' }, 2);
			string rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
			switch (parts[0])
			{
			case "tick":
				int n;
				if (!int.TryParse(rest, out n) || n < 0) throw new ArgumentException("tick needs a frame count");
				EngineHost.Frames(n);
				Console.WriteLine("frame " + Time.frameCount);
				break;
			case "tree":
				Tree(rest);
				break;
			case "click":
				Button button = Find(rest).GetComponent<Button>();
				if (button == null) throw new ArgumentException("no Button at " + rest);
				// as on a device, a button that is inactive or not interactable takes no click
				bool pressable = button.IsActive() && button.IsInteractable();
				if (pressable) button.onClick.Invoke();
				Console.WriteLine((pressable ? "clicked " : "not clicked (inactive or not interactable): ") + rest);
				break;
			case "hold":
				Hold(rest);
				break;
			case "call":
				Call(rest);
				break;
			case "type":
				Type(rest);
				break;
			case "toggle":
				Toggle toggle = Find(rest).GetComponent<Toggle>();
				if (toggle == null) throw new ArgumentException("no Toggle at " + rest);
				toggle.isOn = !toggle.isOn;
				Console.WriteLine(rest + " isOn=" + toggle.isOn);
				break;
			case "scene":
				MoveScene(rest);
				break;
			default:
				throw new ArgumentException("unknown command: " + parts[0]);
			}
		}

		private static GameObject Find(string path)
		{
			if (string.IsNullOrEmpty(path)) throw new ArgumentException("a path is needed");
			GameObject obj = path.EndsWith("]") || path.Contains("]/") ? FindNth(path) : GameObject.Find(path);
			if (obj == null) throw new ArgumentException("nothing at " + path);
			return obj;
		}

		// "LIST/NODE[n]/REST": the n-th (from 0) active NODE among its same-named siblings (the nodes of a list made
		// from one prefab share a name), then REST below it
		private static GameObject FindNth(string path)
		{
			int open = path.IndexOf('['), close = path.IndexOf(']', open), slash = path.LastIndexOf('/', open);
			string name = path.Substring(slash + 1, open - slash - 1);
			GameObject list = slash < 0 ? null : GameObject.Find(path.Substring(0, slash));
			int n;
			if ((slash >= 0 && list == null) || !int.TryParse(path.Substring(open + 1, close - open - 1), out n)) return null;
			var nodes = list == null ? EngineHost.RootObjects.Select(g => g.transform) : list.transform.Cast<Transform>();
			Transform t = nodes.Where(c => c.name == name && c.gameObject.activeInHierarchy).ElementAtOrDefault(n);
			foreach (string step in path.Substring(close + 1).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
			{
				t = t == null ? null : t.Cast<Transform>().FirstOrDefault(c => c.name == step && c.gameObject.activeInHierarchy);
			}
			return t == null ? null : t.gameObject;
		}

		private static void Tree(string path)
		{
			var sb = new StringBuilder();
			if (string.IsNullOrEmpty(path))
			{
				foreach (GameObject root in EngineHost.RootObjects) Print(root.transform, 0, sb);
			}
			else
			{
				Print(Find(path).transform, 0, sb);
			}
			Console.Write(sb.ToString());
		}

		private static void Print(Transform t, int depth, StringBuilder sb)
		{
			GameObject obj = t.gameObject;
			sb.Append(new string(' ', depth * 2)).Append(obj.name);
			if (!obj.activeSelf) sb.Append(" (inactive)");
			foreach (Component c in obj.GetComponents<Component>())
			{
				if (c is InputField) sb.Append(" InputField=\"").Append(((InputField)c).text).Append('"');
				else if (c is Text) sb.Append(" Text=\"").Append(((Text)c).text).Append('"');
				else if (c is Toggle) sb.Append(" Toggle=").Append(((Toggle)c).isOn);
				else if (c is Image) sb.Append(" Image=").Append(((Image)c).sprite == null ? "none" : ((Image)c).sprite.name);
				else if (c is RawImage) sb.Append(" RawImage=").Append(((RawImage)c).texture == null ? "none" : ((RawImage)c).texture.name);
				else if (c is Button) sb.Append(((Button)c).interactable ? " Button" : " Button(off)");
				else if (c is MonoBehaviour && c.GetType().Assembly.GetName().Name == "Assembly-CSharp") sb.Append(" [").Append(c.GetType().Name).Append(']');
			}
			sb.Append('\n');
			for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1, sb);
		}

		// hold PATH: a finger held on the object for a second (30 frames, in game and real time), then lifted
		private static void Hold(string path)
		{
			GameObject obj = Find(path);
			var pointer = new PointerEventData(EventSystem.current);
			ExecuteEvents.Execute(obj, pointer, ExecuteEvents.pointerDownHandler);
			for (int i = 0; i < 30; i++)
			{
				Thread.Sleep(1000 / 30);
				EngineHost.Frame();
			}
			ExecuteEvents.Execute(obj, pointer, ExecuteEvents.pointerUpHandler);
			Console.WriteLine("held " + path);
		}

		// call PATH Component.Method [arg]: what a button bound in the scene would call (an object arg is a path)
		private static void Call(string rest)
		{
			string[] parts = rest.Split(new[] { ' ' }, 3);
			if (parts.Length < 2 || !parts[1].Contains(".")) throw new ArgumentException("call PATH Component.Method [arg]");
			GameObject obj = Find(parts[0]);
			string componentName = parts[1].Substring(0, parts[1].LastIndexOf('.'));
			string methodName = parts[1].Substring(parts[1].LastIndexOf('.') + 1);
			Component component = obj.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == componentName);
			if (component == null) throw new ArgumentException("no " + componentName + " at " + parts[0]);
			string arg = parts.Length > 2 ? parts[2] : null;
			MethodInfo method = component.GetType()
				.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (arg == null ? 0 : 1));
			if (method == null) throw new ArgumentException("no method " + methodName + (arg == null ? "()" : "(arg)") + " on " + componentName);
			object[] values = arg == null ? new object[0] : new[] { Convert(arg, method.GetParameters()[0].ParameterType) };
			method.Invoke(component, values);
			Console.WriteLine("called " + componentName + "." + methodName);
		}

		private static object Convert(string arg, System.Type type)
		{
			if (type.IsEnum) return Enum.Parse(type, arg, true);
			// an object argument (a scene object the button passes, e.g. the tab itself) is named by its path
			if (typeof(UnityEngine.Object).IsAssignableFrom(type)) return typeof(Component).IsAssignableFrom(type) ? (object)Find(arg).GetComponent(type) : Find(arg);
			return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		private static void Type(string rest)
		{
			string[] parts = rest.Split(new[] { ' ' }, 2);
			GameObject obj = Find(parts[0]);
			InputField field = obj.GetComponent<InputField>();
			if (field == null) throw new ArgumentException("no InputField at " + parts[0]);
			// a Text there is the one the InputField shows (its textComponent in the scene file)
			if (field.textComponent == null) field.textComponent = obj.GetComponents<Text>().FirstOrDefault();
			field.text = parts.Length > 1 ? parts[1] : string.Empty;
			field.onEndEdit.Invoke(field.text);
			Console.WriteLine(parts[0] + " text=\"" + field.text + "\"");
		}

		// scene NAME: MonoSingleton<SceneManager>.instance.moveScene(NAME), as the game's own buttons do
		private static void MoveScene(string name)
		{
			System.Type sceneManager = System.Type.GetType("SceneManager, Assembly-CSharp");
			if (sceneManager == null) throw new InvalidOperationException("SceneManager is not built");
			object instance = sceneManager.BaseType.GetProperty("instance").GetValue(null);
			sceneManager.GetMethod("moveScene").Invoke(instance, new object[] { name });
			Console.WriteLine("moveScene " + name);
		}
	}
}
