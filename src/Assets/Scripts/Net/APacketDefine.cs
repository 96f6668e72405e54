using System;

internal static class Constants
{
	/// <summary>
	/// Header offsets: two start markers, then a 2-byte length at 2 and the crypt type at 4.
	/// </summary>
	public const int POS_PCK_START1 = 0;				// PACKET START1
	public const int POS_PCK_START2	= 1;				// PACKET START2
	public const int POS_PCK_LENTH = 2;				// PACKET LENGTH
	public const int POS_PCK_CRYPT = 4;				// PACKET Crypt

	public const int PACKET_INFO_SIZE = 7;

	/// <summary>
	/// The end markers are the start markers in reverse order.
	/// </summary>
	public const byte PACKET_START1	= 170;				// 0xaa
	public const byte PACKET_START2	= 85;				// 0x55
	public const byte PACKET_END1 = 85;				// 0x55
	public const byte PACKET_END2 = 170;				// 0xaa

	// PACKET Crypt type
	public const byte DATA_CRYPT_XOR = 0;				// xor encode type
	public const byte DATA_CRYPT_ASE = 1;				// ASE encode type
	public const byte DATA_CRYPT_NONE = 2;				// no encode type

	public const int SOCKET_BUF_SIZE = (64*1024);		//< Session Bridge - Client 간의 Socket 버퍼 사이즈
	public const int PACKET_DATA_SIZE = (64*1024);		//< Packet 구조체의 Data 버퍼의 크기

	public const int SESSION_SERVER = 0;				// SERVER MODE
	public const int GAME_SERVER = 1;					// SERVER MODE

	public const byte DATA_DEFAULT_CRYPT = DATA_CRYPT_ASE;	//< Default 데이터 암호화 방식

	/// <summary>
	/// Static rather than const, so the send and receive crypt types can change at runtime. Both
	/// start as DATA_CRYPT_ASE.
	/// </summary>
	public static byte DATA_CRYPT_SEND = DATA_DEFAULT_CRYPT;	//< 보낼 패킷에 대한 암호화 방식
	public static byte DATA_CRYPT_RECV = DATA_DEFAULT_CRYPT;	//< 받을 패킷에 대한 암호화 방식
}

static class CVT
{
	// value converter
	public static Int16 ToShort(byte byte1, byte byte2) { return (Int16)((byte2 << 8) | byte1); }
}
