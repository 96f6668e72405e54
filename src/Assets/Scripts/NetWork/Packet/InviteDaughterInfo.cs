/*
 * Two bytes, then three length-prefixed strings (account, family name and daughter), then two
 * floats and a byte.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class InviteDaughterInfo
{
	public byte byInviteNum;
	public byte byMyDaughter;
	public byte bylenAccount;
	public string strAccount;
	public byte bylenFamilyName;
	public string strFamilyName;
	public byte bylenDaughter;
	public string strDaughter;
	public float fPoint1;
	public float fPoint2;
	public byte byPlayAni;
}
