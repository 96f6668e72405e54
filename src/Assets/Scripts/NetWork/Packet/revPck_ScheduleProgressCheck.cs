/*
 * Four bytes in order: result, type and two kind fields.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_ScheduleProgressCheck
{
	public byte byResult;
	public byte byType;
	public byte byKind;
	public byte byKind2;
}
