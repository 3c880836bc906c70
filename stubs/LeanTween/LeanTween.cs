// Stand-in for the LeanTween tweening library: the tweens src/ starts (move, scale, rotate, value,
// delayed calls) really run over the engine's frames. A hidden GameObject kept across scenes
// ticks every live tween each Update by Time.deltaTime (scaled time), applying the delay, the
// ease, ping-pong and repeat loops and the callbacks. A tween whose target GameObject was
// destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only the move, scale, rotate, value and delayed-call tweens and these six ease curves exist
/// here, where LeanTween offers many more tween kinds, ease types and LTDescr setters.
/// </summary>
public enum LeanTweenType
{
	linear, easeOutCubic, easeInOutQuad, easeInOutSine, easeOutBack, easeInOutBounce
}

public class LeanTween
{
	internal static readonly List<LTDescr> tweens = new List<LTDescr>();
	static LeanTweenRunner runner;
	static int lastTickFrame;

	/// <summary>
	/// The count is ignored and live tweens have no limit, unlike LeanTween, which allots that many
	/// slots and logs an error when a new tween finds none free.
	/// </summary>
	public static void init(int maxSimultaneousTweens)
	{
		EnsureRunner();
	}

	// The runner is kept across scenes, so when it is gone (or the clock went back) the program
	// started afresh: the old tweens go with it.
	static void EnsureRunner()
	{
		if (runner == null || Time.frameCount < lastTickFrame)
		{
			tweens.Clear();
			lastTickFrame = 0;
			GameObject go = new GameObject("~LeanTween");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<LeanTweenRunner>();
		}
	}

	/// <summary>
	/// Each tween gets a new LTDescr that stays its own after the tween ends, unlike LeanTween,
	/// which hands out descriptors from a fixed pool and reuses them once a tween finishes.
	/// </summary>
	static LTDescr Push(GameObject target, LTDescr.Kind kind, Vector3 to, float time)
	{
		EnsureRunner();
		LTDescr d = new LTDescr(target, kind, to, time);
		tweens.Add(d);
		return d;
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time) { return Push(gameObject, LTDescr.Kind.Move, to, time); }
	public static LTDescr moveX(GameObject gameObject, float to, float time) { return Push(gameObject, LTDescr.Kind.MoveX, new Vector3(to, 0, 0), time); }
	public static LTDescr moveY(GameObject gameObject, float to, float time) { return Push(gameObject, LTDescr.Kind.MoveY, new Vector3(to, 0, 0), time); }
	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) { return Push(gameObject, LTDescr.Kind.MoveLocal, to, time); }
	public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { return Push(gameObject, LTDescr.Kind.MoveLocalX, new Vector3(to, 0, 0), time); }
	public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return Push(gameObject, LTDescr.Kind.MoveLocalY, new Vector3(to, 0, 0), time); }
	public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return Push(gameObject, LTDescr.Kind.Scale, to, time); }
	public static LTDescr scaleX(GameObject gameObject, float to, float time) { return Push(gameObject, LTDescr.Kind.ScaleX, new Vector3(to, 0, 0), time); }
	public static LTDescr scaleY(GameObject gameObject, float to, float time) { return Push(gameObject, LTDescr.Kind.ScaleY, new Vector3(to, 0, 0), time); }
	public static LTDescr rotateZ(GameObject gameObject, float to, float time) { return Push(gameObject, LTDescr.Kind.RotateZ, new Vector3(to, 0, 0), time); }

	// Turns the object by `add` degrees about its own axis, relative to where it stands.
	public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
	{
		LTDescr d = Push(gameObject, LTDescr.Kind.RotateAroundLocal, new Vector3(add, 0, 0), time);
		d.axis = axis;
		return d;
	}

	// Counts from `from` to `to`, handing each value to setOnUpdate; tied to no object.
	public static LTDescr value(float from, float to, float time)
	{
		LTDescr d = Push(null, LTDescr.Kind.Value, new Vector3(to, 0, 0), time);
		d.from = new Vector3(from, 0, 0);
		return d;
	}

	// Calls back after `delayTime`; tied to no object, so it outlives a scene change.
	public static LTDescr delayedCall(float delayTime, Action callback)
	{
		LTDescr d = Push(null, LTDescr.Kind.Callback, Vector3.zero, delayTime);
		d.onCompletePlain = callback;
		return d;
	}

	public static void pause(GameObject gameObject)
	{
		foreach (LTDescr d in tweens)
			if (d.hasTarget && (object)d.target == (object)gameObject)
				d.paused = true;
	}

	internal static void Tick(float dt)
	{
		lastTickFrame = Time.frameCount;
		LTDescr[] live = tweens.ToArray();
		foreach (LTDescr d in live)
		{
			if (!tweens.Contains(d)) continue;
			if (d.hasTarget && d.target == null) { tweens.Remove(d); continue; }
			if (d.paused) continue;
			if (d.Advance(dt)) tweens.Remove(d);
		}
	}
}

internal class LeanTweenRunner : MonoBehaviour
{
	void Update()
	{
		LeanTween.Tick(Time.deltaTime);
	}
}

public class LTDescr
{
	internal enum Kind { Move, MoveX, MoveY, MoveLocal, MoveLocalX, MoveLocalY, Scale, ScaleX, ScaleY, RotateZ, RotateAroundLocal, Value, Callback }

	internal readonly GameObject target;
	internal readonly bool hasTarget;
	internal readonly Kind kind;
	internal Vector3 from, to, axis;
	internal bool paused;
	internal Action onCompletePlain;

	readonly float time;
	float delay, passed, direction = 1f, lastVal;
	bool started, pingPong, restart, onCompleteOnRepeat;
	int loopCount;
	LeanTweenType ease = LeanTweenType.linear;
	Action<object> onComplete;
	Action<float> onUpdate;

	internal LTDescr(GameObject target, Kind kind, Vector3 to, float time)
	{
		this.target = target;
		hasTarget = (object)target != null;
		this.kind = kind;
		this.to = to;
		this.time = time;
	}

	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
	public LTDescr setEaseInOutSine() { ease = LeanTweenType.easeInOutSine; return this; }
	public LTDescr setEaseOutBack() { ease = LeanTweenType.easeOutBack; return this; }
	public LTDescr setOnComplete(Action<object> onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }

	// Back and forth for ever unless a repeat count was set.
	public LTDescr setLoopPingPong()
	{
		pingPong = true;
		restart = false;
		if (loopCount == 0) loopCount = -1;
		return this;
	}

	// Runs the tween `repeat` times (-1: for ever); a delayed call calls back on every run.
	public LTDescr setRepeat(int repeat)
	{
		loopCount = repeat;
		if ((repeat > 1 || repeat < 0) && !pingPong) restart = true;
		if (kind == Kind.Callback) onCompleteOnRepeat = true;
		return this;
	}

	// Moves the tween on by dt seconds; true when it has finished.
	internal bool Advance(float dt)
	{
		if (!started)
		{
			delay -= dt;
			if (delay > 0f) return false;
			dt = -delay;
			started = true;
			Init();
		}
		passed += dt * direction;
		bool ended = direction > 0 ? passed >= time : passed <= 0f;
		float ratio = time > 0f ? Mathf.Clamp01(passed / time) : (direction > 0 ? 1f : 0f);
		float e = Ease(ratio);
		Apply(e);
		if (onUpdate != null) onUpdate(from.x + (to.x - from.x) * e);
		if (!ended) return false;

		if ((!pingPong && !restart) || loopCount == 1)
		{
			CallComplete();
			return true;
		}
		if ((loopCount < 0 && kind == Kind.Callback) || onCompleteOnRepeat) CallComplete();
		if (loopCount >= 1) loopCount--;
		if (pingPong)
		{
			direction = -direction;
			passed = Mathf.Clamp(direction > 0 ? -passed : 2f * time - passed, 0f, time);
		}
		else
		{
			passed = Mathf.Clamp(passed - time, 0f, time);
		}
		return false;
	}

	void CallComplete()
	{
		if (onCompletePlain != null) onCompletePlain();
		if (onComplete != null) onComplete(null);
	}

	// The starting values are read when the tween starts, after its delay.
	void Init()
	{
		Transform t = hasTarget ? target.transform : null;
		switch (kind)
		{
			case Kind.Move: from = t.position; break;
			case Kind.MoveX: from = new Vector3(t.position.x, 0, 0); break;
			case Kind.MoveY: from = new Vector3(t.position.y, 0, 0); break;
			case Kind.MoveLocal: from = t.localPosition; break;
			case Kind.MoveLocalX: from = new Vector3(t.localPosition.x, 0, 0); break;
			case Kind.MoveLocalY: from = new Vector3(t.localPosition.y, 0, 0); break;
			case Kind.Scale: from = t.localScale; break;
			case Kind.ScaleX: from = new Vector3(t.localScale.x, 0, 0); break;
			case Kind.ScaleY: from = new Vector3(t.localScale.y, 0, 0); break;
			case Kind.RotateZ:
				from = new Vector3(t.localEulerAngles.z, 0, 0);
				to = new Vector3(ClosestRot(from.x, to.x), 0, 0);
				break;
			case Kind.RotateAroundLocal: from = Vector3.zero; lastVal = 0f; break;
		}
	}

	// Sets the target's property to the point `e` (eased ratio) between from and to.
	void Apply(float e)
	{
		if (!hasTarget) return;
		Transform t = target.transform;
		float x = from.x + (to.x - from.x) * e;
		Vector3 v = new Vector3(from.x + (to.x - from.x) * e, from.y + (to.y - from.y) * e, from.z + (to.z - from.z) * e);
		Vector3 p;
		switch (kind)
		{
			case Kind.Move: t.position = v; break;
			case Kind.MoveX: p = t.position; t.position = new Vector3(x, p.y, p.z); break;
			case Kind.MoveY: p = t.position; t.position = new Vector3(p.x, x, p.z); break;
			case Kind.MoveLocal: t.localPosition = v; break;
			case Kind.MoveLocalX: p = t.localPosition; t.localPosition = new Vector3(x, p.y, p.z); break;
			case Kind.MoveLocalY: p = t.localPosition; t.localPosition = new Vector3(p.x, x, p.z); break;
			case Kind.Scale: t.localScale = v; break;
			case Kind.ScaleX: p = t.localScale; t.localScale = new Vector3(x, p.y, p.z); break;
			case Kind.ScaleY: p = t.localScale; t.localScale = new Vector3(p.x, x, p.z); break;
			case Kind.RotateZ: p = t.localEulerAngles; t.localEulerAngles = new Vector3(p.x, p.y, x); break;
			case Kind.RotateAroundLocal:
				t.localRotation = t.localRotation * Quaternion.AngleAxis(x - lastVal, axis);
				lastVal = x;
				break;
		}
	}

	static float ClosestRot(float from, float to)
	{
		float minusWhole = to - 360f;
		float plusWhole = to + 360f;
		float toDiff = Mathf.Abs(to - from), minusDiff = Mathf.Abs(minusWhole - from), plusDiff = Mathf.Abs(plusWhole - from);
		if (toDiff < minusDiff && toDiff < plusDiff) return to;
		return minusDiff < plusDiff ? minusWhole : plusWhole;
	}

	float Ease(float t)
	{
		switch (ease)
		{
			case LeanTweenType.easeOutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
			case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f;
			case LeanTweenType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
			case LeanTweenType.easeOutBack:
				const float s = 1.70158f;
				return 1f + (s + 1f) * (t - 1f) * (t - 1f) * (t - 1f) + s * (t - 1f) * (t - 1f);
			case LeanTweenType.easeInOutBounce:
				return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
			default: return t;
		}
	}

	static float OutBounce(float t)
	{
		const float n = 7.5625f, d = 2.75f;
		if (t < 1f / d) return n * t * t;
		if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
		t -= 2.625f / d;
		return n * t * t + 0.984375f;
	}
}
