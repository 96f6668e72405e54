// Stand-in for UniWebView's UniWebViewMessage: a "scheme://path?key=value&..." message from the page, split into path and args.
using System;
using System.Collections.Generic;

public struct UniWebViewMessage
{
	public string rawMessage;
	public string path;
	public Dictionary<string, string> args;

	public UniWebViewMessage(string rawMessage)
	{
		this.rawMessage = rawMessage;
		args = new Dictionary<string, string>();
		string rest = rawMessage;
		int scheme = rest.IndexOf("://", StringComparison.Ordinal);
		if (scheme >= 0)
			rest = rest.Substring(scheme + 3);
		int query = rest.IndexOf('?');
		path = Uri.UnescapeDataString(query < 0 ? rest : rest.Substring(0, query));
		if (query < 0)
			return;
		foreach (string pair in rest.Substring(query + 1).Split('&'))
		{
			int eq = pair.IndexOf('=');
			if (eq > 0)
				args[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1));
		}
	}
}
