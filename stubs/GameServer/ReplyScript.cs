// Stand-in for the game server, not rebuilt: the reply script. For a request (ID, SubID), the packets to send back,
// each a revPck class of the game with field values (or raw values), encoded with the game's own sendPacket. Format: see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public sealed class ReplyScript
{
	public sealed class Reply
	{
		public byte Id, SubId;
		public Type Class;
		public List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();
		public int Line;
	}

	static readonly Assembly Game = typeof(sendPacket).Assembly;

	readonly Dictionary<int, List<Reply>> rules = new Dictionary<int, List<Reply>>();

	/// <summary>Parses the script; "$PORT" in it stands for the stand-in's port. Throws FormatException naming the line.</summary>
	public ReplyScript(string text, int port)
	{
		List<Reply> current = null;
		Reply last = null;
		string[] lines = text.Replace("$PORT", port.ToString(CultureInfo.InvariantCulture)).Split('\n');
		for (int n = 1; n <= lines.Length; n++)
		{
			List<string> words = Words(lines[n - 1], n);
			if (words.Count == 0) continue;
			try
			{
				switch (words[0])
				{
					case "on":
						if (words.Count != 3) throw new FormatException("on <ID> <SubID>");
						int key = Key(Id(words[1]), SubId(words[1], words[2]));
						if (!rules.TryGetValue(key, out current)) rules[key] = current = new List<Reply>();
						last = null;
						break;
					case "reply":
						if (current == null) throw new FormatException("reply before any 'on'");
						if (words.Count < 4) throw new FormatException("reply <ID> <SubID> <revPckClass> field=value ...");
						last = new Reply { Id = Id(words[1]), SubId = SubId(words[1], words[2]), Line = n };
						if (words[3] != "raw") last.Class = Game.GetType(words[3]) ?? throw new FormatException("no class " + words[3] + " in the game");
						AddFields(last, words.Skip(4), n);
						Encode(last);
						current.Add(last);
						break;
					default:
						if (last == null || !words[0].Contains('=')) throw new FormatException("expected 'on', 'reply' or field=value after a reply");
						AddFields(last, words, n);
						Encode(last);
						break;
				}
			}
			catch (FormatException e) when (!e.Message.StartsWith("line "))
			{
				throw new FormatException("line " + n + ": " + e.Message);
			}
		}
	}

	/// <summary>The encoded reply bodies for a request, or null when the script has no rule for it.</summary>
	public List<byte[]> Answer(byte id, byte subId)
	{
		List<Reply> replies;
		if (!rules.TryGetValue(Key(id, subId), out replies)) return null;
		return replies.Select(Encode).ToList();
	}

	static int Key(byte id, byte subId) => (id << 8) | subId;

	static void AddFields(Reply reply, IEnumerable<string> words, int line)
	{
		foreach (string w in words)
		{
			int eq = w.IndexOf('=');
			if (eq <= 0) throw new FormatException("field=value expected, not " + w);
			reply.Fields.Add(new KeyValuePair<string, string>(w.Substring(0, eq), w.Substring(eq + 1)));
		}
	}

	// Whitespace-separated words; "..." keeps spaces (\" and \\ inside); # starts a comment outside quotes.
	static List<string> Words(string line, int n)
	{
		var words = new List<string>();
		var sb = new StringBuilder();
		bool quoted = false, any = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (quoted)
			{
				if (c == '\\' && i + 1 < line.Length) sb.Append(line[++i]);
				else if (c == '"') quoted = false;
				else sb.Append(c);
			}
			else if (c == '"') { quoted = true; any = true; }
			else if (c == '#') break;
			else if (char.IsWhiteSpace(c)) { if (any) words.Add(sb.ToString()); sb.Clear(); any = false; }
			else { sb.Append(c); any = true; }
		}
		if (quoted) throw new FormatException("line " + n + ": unclosed quote");
		if (any) words.Add(sb.ToString());
		return words;
	}

	// An id: a number, or a constant of the game's PacketID (e.g. SessionLogin).
	static byte Id(string word)
	{
		byte b;
		if (byte.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out b)) return b;
		return Constant("PacketID", word);
	}

	// A sub id: a number, Class.Name (e.g. RankdSubID.Rank), or a name of <ID>SubID (e.g. UserInfo for SessionLogin).
	static byte SubId(string idWord, string word)
	{
		byte b;
		if (byte.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out b)) return b;
		int dot = word.LastIndexOf('.');
		if (dot > 0) return Constant(word.Substring(0, dot), word.Substring(dot + 1));
		return Constant(idWord + "SubID", word);
	}

	static byte Constant(string className, string name)
	{
		Type t = Game.GetType(className) ?? throw new FormatException("no id class " + className + " in the game");
		FieldInfo f = t.GetField(name, BindingFlags.Public | BindingFlags.Static) ?? throw new FormatException("no id " + className + "." + name);
		return Convert.ToByte(f.GetValue(null));
	}

	// Builds the revPck object with the script's values and encodes it: ID, SubID, then the fields (sendPacket.makeSendPacket).
	// A raw reply (for a parser that reads the packet value by value) writes its values in order, each "Type=value" by sendPacket.Insert<Type>.
	static byte[] Encode(Reply reply)
	{
		if (reply.Class == null)
		{
			var raw = new sendPacket(reply.Id, reply.SubId);
			foreach (var kv in reply.Fields)
			{
				MethodInfo insert = typeof(sendPacket).GetMethod("Insert" + kv.Key) ?? throw new FormatException("no sendPacket.Insert" + kv.Key);
				insert.Invoke(raw, new[] { Parse(insert.GetParameters()[0].ParameterType, kv.Value, kv.Key) });
			}
			return raw.Data;
		}
		object obj = Activator.CreateInstance(reply.Class);
		var given = new HashSet<string>();
		foreach (var kv in reply.Fields)
		{
			Set(obj, kv.Key, kv.Value);
			given.Add(kv.Key);
		}
		FillLengths(obj, "", given);
		var pck = new sendPacket(reply.Id, reply.SubId);
		pck.makeSendPacket(obj);
		return pck.Data;
	}

	// path: field, field[index], field.sub, combined (e.g. DaughterList[0].strName).
	static void Set(object obj, string path, string value)
	{
		string[] parts = path.Split('.');
		for (int i = 0; i < parts.Length; i++)
		{
			string part = parts[i];
			int index = -1;
			int br = part.IndexOf('[');
			if (br >= 0)
			{
				if (!part.EndsWith("]") || !int.TryParse(part.Substring(br + 1, part.Length - br - 2), out index) || index < 0)
					throw new FormatException("bad index in " + path);
				part = part.Substring(0, br);
			}
			FieldInfo f = obj.GetType().GetField(part) ?? throw new FormatException("no field " + part + " in " + obj.GetType().Name);
			bool lastPart = i == parts.Length - 1;
			if (index < 0)
			{
				if (lastPart) { f.SetValue(obj, Parse(f.FieldType, value, path)); return; }
				object inner = f.GetValue(obj);
				if (inner == null) f.SetValue(obj, inner = Activator.CreateInstance(f.FieldType));
				obj = inner;
				continue;
			}
			if (f.FieldType.IsArray)
			{
				Array a = (Array)f.GetValue(obj);
				if (a == null || index >= a.Length)
				{
					Array grown = Array.CreateInstance(f.FieldType.GetElementType(), index + 1);
					if (a != null) Array.Copy(a, grown, a.Length);
					f.SetValue(obj, a = grown);
				}
				Type et = f.FieldType.GetElementType();
				if (lastPart) { a.SetValue(Parse(et, value, path), index); return; }
				if (a.GetValue(index) == null) a.SetValue(Activator.CreateInstance(et), index);
				obj = a.GetValue(index);
			}
			else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)f.GetValue(obj);
				if (list == null) f.SetValue(obj, list = (IList)Activator.CreateInstance(f.FieldType));
				Type et = f.FieldType.GetGenericArguments()[0];
				while (list.Count <= index) list.Add(et == typeof(string) ? "" : Activator.CreateInstance(et));
				if (lastPart) { list[index] = Parse(et, value, path); return; }
				obj = list[index];
			}
			else throw new FormatException(part + " is not a list or array");
		}
	}

	static object Parse(Type t, string value, string path)
	{
		try
		{
			if (t == typeof(string)) return value;
			if (t == typeof(Vector3))
			{
				float[] v = value.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
				return new Vector3(v[0], v[1], v[2]);
			}
			if (t.IsEnum) return Enum.Parse(t, value);
			return Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
		}
		catch (Exception e) when (e is FormatException || e is OverflowException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			throw new FormatException(path + "=" + value + " is not a " + t.Name);
		}
	}

	// The field before a string gives its width, the field before a list its count (as revPacket.makeClass reads them):
	// when the script does not give that field, it is filled from the string's UTF-8 length or the list's count.
	static void FillLengths(object obj, string prefix, HashSet<string> given)
	{
		FieldInfo[] fields = obj.GetType().GetFields();
		for (int i = 0; i < fields.Length; i++)
		{
			FieldInfo f = fields[i];
			object value = f.GetValue(obj);
			FieldInfo before = i > 0 ? fields[i - 1] : null;
			bool counter = before != null && !given.Contains(prefix + before.Name)
				&& (before.FieldType == typeof(byte) || before.FieldType == typeof(short) || before.FieldType == typeof(int));
			if (f.FieldType == typeof(string))
			{
				if (counter && before.FieldType != typeof(int)) before.SetValue(obj, Convert.ChangeType(Encoding.UTF8.GetByteCount((string)value ?? ""), before.FieldType));
			}
			else if (value is IList list && !f.FieldType.IsArray)
			{
				if (counter) before.SetValue(obj, Convert.ChangeType(list.Count, before.FieldType));
				for (int k = 0; k < list.Count; k++)
					if (list[k] != null && !(list[k] is string)) FillLengths(list[k], prefix + f.Name + "[" + k + "].", given);
			}
			else if (value is Array array)
			{
				for (int k = 0; k < array.Length; k++)
					if (array.GetValue(k) is object item && !f.FieldType.GetElementType().IsPrimitive) FillLengths(item, prefix + f.Name + "[" + k + "].", given);
			}
			else if (value != null && f.FieldType.IsClass && f.FieldType != typeof(string))
				FillLengths(value, prefix + f.Name + ".", given);
		}
	}
}
