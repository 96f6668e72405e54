using System.Runtime.InteropServices;

/// <summary>
/// Three one-byte states in this order: sick, bad, love.
/// </summary>
[StructLayout(LayoutKind.Sequential)]	//define class structure
public class revPck_ScheduleState
{
    public byte bySickState;
    public byte byBadState;
    public byte byLoveState;
}//end class revPck_ScheduleState
