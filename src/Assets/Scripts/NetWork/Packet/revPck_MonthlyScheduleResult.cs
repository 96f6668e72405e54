/*
 * Holds a single result byte.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_MonthlyScheduleResult
{
	public byte byResult;
}
