// Stand-in for CLZF: LZF compression (liblzf's format: literal runs and back references within 8 KiB), written from the format.
using System;
using System.IO;

public static class CLZF
{
	const int HashLog = 14;
	const int MaxLiteral = 32;
	const int MaxOffset = 1 << 13;
	const int MaxRef = (1 << 8) + (1 << 3);

	public static byte[] Compress(byte[] input)
	{
		var output = new MemoryStream(input.Length + input.Length / 16 + 16);
		var table = new int[1 << HashLog];
		for (int i = 0; i < table.Length; i++)
			table[i] = -1;
		long literalCtrl = -1;
		int literals = 0;
		int ip = 0;
		while (ip < input.Length)
		{
			if (ip + 2 < input.Length)
			{
				int h = Hash(input, ip);
				int r = table[h];
				table[h] = ip;
				int off = ip - r - 1;
				if (r >= 0 && off < MaxOffset && input[r] == input[ip] && input[r + 1] == input[ip + 1] && input[r + 2] == input[ip + 2])
				{
					int max = Math.Min(MaxRef, input.Length - ip);
					int len = 3;
					while (len < max && input[r + len] == input[ip + len])
						len++;
					literals = 0;
					int code = len - 2;
					if (code < 7)
						output.WriteByte((byte)((off >> 8) + (code << 5)));
					else
					{
						output.WriteByte((byte)((off >> 8) + (7 << 5)));
						output.WriteByte((byte)(code - 7));
					}
					output.WriteByte((byte)off);
					for (int k = ip + 1; k < ip + len && k + 2 < input.Length; k++)
						table[Hash(input, k)] = k;
					ip += len;
					continue;
				}
			}
			if (literals == 0)
			{
				literalCtrl = output.Position;
				output.WriteByte(0);
			}
			output.WriteByte(input[ip++]);
			literals++;
			long end = output.Position;
			output.Position = literalCtrl;
			output.WriteByte((byte)(literals - 1));
			output.Position = end;
			if (literals == MaxLiteral)
				literals = 0;
		}
		return output.ToArray();
	}

	public static byte[] Decompress(byte[] input)
	{
		var output = new byte[Math.Max(16, input.Length * 2)];
		int op = 0;
		int ip = 0;
		while (ip < input.Length)
		{
			int ctrl = input[ip++];
			if (ctrl < 32)
			{
				int len = ctrl + 1;
				if (ip + len > input.Length)
					throw new InvalidDataException("CLZF: literal run past the end of the input");
				Reserve(ref output, op + len);
				Buffer.BlockCopy(input, ip, output, op, len);
				ip += len;
				op += len;
			}
			else
			{
				int len = ctrl >> 5;
				if (len == 7)
				{
					if (ip >= input.Length)
						throw new InvalidDataException("CLZF: truncated back reference");
					len += input[ip++];
				}
				len += 2;
				if (ip >= input.Length)
					throw new InvalidDataException("CLZF: truncated back reference");
				int r = op - ((ctrl & 0x1f) << 8) - input[ip++] - 1;
				if (r < 0)
					throw new InvalidDataException("CLZF: back reference before the start of the output");
				Reserve(ref output, op + len);
				for (int k = 0; k < len; k++)
					output[op++] = output[r++];
			}
		}
		Array.Resize(ref output, op);
		return output;
	}

	static int Hash(byte[] d, int i)
	{
		uint v = (uint)((d[i] << 16) | (d[i + 1] << 8) | d[i + 2]);
		return (int)((v * 2654435761u) >> (32 - HashLog));
	}

	static void Reserve(ref byte[] buffer, int size)
	{
		if (size > buffer.Length)
			Array.Resize(ref buffer, Math.Max(size, buffer.Length * 2));
	}
}
