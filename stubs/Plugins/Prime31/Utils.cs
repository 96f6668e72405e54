// Stand-in for Prime31's Utils (namespace Prime31): logObject writes an object's public fields to the log as JSON.
using System.Text.Json;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static void logObject(object obj)
		{
			Debug.Log(obj == null ? "null" : JsonSerializer.Serialize(obj, obj.GetType(), options));
		}
	}
}
