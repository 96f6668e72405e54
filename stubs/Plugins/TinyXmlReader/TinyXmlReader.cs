// Stand-in for TinyXmlReader: a small XML pull reader; Read() steps tag by tag (a self-closing tag reads as opening then closing).
using System.Collections.Generic;
using System.Net;

public class TinyXmlReader
{
	readonly string xml;
	int idx;
	bool closePending;
	readonly Dictionary<string, string> attributes = new Dictionary<string, string>();

	public string tagName = "";
	public bool isOpeningTag;
	public string content = "";

	public TinyXmlReader(string newXmlString)
	{
		xml = newXmlString ?? "";
	}

	public bool Read()
	{
		if (closePending)
		{
			closePending = false;
			isOpeningTag = false;
			content = "";
			attributes.Clear();
			return true;
		}
		while (true)
		{
			int start = xml.IndexOf('<', idx);
			if (start < 0)
			{
				idx = xml.Length;
				return false;
			}
			if (string.CompareOrdinal(xml, start, "<!--", 0, 4) == 0)
			{
				idx = Skip(xml.IndexOf("-->", start + 4), 3);
				continue;
			}
			if (string.CompareOrdinal(xml, start, "<![CDATA[", 0, 9) == 0)
			{
				idx = Skip(xml.IndexOf("]]>", start + 9), 3);
				continue;
			}
			int end = TagEnd(start + 1);
			if (end < 0)
			{
				idx = xml.Length;
				return false;
			}
			idx = end + 1;
			if (xml[start + 1] == '?' || xml[start + 1] == '!')
				continue;
			ParseTag(xml.Substring(start + 1, end - start - 1));
			return true;
		}
	}

	public string GetAttribute(string name)
	{
		string value;
		return attributes.TryGetValue(name, out value) ? value : string.Empty;
	}

	int Skip(int found, int length)
	{
		return found < 0 ? xml.Length : found + length;
	}

	int TagEnd(int from)
	{
		char quote = '\0';
		for (int i = from; i < xml.Length; i++)
		{
			char c = xml[i];
			if (quote != '\0') { if (c == quote) quote = '\0'; }
			else if (c == '"' || c == '\'') quote = c;
			else if (c == '>') return i;
		}
		return -1;
	}

	void ParseTag(string inner)
	{
		attributes.Clear();
		content = "";
		isOpeningTag = !inner.StartsWith("/");
		if (!isOpeningTag)
		{
			tagName = inner.Substring(1).Trim();
			return;
		}
		closePending = inner.EndsWith("/");
		if (closePending)
			inner = inner.Substring(0, inner.Length - 1);
		int i = 0;
		while (i < inner.Length && !char.IsWhiteSpace(inner[i]))
			i++;
		tagName = inner.Substring(0, i);
		while (true)
		{
			while (i < inner.Length && char.IsWhiteSpace(inner[i]))
				i++;
			int eq = inner.IndexOf('=', i);
			if (eq < 0)
				break;
			string name = inner.Substring(i, eq - i).Trim();
			int q = eq + 1;
			while (q < inner.Length && char.IsWhiteSpace(inner[q]))
				q++;
			if (q >= inner.Length || (inner[q] != '"' && inner[q] != '\''))
				break;
			int close = inner.IndexOf(inner[q], q + 1);
			if (close < 0)
				break;
			attributes[name] = WebUtility.HtmlDecode(inner.Substring(q + 1, close - q - 1));
			i = close + 1;
		}
		if (!closePending)
		{
			int next = xml.IndexOf('<', idx);
			content = WebUtility.HtmlDecode(xml.Substring(idx, (next < 0 ? xml.Length : next) - idx)).Trim();
		}
	}
}
