// Stand-in for Unity's SystemInfo (UnityEngine): a plain device; the unique id is derived from the data folder so it stays the same for it.
using System.Linq;
using System.Security.Cryptography;
using System.Text;
namespace UnityEngine
{
	public sealed class SystemInfo
	{
		static bool Phone => Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
		public static string deviceUniqueIdentifier
		{
			get
			{
				using (var sha = SHA1.Create())
					return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(Application.persistentDataPath)).Select(b => b.ToString("x2")));
			}
		}
		public static string deviceModel => Phone ? "StandIn Phone" : "StandIn PC";
		public static string deviceName => "standin";
		public static DeviceType deviceType => Phone ? DeviceType.Handheld : DeviceType.Desktop;
		public static string operatingSystem => Application.platform == RuntimePlatform.Android ? "Android OS 4.4.2 / API-19" : Application.platform == RuntimePlatform.IPhonePlayer ? "iPhone OS 8.1" : "Linux 3.10 64bit";
		public static string processorType => "StandIn CPU";
		/// <summary>
		/// These hardware figures are fixed constants here, unlike Unity, which reads them from the
		/// running device.
		/// </summary>
		public static int processorCount => 4;
		public static int systemMemorySize => 2048;
		public static int graphicsMemorySize => 512;
		public static string graphicsDeviceName => "StandIn GPU";
		public static string graphicsDeviceVendor => "StandIn";
		public static int graphicsDeviceID => 0;
		public static int graphicsDeviceVendorID => 0;
		public static string graphicsDeviceVersion => "OpenGL ES 2.0";
		public static int graphicsShaderLevel => 30;
		public static int graphicsPixelFillrate => -1;
		public static bool supportsShadows => true;
		public static bool supportsRenderTextures => true;
		public static bool supportsImageEffects => true;
		public static bool supportsVertexPrograms => true;
		public static int supportedRenderTargetCount => 1;
		public static bool supportsAccelerometer => Phone;
		public static bool supportsGyroscope => false;
		public static bool supportsLocationService => Phone;
		public static bool supportsVibration => Phone;
		/// <summary>
		/// Only these five formats report support on every platform, while Unity answers for the
		/// actual graphics device.
		/// </summary>
		public static bool SupportsRenderTextureFormat(RenderTextureFormat format) => format == RenderTextureFormat.ARGB32 || format == RenderTextureFormat.Default || format == RenderTextureFormat.Depth || format == RenderTextureFormat.RGB565 || format == RenderTextureFormat.ARGB4444;
	}
}
