// Stand-in for Unity's Shuriken particles (UnityEngine): ParticleSystem keeps its settings, play time and the particles the code sets; draws nothing.
using System.Collections.Generic;
using System.Linq;
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
			public float lifetime { get; set; }
			public float startLifetime { get; set; }
			public float size { get; set; }
		}
		readonly List<KeyValuePair<float, Particle>> emitted = new List<KeyValuePair<float, Particle>>();
		bool playing, paused; float baseTime, anchor;
		static float Now => Time.time;
		public float duration { get; internal set; } = 5f;
		public bool loop { get; set; } = true;
		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public float gravityModifier { get; set; }
		public float emissionRate { get; set; } = 10f;
		public float playbackSpeed { get; set; } = 1f;
		float Raw => playing && !paused ? baseTime + (Now - anchor) * playbackSpeed : baseTime;
		bool Emitting => playing && (loop || Raw < duration);
		public bool isPlaying => playing && !paused && (Emitting || particleCount > 0);
		public float time
		{
			get { float t = Raw; return loop ? Mathf.Repeat(t, duration) : Mathf.Min(t, duration); }
			set { baseTime = value; anchor = Now; }
		}
		IEnumerable<ParticleSystem> Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) { foreach (var p in Systems(withChildren)) { p.baseTime = 0f; p.playing = p.paused = false; } }
		public void Clear() => Clear(true);
		public void Clear(bool withChildren) { foreach (var p in Systems(withChildren)) p.emitted.Clear(); }
		public bool IsAlive() => IsAlive(true);
		public bool IsAlive(bool withChildren) => Systems(withChildren).Any(p => p.Emitting || p.particleCount > 0);
		/// <summary>
		/// Particles exist only where SetParticles put them, and they never move; this stub emits
		/// none at emissionRate, while Unity spawns, moves and draws them.
		/// </summary>
		List<Particle> Alive() { float n = Now; emitted.RemoveAll(e => n - e.Key >= e.Value.startLifetime); return emitted.Select(e => { var p = e.Value; p.lifetime = p.startLifetime - (n - e.Key); return p; }).ToList(); }
		public int particleCount => Alive().Count;
		public int GetParticles(Particle[] particles) { var a = Alive(); int n = System.Math.Min(a.Count, particles.Length); for (int i = 0; i < n; i++) particles[i] = a[i]; return n; }
		public void SetParticles(Particle[] particles, int size) { float n = Now; emitted.Clear(); for (int i = 0; i < size; i++) emitted.Add(new KeyValuePair<float, Particle>(n - (particles[i].startLifetime - particles[i].lifetime), particles[i])); }
	}

	public sealed class ParticleSystemRenderer : Renderer { }
}
