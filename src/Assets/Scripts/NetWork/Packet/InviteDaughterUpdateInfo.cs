/*
 * Two length-prefixed strings for the own account and daughter, followed by the same fields as
 * InviteDaughterInfo in the same order, written inline rather than nested.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class InviteDaughterUpdateInfo
{
	public byte bylenMyAccount;
	public string strMyAccount;
	public byte bylenMyDaughter;
	public string strMyDaughter;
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
