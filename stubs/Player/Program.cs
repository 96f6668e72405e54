// Stand-in for the Unity player, the program: options --platform, --data, --web (else UNITY_PLATFORM, UNITY_DATA, UNITY_WEB), then one command a line on stdin.
using System;

static class Program
{
	static int Main(string[] args)
	{
		string platform = null, data = null, web = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--platform": platform = args[i + 1]; break;
				case "--data": data = args[i + 1]; break;
				case "--web": web = args[i + 1]; break;
				default: Console.Error.WriteLine("usage: Player [--platform LinuxPlayer|Android|IPhonePlayer] [--data DIR] [--web DIR]"); return 2;
			}
		}
		if (args.Length % 2 == 1) { Console.Error.WriteLine("usage: Player [--platform LinuxPlayer|Android|IPhonePlayer] [--data DIR] [--web DIR]"); return 2; }
		var player = new Player(Console.Out) { RealTime = true };
		player.Start(platform, data, web);
		bool echo = Console.IsInputRedirected;
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (echo && line.Trim().Length > 0) Console.WriteLine("> " + line.Trim());
			if (!player.Execute(line)) break;
		}
		return 0;
	}
}
