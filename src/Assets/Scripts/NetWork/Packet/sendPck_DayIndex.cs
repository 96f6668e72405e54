using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]	//define class structure
public class sendPck_ProgressReq
{
	public byte byType;
	public byte byKind;
	public byte byKind2;
}//end class sendPck_ProgressReq


/// <summary>
/// Holds no fields; an instance carries no data of its own.
/// </summary>
[StructLayout(LayoutKind.Sequential)]	//define class structure
public class sendPck_DayIndex
{
}//end class sendPck_DayIndex
