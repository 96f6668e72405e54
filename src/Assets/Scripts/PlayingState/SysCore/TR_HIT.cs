/*
 * Data holder adding to TR_FXManaged a folder and effect name for critical hits.
 */
using UnityEngine;

public class TR_HIT : TR_FXManaged
{
	public string CriticalFolder;
	public string CriticalFxName;
}
