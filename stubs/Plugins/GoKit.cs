// Stand-in for the GoKit tween library: Go.to tweens of transforms and float properties, run each frame by a hidden runner.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Only five ease types exist in this stub, while GoKit's own enum has many more.
/// </summary>
public enum GoEaseType { Linear, QuadInOut, CubicOut, QuartIn, ElasticIn }

public enum GoLoopType { RestartFromBeginning, PingPong }

public static class Go
{
	static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();
	static GoKitRunner runner;

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		if (!runner)
		{
			tweens.Clear();
			GameObject go = new GameObject("GoKit");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<GoKitRunner>();
		}
		GoTween tween = new GoTween(target, duration, config);
		tweens.Add(tween);
		return tween;
	}

	public static void removeTween(AbstractGoTween tween)
	{
		if (tween == null) return;
		tween.isDestroyed = true;
		tweens.Remove(tween);
	}

	internal static void Advance(float dt)
	{
		foreach (AbstractGoTween t in tweens.ToArray())
		{
			if (t.isDestroyed) continue;
			if (t.TargetGone()) removeTween(t); else t.Advance(dt);
		}
	}
}

sealed class GoKitRunner : MonoBehaviour
{
	void Update() { Go.Advance(Time.deltaTime); }
}

public abstract class AbstractGoTween
{
	public bool autoRemoveOnComplete = true;
	internal bool isDestroyed;
	internal abstract bool TargetGone();
	internal abstract void Advance(float dt);

	public void destroy() { Go.removeTween(this); }
}

public class GoTween : AbstractGoTween
{
	readonly object target;
	readonly float duration;
	readonly GoTweenConfig config;
	float elapsed;
	bool started;

	internal GoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		this.config = config;
	}

	internal override bool TargetGone()
	{
		UnityEngine.Object o = target as UnityEngine.Object;
		return ReferenceEquals(target, null) || (!ReferenceEquals(o, null) && !o);
	}

	internal override void Advance(float dt)
	{
		if (!started)
		{
			started = true;
			foreach (GoTweenConfig.Prop p in config.props) p.Begin(target);
		}
		elapsed += dt;
		int n = config.iterations;
		bool done = n >= 0 && elapsed >= duration * Math.Max(n, 1);
		float t;
		int iteration;
		if (done)
		{
			iteration = Math.Max(n, 1) - 1;
			t = 1f;
		}
		else if (duration <= 0f)
		{
			iteration = 0;
			t = 1f;
		}
		else
		{
			iteration = (int)(elapsed / duration);
			t = (elapsed - iteration * duration) / duration;
		}
		if (config.loopType == GoLoopType.PingPong && iteration % 2 == 1) t = 1f - t;
		float e = Ease(config.easeType, t);
		foreach (GoTweenConfig.Prop p in config.props) p.Apply(target, e);
		if (!done) return;
		Go.removeTween(this);
		if (config.complete != null) config.complete(this);
	}

	static float Ease(GoEaseType type, float t)
	{
		switch (type)
		{
			case GoEaseType.QuadInOut: return t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f;
			case GoEaseType.CubicOut: return 1f - (1f - t) * (1f - t) * (1f - t);
			case GoEaseType.QuartIn: return t * t * t * t;
			case GoEaseType.ElasticIn:
				if (t <= 0f || t >= 1f) return t;
				return -(float)(Math.Pow(2, 10 * t - 10) * Math.Sin((t * 10 - 10.75) * 2 * Math.PI / 3));
			default: return t;
		}
	}
}

public class GoTweenConfig
{
	internal abstract class Prop
	{
		public abstract void Begin(object target);
		public abstract void Apply(object target, float e);
	}

	enum Kind { Scale, LocalPosition, LocalRotation }

	sealed class VectorProp : Prop
	{
		public Kind kind;
		public Vector3 end, from, to;
		public bool relative;

		Vector3 Get(Transform t)
		{
			switch (kind)
			{
				case Kind.Scale: return t.localScale;
				case Kind.LocalPosition: return t.localPosition;
				default: return t.localEulerAngles;
			}
		}

		public override void Begin(object target)
		{
			from = Get(Tr(target));
			to = relative ? from + end : end;
		}

		public override void Apply(object target, float e)
		{
			Vector3 v = from + (to - from) * e;
			Transform t = Tr(target);
			switch (kind)
			{
				case Kind.Scale: t.localScale = v; break;
				case Kind.LocalPosition: t.localPosition = v; break;
				default: t.localEulerAngles = v; break;
			}
		}
	}

	sealed class PathProp : Prop
	{
		public GoSpline path;
		public bool relative;
		Vector3 start;

		public override void Begin(object target) { start = Tr(target).localPosition; }

		public override void Apply(object target, float e)
		{
			Vector3 p = path.getPointOnPath(e);
			Tr(target).localPosition = relative ? start + p : p;
		}
	}

	sealed class FloatProp : Prop
	{
		public string name;
		public float end, from, to;
		public bool relative;
		PropertyInfo property;
		FieldInfo field;

		public override void Begin(object target)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			property = target.GetType().GetProperty(name, flags);
			if (property == null) field = target.GetType().GetField(name, flags);
			from = Convert.ToSingle(property != null ? property.GetValue(target) : field.GetValue(target));
			to = relative ? from + end : end;
		}

		public override void Apply(object target, float e)
		{
			float v = from + (to - from) * e;
			if (property != null) property.SetValue(target, v); else field.SetValue(target, v);
		}
	}

	static Transform Tr(object target) { return ((Component)target).transform; }

	internal readonly List<Prop> props = new List<Prop>();
	internal GoEaseType easeType = GoEaseType.Linear;
	internal int iterations = 1;
	internal GoLoopType loopType = GoLoopType.RestartFromBeginning;
	internal Action<AbstractGoTween> complete;

	GoTweenConfig Add(Kind kind, Vector3 end, bool relative)
	{
		props.Add(new VectorProp { kind = kind, end = end, relative = relative });
		return this;
	}

	public GoTweenConfig scale(Vector3 end, bool isRelative = false) { return Add(Kind.Scale, end, isRelative); }
	public GoTweenConfig scale(float end, bool isRelative = false) { return Add(Kind.Scale, new Vector3(end, end, end), isRelative); }
	public GoTweenConfig localPosition(Vector3 end, bool isRelative = false) { return Add(Kind.LocalPosition, end, isRelative); }
	public GoTweenConfig localRotation(Vector3 endEuler, bool isRelative = false) { return Add(Kind.LocalRotation, endEuler, isRelative); }

	public GoTweenConfig localPositionPath(GoSpline path, bool isRelative = false)
	{
		props.Add(new PathProp { path = path, relative = isRelative });
		return this;
	}

	public GoTweenConfig floatProp(string propertyName, float end, bool isRelative = false)
	{
		props.Add(new FloatProp { name = propertyName, end = end, relative = isRelative });
		return this;
	}

	public GoTweenConfig setEaseType(GoEaseType type) { easeType = type; return this; }

	public GoTweenConfig setIterations(int count, GoLoopType type = GoLoopType.RestartFromBeginning)
	{
		iterations = count;
		loopType = type;
		return this;
	}

	public GoTweenConfig onComplete(Action<AbstractGoTween> handler) { complete += handler; return this; }
}

// A path of straight pieces between its points, walked at an even speed.
public class GoSpline
{
	readonly List<Vector3> nodes;

	/// <summary>
	/// useStraightLines is ignored, and every path here is straight pieces, while GoKit curves a
	/// path of three or more points through them unless that flag is set.
	/// </summary>
	public GoSpline(IList<Vector3> nodes, bool useStraightLines = false)
	{
		this.nodes = new List<Vector3>(nodes);
	}

	public void closePath()
	{
		if (nodes.Count > 1 && nodes[0] != nodes[nodes.Count - 1]) nodes.Add(nodes[0]);
	}

	public Vector3 getPointOnPath(float t)
	{
		if (nodes.Count == 0) return Vector3.zero;
		float total = 0f;
		for (int i = 1; i < nodes.Count; i++) total += Vector3.Distance(nodes[i - 1], nodes[i]);
		if (total <= 0f || t <= 0f) return nodes[0];
		float d = Mathf.Clamp01(t) * total;
		for (int i = 1; i < nodes.Count; i++)
		{
			float len = Vector3.Distance(nodes[i - 1], nodes[i]);
			if (d <= len && len > 0f) return nodes[i - 1] + (nodes[i] - nodes[i - 1]) * (d / len);
			d -= len;
		}
		return nodes[nodes.Count - 1];
	}
}
