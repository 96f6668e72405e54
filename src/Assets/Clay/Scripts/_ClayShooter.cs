/// <summary>
/// Left and right shooter indices, starting at zero.
/// </summary>
public enum _ClayShooter
{
	LEFT_SHOOTER = 0,
	RIGHT_SHOOTER,
}
