/*
 * The test plays the server by hand on a loopback TcpListener. The client connects through
 * Managers.Packet, and the test decodes its first frame with APISocket.ReadFrame. It then writes
 * frames built with APISocket.MakeFrame, one for each crypt value and one compressed bundle.
 * Frames are handled on the socket's thread, so each check polls frames until
 * Managers.FamilyData.dwMailCount shows the packet was parsed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// The client's network layer: framing and coding (APISocket, CEncrypt), packets (sendPacket, revPacket) and the dispatch.
public class NetworkTests
{
	// Runs frames until the condition holds (the socket works on its own thread).
	static void RunUntil(Func<bool> done)
	{
		// The loop allows at most 500 rounds of one frame and 5 ms, about 2.5 seconds plus frame
		// time, before the final assert fails.
		for (int i = 0; i < 500 && !done(); i++) { Runtime.Frame(); Thread.Sleep(5); }
		Assert.True(done());
	}

	static byte[] ReadFrame(NetworkStream stream)
	{
		var buf = new byte[4096];
		int count = 0;
		while (true)
		{
			// Bytes pile up across reads until ReadFrame can cut a whole frame from the start of
			// buf. pos restarts at 0 on each pass because no frame has been taken yet.
			count += stream.Read(buf, count, buf.Length - count);
			int pos = 0;
			byte[] body = APISocket.ReadFrame(buf, ref pos, count);
			if (body != null) return body;
		}
	}

	static byte[] MailCount(int count)
	{
		var pck = new sendPacket((byte)GAME_PACKET.CMD_GAME, (byte)GAME_SUB_PACKET.NOT_GPSCOIN);
		pck.InsertDWORD(count);
		return pck.Data;
	}

	[Fact]
	public void APacketTravelsBothWaysAndReachesItsParser()
	{
		Runtime.Reset();
		Runtime.DataPath = Directory.CreateTempSubdirectory("game-tests-").FullName;
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;

		// The connect callback sends the friend removal, so the first frame the server reads is
		// that request.
		Managers.Packet.ServerConnect("127.0.0.1", port, PacketHandler.SESSION, () => Managers.Packet.sendRemoveBF("friend01"));
		using (TcpClient server = listener.AcceptTcpClient())
		{
			NetworkStream stream = server.GetStream();
			RunUntil(() => server.Available > 0);
			var request = new revPacket(ReadFrame(stream));
			Assert.Equal((byte)GAME_PACKET.CMD_GAME, request.ID);
			Assert.Equal((byte)GAME_SUB_PACKET.REQ_DELBF, request.readSubID());
			Assert.Equal(8, request.ReadBYTE());
			Assert.Equal("friend01", request.ReadSTRING_B());

			foreach (byte crypt in new byte[] { 0, 1, 2 })
			{
				// The three crypt values send counts 10, 11 and 12, so a count left over from the
				// previous frame cannot satisfy the wait.
				byte[] frame = APISocket.MakeFrame(MailCount(10 + crypt), crypt);
				stream.Write(frame, 0, frame.Length);
				RunUntil(() => Managers.FamilyData.dwMailCount == 10 + crypt);
			}

			// a compressed packet carries several packets, handed on in order
			var inner = new MemoryStream();
			foreach (int n in new[] { 21, 22 })
			{
				byte[] body = MailCount(n);
				inner.Write(BitConverter.GetBytes((short)body.Length), 0, 2);
				inner.Write(body, 0, body.Length);
			}
			byte[] packed = CLZF.Compress(inner.ToArray());
			// The bundle starts with byte 255, then the packed length and the unpacked length as
			// shorts, then the LZF data. Inside it, each packet is its short length followed by
			// its body.
			var compressed = new List<byte> { 255 };
			compressed.AddRange(BitConverter.GetBytes((short)packed.Length));
			compressed.AddRange(BitConverter.GetBytes((short)inner.Length));
			compressed.AddRange(packed);
			byte[] zipped = APISocket.MakeFrame(compressed.ToArray(), 1);
			stream.Write(zipped, 0, zipped.Length);
			// The bundle's two counts are 21 and 22, handed on in order, so ending at 22 shows the
			// second packet was parsed last.
			RunUntil(() => Managers.FamilyData.dwMailCount == 22);
		}
		listener.Stop();
		Managers.Packet.DisConnectAll();
	}
}
