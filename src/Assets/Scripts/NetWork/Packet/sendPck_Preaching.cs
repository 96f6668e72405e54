/*
 * Empty sequentially laid out class; instances hold no fields.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class sendPck_Preaching
{
}
