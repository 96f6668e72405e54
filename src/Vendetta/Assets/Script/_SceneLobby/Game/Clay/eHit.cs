/// <summary>
/// Hit grades from Miss (0) up to Perfect (4), in increasing order.
/// </summary>
public enum eHit
{
	Miss = 0,
	Normal,
	Good,
	Great,
	Perfect,
}
