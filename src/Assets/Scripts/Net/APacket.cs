/*
 * Wraps one received packet buffer and reads it front to back with a single cursor. Byte 0 is the
 * ID, byte 1 is an optional sub ID, and the rest is payload. The payload is read either by the
 * typed Read* methods or by makeClass, which walks an object's public fields by reflection and
 * fills each one through ReadValue. ReadValue remembers the last type name and the last integer it
 * read: a string takes its length from the field just before it, and a List takes its count from
 * that integer. readCompress instead unpacks a bundle of nested packets and hands each one to the
 * socket.
 */
using System.Reflection;
using System.Text;
using System;
using UnityEngine;

public class revPacket
{
	public byte[] packetBuffer;
	/// <summary>
	/// Cursor into packetBuffer; each Read* method reads at readPos and advances it by the size
	/// read.
	/// </summary>
	private int readPos;
	public byte ID;
	public byte SubID;
	/// <summary>
	/// Type name of the previous ReadValue call; it starts as "Byte", so a string read first takes
	/// a one-byte length.
	/// </summary>
	private string pretype = "Byte";
	/// <summary>
	/// Last integer read by ReadValue (Int32, Int16/SByte or Byte); makeClass uses it as the
	/// element count of the next List field.
	/// </summary>
	private int arCount;
	private Int16 originalSize;
	private Int16 compressSize;

	/// <summary>
	/// Reading starts at offset 1, past the ID byte; an empty buffer leaves ID at 0.
	/// </summary>
	public revPacket(byte[] revBuffer)
	{
		packetBuffer = revBuffer;
		readPos = 1;
		if (packetBuffer.Length > 0)
			ID = packetBuffer[0];
	}
	
	/// <summary>
	/// Reads a compressed-size WORD and an original-size WORD, then recovers the payload. It splits
	/// the payload into length-prefixed packets, queues each on the socket, and returns true once
	/// it finishes.
	/// </summary>
	public bool readCompress(ref APISocket socket)
	{
		compressSize = ReadWORD();
		originalSize = ReadWORD();

		byte[] retByte = new byte[originalSize];

		// A compressed size of 0 means the payload follows uncompressed, so originalSize bytes are
		// copied as they are.
		if (compressSize == 0)
		{
			Managers.DebugLog("compress size 0");
			System.Buffer.BlockCopy(packetBuffer, readPos, retByte, 0, originalSize);
			readPos += originalSize;
		}
		else
		{
			byte[] copyByte = new byte[compressSize];

			System.Buffer.BlockCopy(packetBuffer, readPos, copyByte, 0, compressSize);
			readPos += compressSize;

			retByte = CLZF.Decompress(copyByte);
		}

		// Each entry is a 2-byte Int16 size in BitConverter byte order followed by that many
		// bytes; e.g. 03 00 a b c 02 00 d e gives packets of 3 and 2 bytes.
		int start = 0;
		while (start < retByte.Length)
		{
			int size = BitConverter.ToInt16(retByte, start);
			start += 2;
			byte[] aa = new byte[size];
			System.Buffer.BlockCopy(retByte, start, aa, 0, aa.Length);
			start += aa.Length;
			
			socket.AddPacket(aa);
		}

		return true;
	}
	
	/// <summary>
	/// Returns byte 1 and moves the cursor to 2; with fewer than 2 bytes it returns 0 and leaves
	/// the cursor alone. SubID is not set here.
	/// </summary>
	public byte readSubID()
	{
		if (packetBuffer.Length < 2) return 0;
		readPos = 2;//skip

		return packetBuffer[1];
	}
	
	/// <summary>
	/// Fills obj's public fields in the order GetFields returns them, so that order must match the
	/// wire layout.
	/// </summary>
	public void makeClass(object obj)
	{
		FieldInfo[] pflist = obj.GetType().GetFields(); 
		
		foreach (FieldInfo pf in pflist)
		{
			if (pf.FieldType.IsArray)
			{
				System.Array a = (System.Array)pf.GetValue(obj);
				
				// These four field names get new arrays of fixed length (2, 20, 28, 2), each
				// element built and filled recursively, whatever array the field held before.
				if (pf.Name == "battleArr")
				{
					BattleInfo[] mm = new BattleInfo[2];
					for (int i = 0; i < 2; i++)
					{
						BattleInfo j = new BattleInfo();
						makeClass(j);
						mm[i] = j;
					}
					pf.SetValue(obj, mm);
				}
				else if (pf.Name == "arrAbility")
				{
					autoScheduleAbility[] mm = new autoScheduleAbility[20];
					for (int i = 0; i < 20; i++)
					{
						autoScheduleAbility j = new autoScheduleAbility();
						makeClass(j);
						mm[i] = j;
					}
					pf.SetValue(obj, mm);
				}
				else if (pf.Name == "equipItem")
				{
					SimpleItemData[] mm = new SimpleItemData[28];
					for (int i = 0; i < 28; i++)
					{
						SimpleItemData j = new SimpleItemData();
						makeClass(j);
						mm[i] = j;
					}
					pf.SetValue(obj, mm);
				}
				else if (pf.Name == "listFBuffData")
				{
					FBuffData[] mm = new FBuffData[2];
					for (int i = 0; i < 2; i++)
					{
						FBuffData j = new FBuffData();
						makeClass(j);
						mm[i] = j;
					}
					pf.SetValue(obj, mm);
				}
				else
				{
					// Other arrays must already be allocated. Their length sets how many elements
					// are read, and the element type comes from trimming "[]" off the type name,
					// e.g. Int32[] to Int32.
					string arrType = a.GetType().Name;
					arrType = arrType.Remove(arrType.Length - 2);

					for (int i = 0; i < a.Length; i++)
					{
						a.SetValue(ReadValue(arrType), i);
					}

					pf.SetValue(obj, a);
				}
			}
			else if (pf.FieldType.IsClass && pf.FieldType.Name != "String")
			{
				if (pf.FieldType.IsGenericType)
				{
					if (pf.FieldType.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
					{
						Type itemType = pf.FieldType.GetGenericArguments()[0];
						System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(
							typeof (System.Collections.Generic.List<>).MakeGenericType(itemType));

						// The item count is arCount, so a count field must come before the List;
						// generic types other than List<T> read nothing.
						for (int count = arCount, i = 0; i < count; i++)
						{
							object item = Activator.CreateInstance(itemType);
							makeClass(item);
							list.Add(item);
						}

						pf.SetValue(obj, list);
					}
				}
				else
				{
					// Nested class fields are filled in place, so the instance must already exist.
					makeClass(pf.GetValue(obj));
				}
			}
			else
			{
				pf.SetValue(obj, ReadValue(pf.FieldType.Name));
			}
		}
	}

	/// <summary>
	/// Reads one value by CLR type name and stores the name in pretype; an unknown name logs,
	/// returns null and leaves the cursor where it is.
	/// </summary>
	public object ReadValue(string type)
	{
		object value = null;
		switch (type)
		{
			case "Int32":
				{
					value = ReadDWORD();
					arCount = (int)value;
					break;
				}

			case "UInt32":
				{
					value = Readuint32();
					break;
				}

			// SByte is read as a 2-byte WORD, the same as Int16.
			case "Int16":
			case "SByte":
				{
					value = ReadWORD();
					arCount = Convert.ToInt32((Int16)value);
					break;
				}

			case "Byte":
				{
					value = ReadBYTE();
					arCount = Convert.ToInt32((byte)value);
					break;
				}

			// Double is read as a 4-byte float, so the boxed result is a Single.
			case "Single":
			case "Double":
				{
					value = ReadFLOAT();
					break;
				}

			// After any type other than Byte or Int16, no string is read and value stays null.
			case "String":
				{
					if (pretype == "Byte")
						value = ReadSTRING_B();
					if (pretype == "Int16")
						value = ReadSTRING_S();
					
					break;
				}
			case "Vector3":
				{
					value = new Vector3(ReadFLOAT(), ReadFLOAT(), ReadFLOAT());
					break;
				}
			default:
				{
					Managers.DebugLog("Undefine Type " + type.ToString());
					break;
				}
		}

		pretype = type;

		return value;
	}
	public uint Readuint32()
	{
		int start = readPos;
		readPos += 4;
		return BitConverter.ToUInt32(packetBuffer, start);
	}

	public byte ReadBYTE()
	{
		int start = readPos;
		readPos += 1;
		return packetBuffer[start];
	}

	public float ReadFLOAT()
	{
		int start = readPos;
		readPos += 4;
		return BitConverter.ToSingle(packetBuffer, start);
	}

	public Int16 ReadWORD() //원래 short 임... 신버전 int16 임... dword 버전이랑 구분할 방법이 없다
	{
		int start = readPos;
		readPos += 2;
		return BitConverter.ToInt16(packetBuffer, start);
	}

	public UInt16 ReadUWORD()
	{
		int start = readPos;
		readPos += 2;
		return BitConverter.ToUInt16(packetBuffer, start);
	}

	public int ReadDWORD()
	{
		int start = readPos;
		readPos += 4;
		return BitConverter.ToInt32(packetBuffer, start);
	}

	public Int64 ReadDINT64()
	{
		int start = readPos;
		readPos += 8;
		return BitConverter.ToInt64(packetBuffer, start);
	}

	/// <summary>
	/// The length is the byte just before the cursor, already consumed as the preceding field, and
	/// exactly that many UTF-8 bytes are read.
	/// </summary>
	public string ReadSTRING_B()
	{
		int start = readPos;
		readPos += packetBuffer[start - 1];
		return System.Text.Encoding.UTF8.GetString(packetBuffer, start, packetBuffer[start - 1]);
	}

	/// <summary>
	/// Like ReadSTRING_B, but with a little-endian 2-byte length taken from the two bytes before
	/// the cursor.
	/// </summary>
	public string ReadSTRING_S()
	{
		int start = readPos;
		readPos += CVT.ToShort(packetBuffer[start - 2], packetBuffer[start - 1]);
		return System.Text.Encoding.UTF8.GetString(packetBuffer, start, CVT.ToShort(packetBuffer[start - 2], packetBuffer[start - 1]));
	}

	public string getString(byte[] byByte, int start, int size)
	{
		byte[] cNickname = new byte[size];

		System.Buffer.BlockCopy(byByte, start, cNickname, 0, size);

		// Decodes with Encoding.Default rather than UTF-8 and does not move the cursor.
		return System.Text.Encoding.Default.GetString(cNickname);
	}
	
	public byte[] ReadBYTEArray(int size)
	{
		int start = readPos;
		readPos += 1 * size;

		byte[] rByte = new byte[size];

		System.Buffer.BlockCopy(packetBuffer, start, rByte, 0, size);

		return rByte;
	}

	/// <summary>
	/// True when exactly one byte is left unread.
	/// </summary>
	public bool isReadDone()
	{
		return (readPos == packetBuffer.Length - 1);
	}
	
	/// <summary>
	/// e.g. ID 26 prints as 26(0x1a).
	/// </summary>
	public override string ToString()
	{
		return string.Format("ID: {0}(0x{0:x}), Sub: {1}(0x{1:x}), Size:{2}", this.ID, this.SubID, this.packetBuffer.Length);
	}
}
