// Stand-in for Unity's audio (UnityEngine): AudioSource, AudioClip, AudioListener keep state and play time, and sound nothing.
namespace UnityEngine
{

	public sealed class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; } = 1;
		public int frequency { get; private set; } = 44100;
		public float length => frequency > 0 ? (float)samples / frequency : 0f;
		// a .wav file: its length from the RIFF header (format chunk, data chunk size)
		internal void Read(byte[] b)
		{
			if (b.Length < 12 || System.Text.Encoding.ASCII.GetString(b, 0, 4) != "RIFF") return;
			int bytesPerFrame = 0;
			for (int at = 12; at + 8 <= b.Length; at += 8 + ((System.BitConverter.ToInt32(b, at + 4) + 1) & ~1))
			{
				string id = System.Text.Encoding.ASCII.GetString(b, at, 4);
				if (id == "fmt ") { channels = System.BitConverter.ToInt16(b, at + 10); frequency = System.BitConverter.ToInt32(b, at + 12); bytesPerFrame = System.BitConverter.ToInt16(b, at + 20); }
				else if (id == "data" && bytesPerFrame > 0) samples = System.BitConverter.ToInt32(b, at + 4) / bytesPerFrame;
			}
		}
	}

	public sealed class AudioSource : Behaviour
	{
		AudioClip clp; bool playing, paused; float start, pausedAt, oneShotEnd, vol = 1f;
		static float Now => Time.realtimeSinceStartup;
		public AudioClip clip { get { return clp; } set { if (clp != value) playing = false; clp = value; } }
		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public float pan { get; set; }
		float Elapsed => (Now - start) * Mathf.Abs(pitch);
		bool Running => playing && clp != null && (loop || Elapsed < clp.length);
		public bool isPlaying => (paused ? false : Running) || Now < oneShotEnd;
		public float time
		{
			get
			{
				if (!playing || clp == null) return 0f;
				float e = paused ? pausedAt : Elapsed;
				return loop && clp.length > 0f ? Mathf.Repeat(e, clp.length) : Mathf.Min(e, clp.length);
			}
			set { if (paused) pausedAt = value; else start = Now - value / Mathf.Max(Mathf.Abs(pitch), 1e-6f); }
		}
		public void Play()
		{
			if (clp == null) return;
			if (paused) { paused = false; time = pausedAt; return; }
			playing = true; start = Now;
		}
		public void Stop() { playing = paused = false; oneShotEnd = 0f; }
		public void Pause() { if (Running && !paused) { pausedAt = Elapsed; paused = true; } }
		public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
		public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) oneShotEnd = Mathf.Max(oneShotEnd, Now + c.length / Mathf.Max(Mathf.Abs(pitch), 1e-6f)); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip == null) return;
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			var s = go.AddComponent<AudioSource>();
			s.clip = clip; s.volume = volume; s.Play();
			Destroy(go, clip.length);
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
