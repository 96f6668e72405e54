/*
 * Holds one TCP connection. A background thread connects, reads, cuts the byte stream into frames
 * and queues the decoded bodies; the main loop drains them with GetPacket and learns of the
 * connect through CheckConnect. Send frames a body and writes it on the caller's thread. The flags
 * connected, connectEvent and closed are volatile because both threads use them, and Close sets
 * closed so that errors after a deliberate close are not logged.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

// TCP client of the session and game servers.
// Frame: [0]PACKET_START1 0xAA [1]PACKET_START2 0x55 [2..3]length of the coded body (UInt16, little-endian)
// [4]crypt type (DATA_CRYPT_*) [5..]coded body, then PACKET_END1 0x55, PACKET_END2 0xAA; frame size = length + PACKET_INFO_SIZE.
public class APISocket
{
	public delegate void FunctionConnect();
	public delegate void FunctionDisConnect();

	/// <summary>
	/// The coded body starts right after the crypt byte, so the header is every byte before it.
	/// </summary>
	private const int HEADER_SIZE = Constants.POS_PCK_CRYPT + 1;

	public FunctionConnect funConnect;

	private TcpClient client;
	private NetworkStream stream;
	private Thread thread;
	private Queue<byte[]> queue = new Queue<byte[]>();
	private volatile bool connected;
	private volatile bool connectEvent;
	private volatile bool closed;

	public bool CreateAndConnect(string ip, int port)
	{
		client = new TcpClient();
		client.NoDelay = true;
		thread = new Thread(() => Run(ip, port));
		thread.IsBackground = true;
		thread.Start();
		// Returns at once; the outcome shows later through CheckConnect or Connected. A failed
		// connect only passes through Lost.
		return true;
	}

	public bool Connected()
	{
		return connected;
	}

	// true once, on the main loop, after the connection is made
	public bool CheckConnect()
	{
		if (!connectEvent)
			return false;
		// Clearing the flag here makes the connect event fire once per connection.
		connectEvent = false;
		return true;
	}

	public void Send(byte[] body)
	{
		// A body sent before the connect completes, or after the link is lost, is dropped without
		// notice.
		if (!connected)
			return;

		byte[] frame = MakeFrame(body, Constants.DATA_CRYPT_SEND);
		try
		{
			// The lock on client keeps frames written from different threads from interleaving on
			// the stream.
			lock (client)
				stream.Write(frame, 0, frame.Length);
		}
		catch (Exception e)
		{
			Lost(e);
		}
	}

	public void AddPacket(byte[] body)
	{
		// The queue is shared with the reader thread, so every access locks it.
		lock (queue)
			queue.Enqueue(body);
	}

	// the next received body, or null
	public byte[] GetPacket()
	{
		lock (queue)
			return queue.Count > 0 ? queue.Dequeue() : null;
	}

	public void DisConnect(FunctionDisConnect callBack)
	{
		Close();
		if (callBack != null)
			callBack();
	}

	public void ShutDown()
	{
		if (connected)
		{
			try
			{
				// Shutting down both directions before Close ends the link at once. A
				// SocketException is ignored because Close follows anyway.
				client.Client.Shutdown(SocketShutdown.Both);
			}
			catch (SocketException)
			{
			}
		}
		Close();
	}

	public void Close()
	{
		// closed is set before client.Close, so the exception the reader thread then gets reaches
		// Lost without being logged.
		closed = true;
		connected = false;
		if (client != null)
			client.Close();
	}

	public static byte[] MakeFrame(byte[] body, byte cryptType)
	{
		byte[] data = CEncrypt.Encrypt(body, cryptType);
		byte[] frame = new byte[data.Length + Constants.PACKET_INFO_SIZE];
		frame[Constants.POS_PCK_START1] = Constants.PACKET_START1;
		frame[Constants.POS_PCK_START2] = Constants.PACKET_START2;
		// The length is that of the coded body, AES padding included, low byte first. Example: a
		// 300-byte coded body gives 0x2C then 0x01.
		frame[Constants.POS_PCK_LENTH] = (byte)data.Length;
		frame[Constants.POS_PCK_LENTH + 1] = (byte)(data.Length >> 8);
		frame[Constants.POS_PCK_CRYPT] = cryptType;
		Buffer.BlockCopy(data, 0, frame, HEADER_SIZE, data.Length);
		frame[frame.Length - 2] = Constants.PACKET_END1;
		frame[frame.Length - 1] = Constants.PACKET_END2;
		return frame;
	}

	// the decoded body of the next whole frame in buf[pos..count), or null; pos moves past what was read
	public static byte[] ReadFrame(byte[] buf, ref int pos, int count)
	{
		while (count - pos >= HEADER_SIZE)
		{
			if (buf[pos + Constants.POS_PCK_START1] != Constants.PACKET_START1 || buf[pos + Constants.POS_PCK_START2] != Constants.PACKET_START2)
			{
				// A wrong start byte moves the search on by one byte to find the next frame.
				pos++;
				continue;
			}

			int length = buf[pos + Constants.POS_PCK_LENTH] | (buf[pos + Constants.POS_PCK_LENTH + 1] << 8);
			int size = length + Constants.PACKET_INFO_SIZE;
			// For a partial frame pos stays at its start, so the caller keeps those bytes for the
			// next read.
			if (count - pos < size)
				return null;

			// An end-marker mismatch means the start bytes were not a real frame, so the search
			// slides on by one byte.
			if (buf[pos + size - 2] != Constants.PACKET_END1 || buf[pos + size - 1] != Constants.PACKET_END2)
			{
				pos++;
				continue;
			}

			byte[] data = new byte[length];
			Buffer.BlockCopy(buf, pos + HEADER_SIZE, data, 0, length);
			byte cryptType = buf[pos + Constants.POS_PCK_CRYPT];
			pos += size;
			return CEncrypt.Decrypt(data, cryptType);
		}
		return null;
	}

	private void Run(string ip, int port)
	{
		try
		{
			client.Connect(ip, port);
			stream = client.GetStream();
			connected = true;
			connectEvent = true;

			// The buffer holds SOCKET_BUF_SIZE bytes of body plus the framing, so one whole frame
			// has to fit in it.
			byte[] buf = new byte[Constants.SOCKET_BUF_SIZE + Constants.PACKET_INFO_SIZE];
			int count = 0;
			while (true)
			{
				int read = stream.Read(buf, count, buf.Length - count);
				// Zero means the peer closed the connection; the loop ends and connected drops.
				if (read <= 0)
					break;
				count += read;

				int pos = 0;
				byte[] body;
				while ((body = ReadFrame(buf, ref pos, count)) != null)
					Received(body);

				// The unread tail moves to the front. Example: with count 120 and 100 bytes taken,
				// 20 bytes move to 0 and count becomes 20.
				Buffer.BlockCopy(buf, pos, buf, 0, count - pos);
				count -= pos;
			}
			connected = false;
		}
		catch (Exception e)
		{
			Lost(e);
		}
	}

	private void Received(byte[] body)
	{
		// The first body byte is the packet ID; compressed bodies are unpacked here on the reader
		// thread instead of being queued.
		if (body.Length > 0 && body[0] == PacketID.Compress)
		{
			APISocket self = this;
			new revPacket(body).readCompress(ref self);
		}
		else
		{
			AddPacket(body);
		}
	}

	private void Lost(Exception e)
	{
		connected = false;
		if (!closed)
			Debug.Log("APISocket: " + e.Message);
	}
}
