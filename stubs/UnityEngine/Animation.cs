// Stand-in for Unity's legacy animation (UnityEngine): Animation, AnimationState, AnimationClip (read from a .anim file), AnimationCurve; states keep time and fire the clips' events, pose nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public struct Keyframe
	{
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
		public int tangentMode { get; set; }
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; tangentMode = 0; }
	}

	[Serializable]
	public class AnimationCurve
	{
		List<Keyframe> k = new List<Keyframe>();
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public AnimationCurve() { }
		public Keyframe[] keys { get { return k.ToArray(); } set { k = (value ?? new Keyframe[0]).OrderBy(x => x.time).ToList(); } }
		public int length => k.Count;
		public Keyframe this[int index] => k[index];
		public int MoveKey(int index, Keyframe key)
		{
			k.RemoveAt(index);
			k.RemoveAll(x => x.time == key.time);
			int i = k.Count(x => x.time < key.time); k.Insert(i, key); return i;
		}
		public float Evaluate(float time)
		{
			if (k.Count == 0) return 0f;
			if (k.Count == 1) return k[0].value;
			float a = k[0].time, b = k[k.Count - 1].time;
			time = Mathf.Clamp(time, a, b);
			int i = 0;
			while (i < k.Count - 2 && time > k[i + 1].time) i++;
			Keyframe k0 = k[i], k1 = k[i + 1];
			float dt = k1.time - k0.time;
			if (dt <= 0f) return k1.value;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;
			float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * k0.value + (s3 - 2 * s2 + s) * k0.outTangent * dt + (-2 * s3 + 3 * s2) * k1.value + (s3 - s2) * k1.inTangent * dt;
		}
		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float t = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, t), new Keyframe(timeEnd, valueEnd, t, 0f));
		}
	}

	public sealed class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; } = "";
		public string stringParameter { get; set; } = "";
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
		public AnimationState animationState { get; internal set; }
	}

	public sealed class AnimationClip : Object
	{
		readonly List<AnimationEvent> evs = new List<AnimationEvent>();
		readonly Dictionary<string, AnimationCurve> curves = new Dictionary<string, AnimationCurve>();
		float len;
		public float length => len;
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
		public AnimationEvent[] events { get { return evs.ToArray(); } set { evs.Clear(); if (value != null) evs.AddRange(value); } }
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			string key = relativePath + "|" + type + "|" + propertyName;
			if (curve == null) curves.Remove(key); else curves[key] = curve;
			len = curves.Values.Select(c => c.length > 0 ? c[c.length - 1].time : 0f).DefaultIfEmpty(0f).Max();
		}
		// A .anim file (Unity's YAML): m_Name, m_SampleRate, m_WrapMode, m_StartTime/m_StopTime and the m_Events entries (time, functionName, data, floatParameter, intParameter).
		internal void Read(string text)
		{
			float start = 0f, stop = 0f; AnimationEvent e = null;
			foreach (var raw in text.Replace("\r", "").Split('\n'))
			{
				var line = raw.Trim(); bool item = line.StartsWith("- ");
				if (item) line = line.Substring(2);
				int colon = line.IndexOf(':');
				if (colon < 0) continue;
				string key = line.Substring(0, colon).Trim(), v = line.Substring(colon + 1).Trim();
				float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f);
				if (item && key == "time") evs.Add(e = new AnimationEvent { time = f });
				else if (key == "m_Name") name = v;
				else if (key == "m_SampleRate") frameRate = f;
				else if (key == "m_WrapMode") wrapMode = (WrapMode)(int)f;
				else if (key == "m_StartTime") start = f;
				else if (key == "m_StopTime") stop = f;
				else if (e != null && key == "functionName") e.functionName = v;
				else if (e != null && key == "data") e.stringParameter = v;
				else if (e != null && key == "floatParameter") e.floatParameter = f;
				else if (e != null && key == "intParameter") e.intParameter = (int)f;
			}
			len = Mathf.Max(len, stop - start);
		}
	}

	public class TrackedReference
	{
		public static implicit operator bool(TrackedReference r) => !ReferenceEquals(r, null);
	}

	public sealed class AnimationState : TrackedReference
	{
		internal Animation owner;
		float baseTime, anchor, spd = 1f; bool on;
		static float Now => Time.time;
		internal AnimationState(Animation owner, AnimationClip clip, string name) { this.owner = owner; this.clip = clip; this.name = name; }
		public AnimationClip clip { get; }
		public string name { get; set; }
		public float length => clip != null ? clip.length : 0f;
		public int layer { get; set; }
		public float weight { get; set; }
		public WrapMode wrapMode { get; set; }
		internal WrapMode Effective => wrapMode != WrapMode.Default ? wrapMode : clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : owner.wrapMode;
		void Rebase() { baseTime = time; anchor = Now; }
		public bool enabled { get { Settle(); return on; } set { Rebase(); on = value; } }
		public float speed { get { return spd; } set { Rebase(); spd = value; } }
		public float time { get { return on ? baseTime + (Now - anchor) * spd : baseTime; } set { baseTime = value; anchor = Now; } }
		internal void Settle()
		{
			if (!on) return;
			WrapMode m = Effective;
			if (m == WrapMode.Loop || m == WrapMode.PingPong || m == WrapMode.ClampForever) return;
			float t = time;
			if ((spd >= 0f && t >= length) || (spd < 0f && t <= 0f)) { on = false; ended = true; baseTime = 0f; weight = 0f; }
		}

		// the clip's events passed since the last frame (from the start after Play); a clip that ended in between fires up to its end
		float fired = -1f; bool ended;
		internal void Restart() { fired = -1f; ended = false; }
		internal void FireEvents()
		{
			if (!on && !ended || clip == null) return;
			float len = length, t = on ? Math.Max(0f, time) : len;
			bool loop = Effective == WrapMode.Loop || Effective == WrapMode.PingPong;
			if (!loop || len <= 0f) t = Math.Min(t, len);
			ended = false;
			var due = new List<AnimationEvent>();
			for (int k = loop && len > 0f ? (int)(Math.Max(fired, 0f) / len) : 0; k <= (loop && len > 0f ? (int)(t / len) : 0) && due.Count < 100; k++)
				due.AddRange(clip.events.Where(e => fired < k * len + e.time && k * len + e.time <= t));
			fired = t;
			foreach (var e in due) owner.Send(e, this);
		}
	}

	public sealed class Animation : Behaviour
	{
		readonly List<AnimationState> list = new List<AnimationState>();
		// the inspector's Animations (in a prefab "m_Animations[i]"): the clips become states on first use, in copies too
		AnimationClip[] m_Animations;
		[NonSerialized] bool made;
		List<AnimationState> states
		{
			get
			{
				if (!made) { made = true; foreach (var c in m_Animations ?? new AnimationClip[0]) if (c != null) AddClip(c, c.name); }
				return list;
			}
		}
		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
		public bool isPlaying => states.Any(s => s.enabled);
		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.enabled; }
		public AnimationClip GetClip(string name) => this[name]?.clip;
		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) return;
			RemoveClip(newName);
			states.Add(new AnimationState(this, clip, newName));
			if (clip.events.Length > 0 && !withEvents.Contains(this)) withEvents.Add(this);
		}

		// each frame after Update: the events of the playing clips go to the scripts on this object, the argument by the method's parameter
		static readonly List<Animation> withEvents = new List<Animation>();
		internal static void FireAll()
		{
			withEvents.RemoveAll(a => a.destroyed);
			foreach (var a in withEvents.ToList())
				if (a.enabled && a.gameObject.activeInHierarchy) foreach (var s in a.states.ToList()) s.FireEvents();
		}
		internal static void Clear() => withEvents.Clear();
		internal void Send(AnimationEvent e, AnimationState s)
		{
			e.animationState = s;
			bool received = false;
			foreach (var b in gameObject.components.OfType<MonoBehaviour>().Where(b => !b.destroyed).ToList())
			{
				var m = b.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == e.functionName && x.GetParameters().Length <= 1);
				if (m == null) continue;
				received = true;
				Type p = m.GetParameters().Length == 0 ? null : m.GetParameters()[0].ParameterType;
				object arg = p == null ? null : p == typeof(string) ? e.stringParameter : p == typeof(float) ? e.floatParameter : p == typeof(int) ? e.intParameter
					: p == typeof(AnimationEvent) ? e : (object)e.objectReferenceParameter;
				Runtime.Call(b, m, p == null ? null : new[] { arg });
			}
			if (!received) Debug.LogError("'" + gameObject.name + "' AnimationEvent '" + e.functionName + "' has no receiver! Are you missing a component?");
		}
		public void RemoveClip(string name) { states.RemoveAll(s => s.name == name); }
		AnimationState Default() { if (clip != null && !states.Any(s => s.clip == clip)) AddClip(clip, clip.name); return states.FirstOrDefault(s => s.clip == clip); }
		public bool Play() => Play(PlayMode.StopSameLayer);
		public bool Play(PlayMode mode) { var s = Default(); return s != null && Play(s.name, mode); }
		public bool Play(string name) => Play(name, PlayMode.StopSameLayer);
		public bool Play(string name, PlayMode mode)
		{
			var s = this[name];
			if (s == null) { Debug.Log("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
			bool was = s.enabled;
			foreach (var o in states) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) { o.enabled = false; o.time = 0f; }
			if (!was) { s.time = 0f; s.Restart(); }
			s.enabled = true; s.weight = 1f;
			return true;
		}
		public void CrossFade(string name) => CrossFade(name, 0.3f, PlayMode.StopSameLayer);
		public void CrossFade(string name, float fadeLength) => CrossFade(name, fadeLength, PlayMode.StopSameLayer);
		/// <summary>
		/// Ignores fadeLength. The named state starts at once with full weight, and the others in
		/// its layer (or all of them, for StopAll) stop at once, whereas Unity blends their weights
		/// over fadeLength seconds.
		/// </summary>
		public void CrossFade(string name, float fadeLength, PlayMode mode) => Play(name, mode);
		public void Stop() { foreach (var s in states) { s.enabled = false; s.time = 0f; } }
		public void Stop(string name) { var s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
	}
}
