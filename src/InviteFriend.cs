/*
 * Holds a user id paired with a daughter name, both defaulting empty.
 */
using UnityEngine;

public class InviteFriend
{
	public string userId = string.Empty;
	public string daughterName = string.Empty;

	public InviteFriend(string _userId, string _daughterName)
	{
		userId			= _userId;
		daughterName	= _daughterName;
	}
}
