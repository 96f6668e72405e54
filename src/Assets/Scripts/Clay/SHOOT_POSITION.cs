// _PatternObj.shootPostion 값
public static class SHOOT_POSITION
{
	/// <summary>
	/// Values start at zero, so a default int means LEFT.
	/// </summary>
	public const int LEFT = 0;
	public const int RIGHT = 1;
}
