/// <summary>
/// Buff kinds are numbered from 0 (NONE) upward, so BOMB is 5.
/// </summary>
public enum eBuff
{
	NONE = 0,
	SHIELD,
	CURE,
	FLASH,
	SMALLAIMED,
	BOMB,
}
