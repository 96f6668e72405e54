// Stand-in for Lobi's LobiCommunity (community app): accepts the call to open the official community and counts it.
public class LobiCommunity
{
	static readonly LobiCommunity current = new LobiCommunity();

	public int officialCommunityOpened;

	public static LobiCommunity GetInstance() { return current; }

	public void OfficialCommunityHandler() { officialCommunityOpened++; }
}
