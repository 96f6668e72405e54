// Stand-in for the game server, the program: GameServer --script FILE [--port N] (0 or none: a free port). Prints the port; Ctrl+C stops it.
using System;
using System.IO;
using System.Threading;

static class Program
{
	static int Main(string[] args)
	{
		string file = null;
		int port = 0;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--script") file = args[i + 1];
			else if (args[i] == "--port" && int.TryParse(args[i + 1], out port)) { }
			else file = null;
		}
		if (file == null || args.Length % 2 == 1)
		{
			Console.Error.WriteLine("usage: GameServer --script FILE [--port N]");
			return 2;
		}
		var server = new GameServer(Console.Out);
		try { port = server.Start(File.ReadAllText(file), port); }
		catch (FormatException e) { Console.Error.WriteLine(file + ": " + e.Message); return 1; }
		Console.WriteLine("GameServer: listening on 127.0.0.1:" + port);
		var stop = new ManualResetEvent(false);
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
		stop.WaitOne();
		server.Stop();
		return 0;
	}
}
