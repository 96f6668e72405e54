/*
 * Serializes an object into a byte stream by reflection. makeSendPacket walks the public fields in
 * the order GetFields returns them, recurses into nested classes, Lists and fixed-count arrays,
 * and hands each leaf value to WriteValue, which picks a width from the type name. pretype is
 * shared across that whole walk, so a string always takes its width from the leaf written just
 * before it, even across object boundaries.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;

// Builds a packet body: ID, SubID, then the fields, in the layout that revPacket reads.
public class sendPacket
{
	private MemoryStream stream = new MemoryStream();
	private string pretype = "Byte";

	public sendPacket(byte ID) : this(ID, 0)
	{
	}

	public sendPacket(byte ID, byte SubID)
	{
		stream.WriteByte(ID);
		stream.WriteByte(SubID);
	}

	public byte[] Data
	{
		get { return stream.ToArray(); }
	}

	public void InsertBYTE(byte value)
	{
		stream.WriteByte(value);
	}

	public void InsertWORD(short value)
	{
		// BitConverter writes the bytes in the machine's byte order.
		InsertBYTEArray(BitConverter.GetBytes(value));
	}

	public void InsertDWORD(int value)
	{
		InsertBYTEArray(BitConverter.GetBytes(value));
	}

	public void InsertFLOAT(float value)
	{
		InsertBYTEArray(BitConverter.GetBytes(value));
	}

	public void InsertString(string value)
	{
		// Writes the UTF-8 bytes with no length and no terminator; a null string writes nothing.
		if (value != null)
			InsertBYTEArray(System.Text.Encoding.UTF8.GetBytes(value));
	}

	public void InsertBYTEArray(byte[] value)
	{
		stream.Write(value, 0, value.Length);
	}

	// the mirror of revPacket.makeClass
	public void makeSendPacket(object obj)
	{
		foreach (FieldInfo pf in obj.GetType().GetFields())
		{
			object value = pf.GetValue(obj);

			if (pf.FieldType.IsArray)
			{
				int fixedCount = FixedArrayCount(pf.Name);
				Array a = (Array)value;

				if (fixedCount > 0)
				{
					for (int i = 0; i < fixedCount; i++)
					{
						object item = (a != null && i < a.Length) ? a.GetValue(i) : null;
						// A fixed array always writes fixedCount elements and pads with new
						// default instances, so a one-element battleArr gets a second BattleInfo
						// of 12 zero bytes; extra elements are dropped.
						makeSendPacket(item ?? Activator.CreateInstance(pf.FieldType.GetElementType()));
					}
				}
				else if (a != null)
				{
					string arrType = a.GetType().Name;
					// Strips the trailing [] from the type name, for example Int16[] becomes
					// Int16; no element count is written.
					arrType = arrType.Remove(arrType.Length - 2);

					for (int i = 0; i < a.Length; i++)
						WriteValue(arrType, a.GetValue(i));
				}
			}
			else if (pf.FieldType.IsClass && pf.FieldType.Name != "String")
			{
				if (pf.FieldType.IsGenericType)
				{
					// Only List<> generics are written, item by item and with no count; a null
					// List writes nothing.
					if (pf.FieldType.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>) && value != null)
					{
						foreach (object item in (IList)value)
							makeSendPacket(item);
					}
				}
				else
				{
					// A null nested object is written as a default instance.
					makeSendPacket(value ?? Activator.CreateInstance(pf.FieldType));
				}
			}
			else
			{
				WriteValue(pf.FieldType.Name, value);
			}
		}
	}

	private static int FixedArrayCount(string name)
	{
		switch (name)
		{
			case "battleArr": return 2;
			case "arrAbility": return 20;
			case "equipItem": return 28;
			case "listFBuffData": return 2;
		}
		return 0;
	}

	// the mirror of revPacket.ReadValue: same widths; a string takes the width that the field before it gives
	private void WriteValue(string type, object value)
	{
		switch (type)
		{
			case "Int32":
				InsertDWORD((int)value);
				break;
			case "UInt32":
				InsertBYTEArray(BitConverter.GetBytes((uint)value));
				break;
			case "Int16":
				InsertWORD((short)value);
				break;
			case "SByte":
				// An SByte takes two bytes and is sign-extended, so -1 becomes FF FF.
				InsertWORD((sbyte)value);
				break;
			case "Byte":
				InsertBYTE((byte)value);
				break;
			case "Single":
				InsertFLOAT((float)value);
				break;
			case "Double":
				// A double is narrowed to a 4-byte float.
				InsertFLOAT((float)(double)value);
				break;
			case "String":
				// After any other type, the string writes nothing.
				if (pretype == "Byte" || pretype == "Int16")
				{
					byte[] buf = stream.GetBuffer();
					int end = (int)stream.Length;
					int width = pretype == "Byte" ? buf[end - 1] : CVT.ToShort(buf[end - 2], buf[end - 1]);
					// The string is zero-padded or cut to the width: after a byte 5, "ab" gives 61
					// 62 00 00 00. A negative Int16 width gives 0 bytes.
					byte[] str = new byte[Math.Max(width, 0)];
					if (value != null)
					{
						byte[] utf8 = System.Text.Encoding.UTF8.GetBytes((string)value);
						Buffer.BlockCopy(utf8, 0, str, 0, Math.Min(utf8.Length, str.Length));
					}
					InsertBYTEArray(str);
				}
				break;
			case "Vector3":
				Vector3 v = (Vector3)value;
				InsertFLOAT(v.x);
				InsertFLOAT(v.y);
				InsertFLOAT(v.z);
				break;
		}

		pretype = type;
	}
}
