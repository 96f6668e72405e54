/// <summary>
/// Clay kind, with zero reserved for UNKNOWN and Boom equal to one.
/// </summary>
public enum eClayType
{
	UNKNOWN = 0,
	Boom,
}
