/*
 * Declares packet bodies as classes whose public fields list the wire fields in order. When
 * revPacket.makeClass fills one, each field is read in turn by its type: a byte is 1 byte, an
 * Int16 2, and an Int32 or float 4. Each string comes right after its length field, and that field
 * decides the length width: a byte field means a one-byte length and an Int16 field a two-byte
 * length. Some bodies have no fields at all.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Holds only private fields, so the public-field reflection in makeClass finds nothing to fill
/// here.
/// </summary>
public class PacketLogin
{
	private byte PacketID;
	private byte PacketSubID;
	private UInt32 GameVersion;
	private string strAcountID;
}

#region Online Packets

#region Session_Login
/// <summary>
/// Sequential layout keeps the declared field order for marshaling; makeClass relies on reflection
/// order instead.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class sendPck_SessionLoginUserInfo
{
	/// <summary>
	/// Both strings follow Int16 length fields, so ReadValue reads each with a two-byte length.
	/// </summary>
	public Int16 _userinfo;
	public Int16 _accountidsize;
	public string _accountid;	// 기존에 BYTE
	public Int16 _passwordsize;
	public string _password;	// 기존에 BYTE
	public Int16 _tmp1;
	public Int16 _tmp2;
	public byte _tmp3;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_SessionLoginServerlist
{
	public Int32 dwVersion;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_SessionLoginGameserver
{
	public Int16 _idx;
	public Int16 _subidx;
	public byte _premium;
};
#endregion
#region Character_Login
[StructLayout(LayoutKind.Sequential)]
public class sendPck_CharacterVersion
{
	public Int32 _ver;
	/// <summary>
	/// A byte length field, so the account string is at most 255 bytes.
	/// </summary>
	public byte _accountidLength;
	public string _accountid;// 기존에 BYTE
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_CharacterLoad
{
	/// <summary>
	/// Three byte-length and string pairs follow the header fields; each length caps its string at
	/// 255 bytes.
	/// </summary>
	public byte _sflag;
	public Int32 _ver;
	public byte _sgroup;
	public byte _accountidLength;
	public string _accountid;
	public byte _passLength;
	public string _pass;
	public byte _pcroomidLength;
	public string _pcroomid;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_CharacterCreate
{
	/// <summary>
	/// Counted through ReadValue, the fixed part is 23 bytes: four single bytes around the names,
	/// eleven appearance bytes, one Int32 and four trailing bytes. With names of 3, 4 and 5 bytes
	/// the body is 35 bytes.
	/// </summary>
	public byte roomidx;
	public byte fnameLength;
	public string fname;	// 기존에 BYTE
	public byte f2nameLength;
	public string f2name;	// 기존에 BYTE
	public byte nameLength;
	public string name;	// 기존에 BYTE
	public byte page; // 생일 임시사용
	public byte pmon;
	public byte pday;
	public byte bg;
	public byte mon;
	public byte day;
	public byte hairType;
	public byte hairColor;
	public byte skinColor;
	public byte faceType;
	public byte eyeColor;
	public Int32 TEndIndex;
	public byte tatooType;
	public byte bySex;
	public byte byPrefer;
	public byte byTutoSkip;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_CharacterReCreate
{
	/// <summary>
	/// The fixed part is 14 bytes: the length byte, eight single bytes, one Int32 and the tattoo
	/// byte.
	/// </summary>
	public byte nameLength;
	public string name;
	public byte blood;
	public byte mon;
	public byte day;
	public byte hairType;
	public byte hairColor;
	public byte skinColor;
	public byte faceType;
	public byte eyeColor;
	public Int32 TEndIndex;
	public byte tatooType;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_CharacterSelect
{
	public Int32 ucid;
};
#endregion
#region Character_MoveRegion
[StructLayout(LayoutKind.Sequential)]
public class sendPck_userRegion
{
	/// <summary>
	/// Two Int16 coordinates, 4 bytes in all.
	/// </summary>
	public Int16 x;
	public Int16 z;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_userMove
{
	/// <summary>
	/// At 4 bytes per float the body is 34 bytes: a byte, seven floats, a byte, then one more
	/// float.
	/// </summary>
	public byte byType;
	public float FromX;
	public float FromY;
	public float FromZ;
	public float toX;   
	public float toY;    
	public float toZ;
	public float fSpeed;
	public byte byAfterMove;
	public float fYaw2D;
};
[StructLayout(LayoutKind.Sequential)]
public class sendPck_warpRequest
{
	public Int32 type;
};
#endregion
#region Chat
[StructLayout(LayoutKind.Sequential)]
public class sendPck_chatRegion
{
	/// <summary>
	/// An Int32 code page, then a one-byte length and the text; the chat bodies below share this
	/// shape.
	/// </summary>
	public Int32 codepage;
	public byte chatlen;
	public string strChat;	//기존엔 BYTE
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_chatCommand
{
	public Int32 codepage;
	public byte chatlen;
	public string strChat;	//기존엔 BYTE
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_chatPrivate
{
	public Int32 codepage;
	/// <summary>
	/// The private chat body puts a name pair before the text pair, each with its own byte length.
	/// </summary>
	public byte namelen;
	public string strname;	//기존엔 BYTE
	public byte chatlen;
	public string strChat;	//기존엔 BYTE
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_chatNotice
{
	public Int32 codepage;
	public byte chatlen;
	public string strChat;	//기존엔 BYTE
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_chatShout
{
	public Int32 codepage;
	public byte chatlen;
	public string strChat;	//기존엔 BYTE
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_chat
{
	/// <summary>
	/// With Int16 lengths, makeClass reads both strings through ReadSTRING_S; the trailing Int32
	/// also leaves its value in arCount.
	/// </summary>
	public Int16 dwAccountlen;
	public string szAccount;	//기존엔 BYTE
	public Int16 dwNamelen;
	public string szName;	//기존엔 BYTE
	public byte bySex;
	public Int32 dwChannel;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_chatMsg
{
	public Int16 dwAccountlen;
	public string szAccount;	//기존엔 BYTE
	public Int16 dwNamelen;
	public string szName;	//기존엔 BYTE
	public byte bySex;
	/// <summary>
	/// dwMsglen is a third Int16 length, so the message can run past 255 bytes.
	/// </summary>
	public Int16 dwMsglen;
	public string szMsg;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_chatAllMsg
{
	public Int16 dwAccountlen;
	public string szAccount;	//기존엔 BYTE
	public Int16 dwNamelen;
	public string szName;	//기존엔 BYTE
	public byte bySex;
	public byte byType;
	public Int32 dwIndex;
};

[StructLayout(LayoutKind.Sequential)]
public class revPck_chatErr
{
	public byte byErrCode;
};
#endregion
#region Item
[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemMove
{
	/// <summary>
	/// Each side is a type byte, an Int16 slot and an Int32 item ID, 7 bytes per side and 14 in
	/// all.
	/// </summary>
	public byte fromType;
	public Int16 fromSlot;
	public Int32 fromItemID;
	public byte toType;
	public Int16 toSlot;
	public Int32 toItemID;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemBreak
{   
	/// <summary>
	/// 9 bytes: Int16 slot, Int32 item ID, Int16 count and a type byte.
	/// </summary>
	public Int16 sSlot;
	public Int32 nItemID;
	public Int16 sCount;
	public byte byType;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemUse
{
	public Int16 sSlot;
	public Int32 nItemID;
	public byte byInvenType;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemGamble
{
	public byte byGambleType;
	public byte byLevel;
};

/// <summary>
/// No fields, so makeClass reads nothing for this body.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemRullet
{
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemChangeFace
{
	/// <summary>
	/// Five single bytes and then five Int32 values, 25 bytes in all.
	/// </summary>
	public byte byHairType;
	public byte byHairColor;
	public byte byEyeColor;
	public byte bySkinColor;
	public byte byTatooType;
	public Int32 nCustomEyeShadow;
	public Int32 nCustomEyelashes;
	public Int32 nCustomBrush;
	public Int32 nCustomLib;
	public Int32 nFaceType;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemChangeOption
{
	/// <summary>
	/// Like sendPck_ItemMove without the source type byte, plus a trailing inventory-type byte: 14
	/// bytes.
	/// </summary>
	public Int16 fromSlot;
	public Int32 fromItemID;
	public byte toType;       
	public Int16 toSlot;
	public Int32 toItemID;
	public byte byInvenType;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemBuyGambleCoin
{
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemBuyRulletCoin
{
	public byte byCount;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemBuyAddMaxInvenSlot
{
	public byte byType;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemBuyAddMaxEndingSlot
{
	public byte byAddAlbum;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemPetUpgrade
{
	/// <summary>
	/// 4 bytes: two single bytes and an Int16 slot.
	/// </summary>
	public byte byStorageType;
	public byte byRuby;
	public Int16 wSlot;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemPetCompose
{
	public byte byStorageType;
	public Int16 wSlot;
	public Int16 wSlot2;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemPetPosition
{
	/// <summary>
	/// 9 bytes: a slot byte and two Int32 positions.
	/// </summary>
	public byte bySlot;
	public Int32 nPosX;
	public Int32 nPosY;
};

[StructLayout(LayoutKind.Sequential)]
public class sendPck_ItemAddPetSlot
{
};
#endregion
#endregion
