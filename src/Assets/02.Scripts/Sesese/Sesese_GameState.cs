/// <summary>
/// Holds BlockState, whose values are Sesese_StateMobile slot state constants.
/// </summary>
public class Sesese_GameState
{
	// Sesese_UICustomButton.nBtState (Sesese_StateMobile.SLOT_STATS_*)
	public enum BlockState
	{
		empty = Sesese_StateMobile.SLOT_STATS_NONE_SELECT,
		ice = Sesese_StateMobile.SLOT_STATS_ICE,
	}
}
