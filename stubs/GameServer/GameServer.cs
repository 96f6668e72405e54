// Stand-in for the game server (session and game server on one port), not rebuilt: listens on 127.0.0.1, speaks the
// client's wire format (APISocket's frames, CEncrypt) and answers each request from a reply script. No game state, no decisions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public sealed class GameServer
{
	// The crypt byte of the frames the client reads (Constants.DATA_CRYPT_RECV; Constants is internal to the game).
	static readonly byte ReplyCrypt = (byte)typeof(sendPacket).Assembly.GetType("Constants").GetField("DATA_CRYPT_RECV").GetValue(null);

	readonly TextWriter log;
	readonly List<TcpClient> clients = new List<TcpClient>();
	TcpListener listener;
	ReplyScript script;

	/// <summary>Each request and reply is written to <paramref name="log"/> (null: nowhere).</summary>
	public GameServer(TextWriter log = null) { this.log = log ?? TextWriter.Null; }

	public int Port { get; private set; }

	/// <summary>Listens on 127.0.0.1:<paramref name="port"/> (0: a free port) and answers from the script; returns the port.</summary>
	public int Start(string scriptText, int port)
	{
		CEncrypt.ASEInitKey();
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		try { script = new ReplyScript(scriptText, Port); }
		catch { listener.Stop(); throw; }
		new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer accept" }.Start();
		return Port;
	}

	/// <summary>Stops listening and drops every connection (the client sees the connection lost).</summary>
	public void Stop()
	{
		listener?.Stop();
		lock (clients)
		{
			foreach (TcpClient c in clients) c.Close();
			clients.Clear();
		}
	}

	void AcceptLoop()
	{
		try
		{
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				lock (clients) clients.Add(client);
				Log("connect " + client.Client.RemoteEndPoint);
				new Thread(() => Serve(client)) { IsBackground = true, Name = "GameServer client" }.Start();
			}
		}
		catch (SocketException) { }
		catch (ObjectDisposedException) { }
	}

	void Serve(TcpClient client)
	{
		try
		{
			NetworkStream stream = client.GetStream();
			byte[] buf = new byte[64 * 1024 + 7];
			int count = 0, read;
			while ((read = stream.Read(buf, count, buf.Length - count)) > 0)
			{
				count += read;
				int pos = 0;
				byte[] body;
				while ((body = APISocket.ReadFrame(buf, ref pos, count)) != null)
					Answer(stream, body);
				Buffer.BlockCopy(buf, pos, buf, 0, count - pos);
				count -= pos;
			}
		}
		catch (IOException) { }
		catch (ObjectDisposedException) { }
		finally
		{
			lock (clients) clients.Remove(client);
			client.Close();
			Log("disconnect");
		}
	}

	void Answer(NetworkStream stream, byte[] body)
	{
		byte id = body.Length > 0 ? body[0] : (byte)0, subId = body.Length > 1 ? body[1] : (byte)0;
		List<byte[]> replies = script.Answer(id, subId);
		Log("<- " + id + " " + subId + " (" + body.Length + " bytes)" + (replies == null ? ": no rule" : ""));
		if (replies == null) return;
		foreach (byte[] reply in replies)
		{
			byte[] frame = APISocket.MakeFrame(reply, ReplyCrypt);
			stream.Write(frame, 0, frame.Length);
			Log("-> " + reply[0] + " " + reply[1] + " (" + reply.Length + " bytes)");
		}
	}

	void Log(string line)
	{
		lock (log) log.WriteLine("GameServer: " + line);
	}
}
