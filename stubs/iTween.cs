// Stand-in for iTween: move, rotate, scale and value tweens run over the frames with their ease curves.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad, easeOutQuad, easeInOutQuad, easeInSine, easeInExpo, easeOutExpo, easeOutCirc, linear }

	Hashtable args;
	string type, method;
	EaseType ease;
	bool local, pingPong, started;
	float delay, time, elapsed;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", "by"); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value", "to"); }

	static void Launch(GameObject target, Hashtable args, string type, string method)
	{
		var t = target.AddComponent<iTween>();
		t.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		t.type = type;
		t.method = method;
		t.delay = t.F("delay", 0);
		t.local = t.args["islocal"] is bool b && b;
		object e = t.args["easetype"];
		t.ease = e == null ? EaseType.easeOutExpo : e is EaseType et ? et : (EaseType)Enum.Parse(typeof(EaseType), (string)e, true);
		// Only pingPong looping is recognised in this stub; iTween's loop type runs as a single
		// pass here.
		t.pingPong = string.Equals(t.args["looptype"] as string, "pingPong", StringComparison.OrdinalIgnoreCase);
	}

	float F(string key, float otherwise) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise; }

	Vector3 Read(Vector3 v) { return new Vector3(F("x", v.x), F("y", v.y), F("z", v.z)); }

	static float Near(float a, float b) { return b - ((b - a) % 360 + 540) % 360 + 180; }

	void Begin()
	{
		started = true;
		if (type != "value")
			foreach (var o in GetComponentsInChildren<iTween>())
				if (o != this && o.gameObject == gameObject && o.started && o.type == type && o.method == method)
				{
					o.enabled = false;
					Destroy(o);
				}
		switch (type)
		{
			case "move": from = local ? transform.localPosition : transform.position; break;
			case "rotate": from = local ? transform.localEulerAngles : transform.eulerAngles; break;
			case "scale": from = transform.localScale; break;
			default: from = new Vector3(F("from", 0), 0, 0); break;
		}
		to = type == "value" ? new Vector3(F("to", 0), 0, 0) : method == "by" ? from + Read(Vector3.zero) : Read(from);
		if (type == "rotate") from = new Vector3(Near(from.x, to.x), Near(from.y, to.y), Near(from.z, to.z));
		time = args.ContainsKey("speed") ? Vector3.Distance(from, to) / F("speed", 1) : F("time", 1);
	}

	void Set(Vector3 v)
	{
		switch (type)
		{
			case "move": if (local) transform.localPosition = v; else transform.position = v; break;
			case "rotate": if (local) transform.localEulerAngles = v; else transform.eulerAngles = v; break;
			case "scale": transform.localScale = v; break;
			// The update message always goes to this object with the current value; iTween's
			// onupdatetarget is ignored here.
			default: gameObject.SendMessage((string)args["onupdate"], v.x); break;
		}
	}

	float Ease(float t)
	{
		switch (ease)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return t * (2 - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
			case EaseType.easeInSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
			case EaseType.easeInExpo: return (float)Math.Pow(2, 10 * (t - 1));
			case EaseType.easeOutExpo: return 1 - (float)Math.Pow(2, -10 * t);
			case EaseType.easeOutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
			default: return t;
		}
	}

	void Update()
	{
		if (!started)
		{
			delay -= Time.deltaTime;
			if (delay > 0) return;
			Begin();
		}
		elapsed += Time.deltaTime;
		if (elapsed < time)
		{
			Set(from + (to - from) * Ease(elapsed / time));
			return;
		}
		Set(to);
		if (pingPong)
		{
			Vector3 v = from;
			from = to;
			to = v;
			elapsed = 0;
			return;
		}
		enabled = false;
		Destroy(this);
		// Only a method name string under oncomplete is sent, always to this object; iTween's
		// oncompletetarget and oncompleteparams are ignored here.
		if (args["oncomplete"] is string m) gameObject.SendMessage(m);
	}
}
