// Stand-in for Unity's rendering types (UnityEngine): renderers, meshes, materials, shaders, textures, lights, text; they keep state and draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34, ATC_RGB4 = 35, ATC_RGBA8 = 36 }
	public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7, ARGB2101010 = 8, DefaultHDR = 9, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15, R8 = 16 }
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		bool instanced;
		public bool enabled { get; set; } = true;
		public virtual Bounds bounds
		{
			get
			{
				var mf = GetComponent<MeshFilter>();
				var b = mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
				return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, transform.lossyScale));
			}
		}
		public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { sharedMaterials = new[] { value }; } }
		public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = value ?? new Material[0]; instanced = false; } }
		public Material material { get { var m = materials; return m.Length > 0 ? m[0] : null; } set { sharedMaterial = value; instanced = true; } }
		public Material[] materials
		{
			get
			{
				if (!instanced) { shared = shared.Select(m => m != null ? new Material(m) { name = m.name + " (Instance)" } : null).ToArray(); instanced = true; }
				return (Material[])shared.Clone();
			}
			set { sharedMaterials = value; instanced = true; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
		public override Bounds bounds => sharedMesh != null ? new Bounds(transform.TransformPoint(sharedMesh.bounds.center), Vector3.Scale(sharedMesh.bounds.size, transform.lossyScale)) : base.bounds;
	}
	public class MeshFilter : Component
	{
		Mesh shared;
		public Mesh sharedMesh { get { return shared; } set { shared = value; } }
	}
	public sealed class Mesh : Object
	{
		public Bounds bounds { get; set; }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();
		/// <summary>
		/// Any non-empty name gives a shader here, made and cached on first use, while Unity's
		/// Shader.Find returns null for a shader it does not know.
		/// </summary>
		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			Shader s;
			if (!known.TryGetValue(name, out s) || !s) known[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		Shader sh; int queue = -1;
		public Material(Material source) { sh = source.sh; queue = source.queue; name = source.name; foreach (var kv in source.props) props[kv.Key] = kv.Value; }
		internal Material() { name = ""; }
		public Shader shader { get { return sh; } set { sh = value; } }
		/// <summary>
		/// An unset queue reads as 2000 whatever the shader, whereas Unity reports the queue of the
		/// assigned shader.
		/// </summary>
		public int renderQueue { get { return queue >= 0 ? queue : 2000; } set { queue = value; } }
		T Get<T>(string n, T def) { object v; return props.TryGetValue(n, out v) && v is T t ? t : def; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		/// <summary>
		/// True for any name set on this material and always for _Color and _MainTex, while Unity
		/// answers from the shader's property list.
		/// </summary>
		public bool HasProperty(string n) => props.ContainsKey(n) || n == "_Color" || n == "_MainTex";
		public void SetColor(string n, Color c) { props[n] = c; }
		public Color GetColor(string n) => Get(n, Color.white);
		public void SetFloat(string n, float f) { props[n] = f; }
		public void SetTexture(string n, Texture t) { props[n] = t; }
		public Texture GetTexture(string n) => Get<Texture>(n, null);
		public void SetTextureOffset(string n, Vector2 v) { props[n + "_ST_offset"] = v; }
		public void SetTextureScale(string n, Vector2 v) { props[n + "_ST_scale"] = v; }
	}

	public class Texture : Object
	{
		protected int w, h;
		public virtual int width { get { return w; } set { w = value; } }
		public virtual int height { get { return h; } set { h = value; } }
	}

	public class Texture2D : Texture
	{
		Color[] px;
		internal Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { w = width; h = height; this.format = format; mipmapCount = mipmap ? 1 + (int)Math.Log(Math.Max(1, Math.Max(width, height)), 2) : 1; px = new Color[w * h]; }
		public TextureFormat format { get; private set; }
		public int mipmapCount { get; private set; }
		public Color GetPixel(int x, int y) => px.Length == 0 ? Color.clear : px[Math.Min(Math.Max(y, 0), h - 1) * w + Math.Min(Math.Max(x, 0), w - 1)];
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) px[y * w + x] = c; }
		/// <summary>
		/// Does nothing here, while in Unity it uploads the pixel changes to the GPU.
		/// </summary>
		public void Apply() { }
		public void ReadPixels(Rect source, int destX, int destY) => ReadPixels(source, destX, destY, true);
		/// <summary>
		/// Fills the whole source area with one color, the active render texture's stored contents
		/// or black, and ignores recalculateMipMaps, whereas Unity copies the real pixels it reads.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			Color fill = RenderTexture.active != null ? RenderTexture.active.contents : Color.black;
			for (int j = 0; j < (int)source.height; j++) for (int i = 0; i < (int)source.width; i++) SetPixel(destX + i, destY + j, fill);
		}
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = h - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < w; x++) { Color32 c = px[y * w + x]; raw.WriteByte(c.r); raw.WriteByte(c.g); raw.WriteByte(c.b); raw.WriteByte(c.a); }
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			var o = new MemoryStream();
			o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new byte[13]; Be(ihdr, 0, w); Be(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 6;
			Chunk(o, "IHDR", ihdr); Chunk(o, "IDAT", z.ToArray()); Chunk(o, "IEND", new byte[0]);
			return o.ToArray();
		}
		/// <summary>
		/// Reads only 8-bit, non-interlaced PNG and returns false for anything else, including
		/// JPEG, which Unity's LoadImage also accepts.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 33 || data[0] != 137 || data[1] != 80 || data[2] != 78 || data[3] != 71) return false;
			int pw = 0, ph = 0, depth = 0, type = 0, lace = 0; var idat = new MemoryStream(); byte[] pal = null, trns = null;
			for (int p = 8; p + 8 <= data.Length;)
			{
				int len = (data[p] << 24) | (data[p + 1] << 16) | (data[p + 2] << 8) | data[p + 3];
				string t = System.Text.Encoding.ASCII.GetString(data, p + 4, 4);
				if (len < 0 || p + 12 + len > data.Length) return false;
				if (t == "IHDR") { pw = BeRead(data, p + 8); ph = BeRead(data, p + 12); depth = data[p + 16]; type = data[p + 17]; lace = data[p + 20]; }
				else if (t == "PLTE") pal = data.Skip(p + 8).Take(len).ToArray();
				else if (t == "tRNS") trns = data.Skip(p + 8).Take(len).ToArray();
				else if (t == "IDAT") idat.Write(data, p + 8, len);
				p += 12 + len;
			}
			int ch = type == 0 ? 1 : type == 2 ? 3 : type == 3 ? 1 : type == 4 ? 2 : type == 6 ? 4 : 0;
			if (depth != 8 || ch == 0 || lace != 0 || pw <= 0 || ph <= 0) return false;
			var raw = new MemoryStream();
			idat.Position = 0;
			try { using (var zs = new ZLibStream(idat, CompressionMode.Decompress)) zs.CopyTo(raw); } catch (InvalidDataException) { return false; }
			byte[] r = raw.ToArray(); int stride = pw * ch;
			if (r.Length < (stride + 1) * ph) return false;
			var cur = new byte[stride]; var prev = new byte[stride]; var res = new Color[pw * ph];
			for (int y = 0; y < ph; y++)
			{
				int f = r[y * (stride + 1)];
				for (int i = 0; i < stride; i++)
				{
					int a = i >= ch ? cur[i - ch] : 0, b = prev[i], c = i >= ch ? prev[i - ch] : 0, x = r[y * (stride + 1) + 1 + i];
					int pa = Math.Abs(b - c), pb = Math.Abs(a - c), pc = Math.Abs(a + b - 2 * c);
					cur[i] = (byte)(x + (f == 1 ? a : f == 2 ? b : f == 3 ? (a + b) / 2 : f == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? b : c) : 0));
				}
				for (int x = 0; x < pw; x++)
				{
					int o = x * ch; Color32 c;
					if (type == 0) c = new Color32(cur[o], cur[o], cur[o], 255);
					else if (type == 4) c = new Color32(cur[o], cur[o], cur[o], cur[o + 1]);
					else if (type == 3) { int k = cur[o]; c = pal != null && k * 3 + 2 < pal.Length ? new Color32(pal[k * 3], pal[k * 3 + 1], pal[k * 3 + 2], trns != null && k < trns.Length ? trns[k] : (byte)255) : new Color32(0, 0, 0, 255); }
					else c = new Color32(cur[o], cur[o + 1], cur[o + 2], ch == 4 ? cur[o + 3] : (byte)255);
					res[(ph - 1 - y) * pw + x] = c;
				}
				var tmp = prev; prev = cur; cur = tmp;
			}
			w = pw; h = ph; px = res;
			return true;
		}
		static void Be(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }
		static int BeRead(byte[] b, int o) => (b[o] << 24) | (b[o + 1] << 16) | (b[o + 2] << 8) | b[o + 3];
		static void Chunk(Stream o, string type, byte[] d)
		{
			var b = new byte[4]; Be(b, 0, d.Length); o.Write(b, 0, 4);
			var td = System.Text.Encoding.ASCII.GetBytes(type).Concat(d).ToArray(); o.Write(td, 0, td.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte x in td) { crc ^= x; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1; }
			Be(b, 0, (int)~crc); o.Write(b, 0, 4);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		internal Color contents = Color.clear;
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { w = width; h = height; this.depth = depth; this.format = format; }
		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }
		/// <summary>
		/// Never becomes true in this stub, which has no Create, while in Unity it is true once the
		/// texture exists on the GPU.
		/// </summary>
		public bool isCreated { get; private set; }
		public void Release() { isCreated = false; }
		/// <summary>
		/// Makes a new texture on each call, while Unity hands out pooled textures that
		/// ReleaseTemporary gives back.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height) => new RenderTexture(width, height, 0);
	}

	public class Camera : Behaviour
	{
		public static Camera current { get; private set; }
		public static Camera main => allCameras.FirstOrDefault(c => c.CompareTag("MainCamera"));
		public static Camera mainCamera => main;
		public static Camera[] allCameras => FindObjectsOfType<Camera>().Where(c => c.enabled).OrderBy(c => c.depth).ToArray();
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
		public RenderTexture targetTexture { get; set; }
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		float? aspectSet;
		public float aspect { get { return aspectSet ?? (pixelHeight > 0 ? pixelWidth / pixelHeight : 1f); } set { aspectSet = value; } }
		public Rect pixelRect
		{
			get
			{
				float sw = targetTexture != null ? targetTexture.width : Screen.width, sh = targetTexture != null ? targetTexture.height : Screen.height;
				Rect r = rect;
				float x0 = Mathf.Clamp01(r.xMin), y0 = Mathf.Clamp01(r.yMin), x1 = Mathf.Clamp01(r.xMax), y1 = Mathf.Clamp01(r.yMax);
				return new Rect(x0 * sw, y0 * sh, (x1 - x0) * sw, (y1 - y0) * sh);
			}
			set
			{
				float sw = targetTexture != null ? targetTexture.width : Screen.width, sh = targetTexture != null ? targetTexture.height : Screen.height;
				rect = new Rect(value.x / sw, value.y / sh, value.width / sw, value.height / sh);
			}
		}
		public float pixelWidth => pixelRect.width;
		public float pixelHeight => pixelRect.height;
		Vector2 HalfExtent(float dist) { float hh = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f) * dist; return new Vector2(hh * aspect, hh); }
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 he = HalfExtent(l.z);
			return new Vector3(l.x / he.x * 0.5f + 0.5f, l.y / he.y * 0.5f + 0.5f, l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector2 he = HalfExtent(v.z);
			return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2f * he.x, (v.y - 0.5f) * 2f * he.y, v.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { Rect r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
		public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
		public Ray ViewportPointToRay(Vector3 v)
		{
			Vector3 o = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.forward : o - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
		/// <summary>
		/// Draws nothing: it only stores the background color as the target texture's contents when
		/// clearing to a solid color, and ReadPixels then copies that color.
		/// </summary>
		public void Render()
		{
			var prev = current; current = this;
			if (targetTexture != null && clearFlags == CameraClearFlags.SolidColor) targetTexture.contents = backgroundColor;
			current = prev;
		}
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float shadowStrength { get; set; } = 1f;
	}
	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
		public Material material { get; set; }
	}
	public class GUIElement : Behaviour { }
	public sealed class GUILayer : Behaviour { }
	public sealed class GUIText : GUIElement
	{
		public string text { get; set; } = "";
		Material mat;
		// never null, as in Unity: the font's material until one is assigned
		public Material material { get => mat ?? (mat = font != null && font.material != null ? font.material : new Material { name = "Font Material" }); set => mat = value; }
		public Font font { get; set; }
	}
	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	public sealed class RenderSettings
	{
		public static bool fog { get; set; }
	}
	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
