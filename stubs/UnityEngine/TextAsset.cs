// Stand-in for Unity's TextAsset (UnityEngine): a text or binary file's content.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;

		public TextAsset() : this("", new byte[0]) { }
		internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }

		public string text => Encoding.UTF8.GetString(data);
		public byte[] bytes => data;
	}
}
