// Stand-in for the iTween tweening plug-in: ValueTo, MoveTo and RotateTo run over the frames as a
// component on the target, with speed or time, an ease, a loop type, onupdate and oncomplete.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutExpo, easeInOutSine }
	public enum LoopType { none, loop, pingPong }

	enum Kind { Value, Move, Rotate }

	Kind kind;
	Vector3 from, to;
	float duration, elapsed;
	EaseType ease;
	LoopType loop;
	string onupdate, oncomplete;
	GameObject onupdatetarget, oncompletetarget;

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value, (Vector3)args["from"], (Vector3)args["to"]); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, target.transform.position, (Vector3)args["position"]); }
	/// <summary>
	/// RotateTo here always tweens localEulerAngles with a plain Lerp, while iTween rotates in
	/// world space unless "islocal" is set.
	/// </summary>
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, target.transform.localEulerAngles, (Vector3)args["rotation"]); }

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) Destroy(tween);
	}

	static void Launch(GameObject target, Hashtable args, Kind kind, Vector3 from, Vector3 to)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.from = from;
		tween.to = to;
		tween.duration = args.ContainsKey("speed") ? Vector3.Distance(from, to) / Convert.ToSingle(args["speed"]) : Convert.ToSingle(args["time"] ?? 1f);
		tween.ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		tween.loop = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		tween.onupdate = args["onupdate"] as string;
		tween.oncomplete = args["oncomplete"] as string;
		tween.onupdatetarget = args["onupdatetarget"] as GameObject ?? target;
		tween.oncompletetarget = args["oncompletetarget"] as GameObject ?? target;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
		float e = ease == EaseType.linear ? t : ease == EaseType.easeOutExpo ? (t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t)) : -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
		Vector3 value = Vector3.Lerp(from, to, e);
		if (kind == Kind.Value) onupdatetarget.SendMessage(onupdate, value, SendMessageOptions.DontRequireReceiver);
		else if (kind == Kind.Move) transform.position = value;
		else transform.localEulerAngles = value;
		if (t < 1 || !this) return;
		elapsed = 0;
		if (loop == LoopType.pingPong)
		{
			Vector3 back = from;
			from = to;
			to = back;
		}
		if (loop != LoopType.none) return;
		Destroy(this);
		if (oncomplete != null) oncompletetarget.SendMessage(oncomplete, SendMessageOptions.DontRequireReceiver);
	}
}
