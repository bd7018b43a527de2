// Stand-in for iTween (Bob Berkebile's tweening library, a Unity plug-in not served by the package registries).
// As the real one, each call adds an iTween component to the target GameObject; the component tweens the
// transform over game time (Time.deltaTime, or Time.unscaledDeltaTime with "ignoretimescale") and calls
// onstart / onupdate / oncomplete by SendMessage on their targets ("…target", default the tweened object) with
// "…params". Argument keys are case-insensitive; int and double numbers are taken as floats (callback parameters
// are passed as given). A new tween of the same kind on the same object replaces a running one, unless the
// arguments are the same. "loop" and "pingPong" keep going (oncomplete at each turn) until the component or its
// object is destroyed. Only the calls the scripts make: MoveTo, MoveFrom, MoveBy, ScaleTo, ScaleFrom, RotateBy, Hash.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad, easeOutQuad, easeInOutQuad,
		easeInCubic, easeOutCubic, easeInOutCubic,
		easeInQuart, easeOutQuart, easeInOutQuart,
		easeInQuint, easeOutQuint, easeInOutQuint,
		easeInSine, easeOutSine, easeInOutSine,
		easeInExpo, easeOutExpo, easeInOutExpo,
		easeInCirc, easeOutCirc, easeInOutCirc,
		linear, spring,
		easeInBounce, easeOutBounce, easeInOutBounce,
		easeInBack, easeOutBack, easeInOutBack,
		easeInElastic, easeOutElastic, easeInOutElastic
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong
	}

	// iTween の既定値
	private static class Defaults
	{
		public const float time = 1f;
		public const float delay = 0f;
		public const EaseType easeType = EaseType.easeOutExpo;
		public const LoopType loopType = LoopType.none;
		public const bool isLocal = false;
		public const Space space = Space.Self;
	}

	public string type;
	public string method;
	public string _name;
	public float time;
	public float delay;
	public EaseType easeType;
	public LoopType loopType;
	public bool isRunning;

	private Hashtable tweenArguments;
	private bool isLocal;
	private bool useRealTime;
	private Space space;
	private bool reverse;
	private bool loop;
	private bool disposed;
	private bool waitingStart;
	private float delayLeft;
	private float runningTime;
	private float percentage;
	// [0] from, [1] to, [2] 計算値, [3] 前回値（by 系の差分用）
	private Vector3[] vector3s = new Vector3[4];

	#region Static API
	public static Hashtable Hash(params object[] args)
	{
		var hashTable = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0) {
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		for (int i = 0; i < args.Length - 1; i += 2) {
			hashTable.Add(args[i], args[i + 1]);
		}
		return hashTable;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		args["type"] = "move";
		args["method"] = "to";
		Launch(target, args);
	}

	public static void MoveFrom(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		bool tempIsLocal = args.Contains("islocal") ? (bool)args["islocal"] : Defaults.isLocal;
		Transform trans = target.transform;
		Vector3 tempPosition = tempIsLocal ? trans.localPosition : trans.position;
		Vector3 fromPosition = tempPosition;
		if (args.Contains("position")) {
			fromPosition = ToVector3(args["position"], false, fromPosition);
		} else {
			fromPosition = OverrideXYZ(args, fromPosition);
		}
		// 開始位置を即座に適用し、元の位置へ向かう
		if (tempIsLocal) {
			trans.localPosition = fromPosition;
		} else {
			trans.position = fromPosition;
		}
		args["position"] = tempPosition;
		args["type"] = "move";
		args["method"] = "to";
		Launch(target, args);
	}

	public static void MoveBy(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		args["type"] = "move";
		args["method"] = "by";
		Launch(target, args);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		ScaleTo(target, Hash("scale", scale, "time", time));
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		args["type"] = "scale";
		args["method"] = "to";
		Launch(target, args);
	}

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		Transform trans = target.transform;
		Vector3 tempScale = trans.localScale;
		Vector3 fromScale = tempScale;
		if (args.Contains("scale")) {
			fromScale = ToVector3(args["scale"], true, fromScale);
		} else {
			fromScale = OverrideXYZ(args, fromScale);
		}
		trans.localScale = fromScale;
		args["scale"] = tempScale;
		args["type"] = "scale";
		args["method"] = "to";
		Launch(target, args);
	}

	public static void RotateBy(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		args["type"] = "rotate";
		args["method"] = "by";
		Launch(target, args);
	}
	#endregion

	#region Launch and arguments
	private static void Launch(GameObject target, Hashtable args)
	{
		if (target == null) {
			return;
		}
		iTween tween = target.AddComponent<iTween>();
		tween.RetrieveArgs(args);
	}

	// キーを小文字に揃え、int / double を float にする（コールバック引数はそのまま）
	private static Hashtable CleanArgs(Hashtable args)
	{
		var cleaned = new Hashtable(args.Count);
		foreach (DictionaryEntry item in args) {
			string key = item.Key.ToString().ToLowerInvariant();
			object value = item.Value;
			if (!key.EndsWith("params")) {
				if (value is int) {
					value = (float)(int)value;
				} else if (value is double) {
					value = (float)(double)value;
				}
			}
			cleaned[key] = value;
		}
		return cleaned;
	}

	private void RetrieveArgs(Hashtable args)
	{
		tweenArguments = args;
		type = (string)args["type"];
		method = (string)args["method"];
		_name = args.Contains("name") ? (string)args["name"] : null;
		time = args.Contains("time") ? ToFloat(args["time"]) : Defaults.time;
		delay = args.Contains("delay") ? ToFloat(args["delay"]) : Defaults.delay;
		isLocal = args.Contains("islocal") ? (bool)args["islocal"] : Defaults.isLocal;
		useRealTime = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
		space = args.Contains("space") ? (Space)args["space"] : Defaults.space;
		easeType = Defaults.easeType;
		if (args.Contains("easetype")) {
			object e = args["easetype"];
			easeType = e is EaseType ? (EaseType)e : ParseEnum(e.ToString(), Defaults.easeType);
		}
		loopType = Defaults.loopType;
		if (args.Contains("looptype")) {
			object l = args["looptype"];
			loopType = l is LoopType ? (LoopType)l : ParseEnum(l.ToString(), Defaults.loopType);
		}
		waitingStart = true;
		delayLeft = delay;
	}

	private static T ParseEnum<T>(string name, T fallback) where T : struct
	{
		T value;
		if (Enum.TryParse(name, false, out value) || Enum.TryParse(name, true, out value)) {
			return value;
		}
		return fallback;
	}

	private static float ToFloat(object value)
	{
		return Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
	}

	private static Vector3 ToVector3(object value, bool scale, Vector3 fallback)
	{
		if (value is Vector3) {
			return (Vector3)value;
		}
		if (value is Vector2) {
			var v = (Vector2)value;
			return new Vector3(v.x, v.y, fallback.z);
		}
		var trans = value as Transform;
		if (trans != null) {
			return scale ? trans.localScale : trans.position;
		}
		return fallback;
	}

	private static Vector3 OverrideXYZ(Hashtable args, Vector3 v)
	{
		if (args.Contains("x")) v.x = ToFloat(args["x"]);
		if (args.Contains("y")) v.y = ToFloat(args["y"]);
		if (args.Contains("z")) v.z = ToFloat(args["z"]);
		return v;
	}

	private static Vector3 AmountXYZ(Hashtable args)
	{
		if (args.Contains("amount")) {
			return ToVector3(args["amount"], false, Vector3.zero);
		}
		return OverrideXYZ(args, Vector3.zero);
	}
	#endregion

	#region Player loop
	private void Start()
	{
		if (waitingStart && delayLeft <= 0f) {
			TweenStart();
		}
	}

	private void Update()
	{
		if (disposed || tweenArguments == null) {
			return;
		}
		if (waitingStart) {
			delayLeft -= DeltaTime();
			if (delayLeft > 0f) {
				return;
			}
			TweenStart();
			if (disposed) {
				return;
			}
		}
		if (!isRunning) {
			return;
		}
		if (!reverse) {
			if (percentage < 1f) TweenUpdate(); else TweenComplete();
		} else {
			if (percentage > 0f) TweenUpdate(); else TweenComplete();
		}
	}

	private float DeltaTime()
	{
		return useRealTime ? Time.unscaledDeltaTime : Time.deltaTime;
	}

	private void TweenStart()
	{
		waitingStart = false;
		CallBack("onstart");
		if (!loop) {
			ConflictCheck();
			if (disposed) {
				return;
			}
			GenerateTargets();
		}
		isRunning = true;
	}

	private void TweenUpdate()
	{
		Apply();
		CallBack("onupdate");
		runningTime += DeltaTime();
		float progress = time > 0f ? runningTime / time : 1f;
		percentage = reverse ? 1f - progress : progress;
	}

	private void TweenComplete()
	{
		isRunning = false;
		percentage = percentage > 0.5f ? 1f : 0f;
		Apply();
		if (loopType == LoopType.none) {
			Dispose();
		} else {
			TweenLoop();
		}
		CallBack("oncomplete");
	}

	private void TweenLoop()
	{
		switch (loopType) {
			case LoopType.loop:
				percentage = 0f;
				runningTime = 0f;
				Apply();
				break;
			case LoopType.pingPong:
				reverse = !reverse;
				runningTime = 0f;
				break;
		}
		// 遅延のあと再開する
		loop = true;
		waitingStart = true;
		delayLeft = delay;
		if (delayLeft <= 0f) {
			TweenStart();
		}
	}

	private void Dispose()
	{
		disposed = true;
		isRunning = false;
		Destroy(this);
	}

	// 同じ種類の実行中の tween があれば古い方を止める（引数が同じなら新しい方を捨てる）
	private void ConflictCheck()
	{
		foreach (iTween item in GetComponents<iTween>()) {
			if (item == this || item.disposed || !item.isRunning || item.type != type) {
				continue;
			}
			if (item.method != method) {
				return;
			}
			if (item.tweenArguments.Count != tweenArguments.Count) {
				item.Dispose();
				return;
			}
			foreach (DictionaryEntry currentProp in tweenArguments) {
				if (!item.tweenArguments.Contains(currentProp.Key) || !Equals(item.tweenArguments[currentProp.Key], currentProp.Value)) {
					item.Dispose();
					return;
				}
			}
			Dispose();
			return;
		}
	}

	private void CallBack(string callbackType)
	{
		if (!tweenArguments.Contains(callbackType)) {
			return;
		}
		GameObject target = tweenArguments.Contains(callbackType + "target")
			? (GameObject)tweenArguments[callbackType + "target"] : gameObject;
		object callback = tweenArguments[callbackType];
		if (callback is string) {
			if (target != null) {
				target.SendMessage((string)callback, tweenArguments[callbackType + "params"], SendMessageOptions.DontRequireReceiver);
			}
		} else {
			Debug.LogError("iTween Error: Callback method references must be passed as a String!");
			Dispose();
		}
	}
	#endregion

	#region Targets
	private void GenerateTargets()
	{
		Transform trans = transform;
		switch (type + method) {
			case "moveto":
				vector3s[0] = vector3s[1] = isLocal ? trans.localPosition : trans.position;
				if (tweenArguments.Contains("position")) {
					vector3s[1] = ToVector3(tweenArguments["position"], false, vector3s[1]);
				} else {
					vector3s[1] = OverrideXYZ(tweenArguments, vector3s[1]);
				}
				break;
			case "scaleto":
				vector3s[0] = vector3s[1] = trans.localScale;
				if (tweenArguments.Contains("scale")) {
					vector3s[1] = ToVector3(tweenArguments["scale"], true, vector3s[1]);
				} else {
					vector3s[1] = OverrideXYZ(tweenArguments, vector3s[1]);
				}
				break;
			case "moveby":
				vector3s[0] = vector3s[3] = Vector3.zero;
				vector3s[1] = AmountXYZ(tweenArguments);
				break;
			case "rotateby":
				vector3s[0] = vector3s[3] = Vector3.zero;
				vector3s[1] = AmountXYZ(tweenArguments) * 360f;
				break;
		}
		if (tweenArguments.Contains("speed")) {
			float speed = ToFloat(tweenArguments["speed"]);
			float distance = Vector3.Distance(vector3s[0], vector3s[1]);
			time = speed > 0f ? distance / speed : 0f;
		}
	}

	private void Apply()
	{
		Vector3 value = new Vector3(
			Ease(easeType, vector3s[0].x, vector3s[1].x, percentage),
			Ease(easeType, vector3s[0].y, vector3s[1].y, percentage),
			Ease(easeType, vector3s[0].z, vector3s[1].z, percentage));
		if (percentage == 1f) {
			value = vector3s[1];
		} else if (percentage == 0f) {
			value = vector3s[0];
		}
		vector3s[2] = value;
		Transform trans = transform;
		switch (type + method) {
			case "moveto":
				if (isLocal) trans.localPosition = value; else trans.position = value;
				break;
			case "scaleto":
				trans.localScale = value;
				break;
			case "moveby":
				trans.Translate(value - vector3s[3], space);
				vector3s[3] = value;
				break;
			case "rotateby":
				trans.Rotate(value - vector3s[3], space);
				vector3s[3] = value;
				break;
		}
	}
	#endregion

	#region Easing curves (Robert Penner's equations, as iTween writes them)
	private static float Ease(EaseType ease, float start, float end, float value)
	{
		float d = end - start;
		float s = 1.70158f;
		switch (ease) {
			case EaseType.linear: return start + d * value;
			case EaseType.spring:
				value = Mathf.Clamp01(value);
				value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
				return start + d * value;
			case EaseType.easeInQuad: return d * value * value + start;
			case EaseType.easeOutQuad: return -d * value * (value - 2) + start;
			case EaseType.easeInOutQuad:
				value /= .5f;
				if (value < 1) return d / 2 * value * value + start;
				value--;
				return -d / 2 * (value * (value - 2) - 1) + start;
			case EaseType.easeInCubic: return d * value * value * value + start;
			case EaseType.easeOutCubic: value--; return d * (value * value * value + 1) + start;
			case EaseType.easeInOutCubic:
				value /= .5f;
				if (value < 1) return d / 2 * value * value * value + start;
				value -= 2;
				return d / 2 * (value * value * value + 2) + start;
			case EaseType.easeInQuart: return d * value * value * value * value + start;
			case EaseType.easeOutQuart: value--; return -d * (value * value * value * value - 1) + start;
			case EaseType.easeInOutQuart:
				value /= .5f;
				if (value < 1) return d / 2 * value * value * value * value + start;
				value -= 2;
				return -d / 2 * (value * value * value * value - 2) + start;
			case EaseType.easeInQuint: return d * value * value * value * value * value + start;
			case EaseType.easeOutQuint: value--; return d * (value * value * value * value * value + 1) + start;
			case EaseType.easeInOutQuint:
				value /= .5f;
				if (value < 1) return d / 2 * value * value * value * value * value + start;
				value -= 2;
				return d / 2 * (value * value * value * value * value + 2) + start;
			case EaseType.easeInSine: return -d * Mathf.Cos(value * (Mathf.PI / 2)) + d + start;
			case EaseType.easeOutSine: return d * Mathf.Sin(value * (Mathf.PI / 2)) + start;
			case EaseType.easeInOutSine: return -d / 2 * (Mathf.Cos(Mathf.PI * value) - 1) + start;
			case EaseType.easeInExpo: return d * Mathf.Pow(2, 10 * (value - 1)) + start;
			case EaseType.easeOutExpo: return d * (-Mathf.Pow(2, -10 * value) + 1) + start;
			case EaseType.easeInOutExpo:
				value /= .5f;
				if (value < 1) return d / 2 * Mathf.Pow(2, 10 * (value - 1)) + start;
				value--;
				return d / 2 * (-Mathf.Pow(2, -10 * value) + 2) + start;
			case EaseType.easeInCirc: return -d * (Mathf.Sqrt(1 - value * value) - 1) + start;
			case EaseType.easeOutCirc: value--; return d * Mathf.Sqrt(1 - value * value) + start;
			case EaseType.easeInOutCirc:
				value /= .5f;
				if (value < 1) return -d / 2 * (Mathf.Sqrt(1 - value * value) - 1) + start;
				value -= 2;
				return d / 2 * (Mathf.Sqrt(1 - value * value) + 1) + start;
			case EaseType.easeInBounce: return d - Bounce(d, 1f - value) + start;
			case EaseType.easeOutBounce: return Bounce(d, value) + start;
			case EaseType.easeInOutBounce:
				if (value < 0.5f) return (d - Bounce(d, 1f - value * 2)) * 0.5f + start;
				return Bounce(d, value * 2 - 1f) * 0.5f + d * 0.5f + start;
			case EaseType.easeInBack: return d * value * value * ((s + 1) * value - s) + start;
			case EaseType.easeOutBack: value -= 1; return d * (value * value * ((s + 1) * value + s) + 1) + start;
			case EaseType.easeInOutBack:
				value /= .5f;
				s *= 1.525f;
				if (value < 1) return d / 2 * (value * value * ((s + 1) * value - s)) + start;
				value -= 2;
				return d / 2 * (value * value * ((s + 1) * value + s) + 2) + start;
			case EaseType.easeInElastic:
				if (value == 0) return start;
				if (value == 1) return start + d;
				value -= 1;
				return -(d * Mathf.Pow(2, 10 * value) * Mathf.Sin((value - 0.075f) * (2 * Mathf.PI) / 0.3f)) + start;
			case EaseType.easeOutElastic:
				if (value == 0) return start;
				if (value == 1) return start + d;
				return d * Mathf.Pow(2, -10 * value) * Mathf.Sin((value - 0.075f) * (2 * Mathf.PI) / 0.3f) + d + start;
			case EaseType.easeInOutElastic:
				if (value == 0) return start;
				value *= 2;
				if (value == 2) return start + d;
				value -= 1;
				if (value < 0) return -0.5f * (d * Mathf.Pow(2, 10 * value) * Mathf.Sin((value - 0.075f) * (2 * Mathf.PI) / 0.3f)) + start;
				return d * Mathf.Pow(2, -10 * value) * Mathf.Sin((value - 0.075f) * (2 * Mathf.PI) / 0.3f) * 0.5f + d + start;
		}
		return start + d * value;
	}

	private static float Bounce(float d, float value)
	{
		if (value < (1 / 2.75f)) return d * (7.5625f * value * value);
		if (value < (2 / 2.75f)) { value -= (1.5f / 2.75f); return d * (7.5625f * value * value + .75f); }
		if (value < (2.5f / 2.75f)) { value -= (2.25f / 2.75f); return d * (7.5625f * value * value + .9375f); }
		value -= (2.625f / 2.75f);
		return d * (7.5625f * value * value + .984375f);
	}
	#endregion
}
