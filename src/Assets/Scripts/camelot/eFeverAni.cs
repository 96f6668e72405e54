/// <summary>
/// Animation states, from NORMAL at zero through SLEEP at four.
/// </summary>
public enum eFeverAni
{
	NORMAL = 0,
	ALERTGAGE,
	FEVERSTART,
	FEVERTIME,
	SLEEP,
}
