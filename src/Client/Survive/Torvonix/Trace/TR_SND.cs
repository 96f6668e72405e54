/*
 * Trace event naming a sound clip by folder, with type and owning entity.
 */
using UnityEngine;

public class TR_SND : TR_Base
{
	public string folder;
	public string clipName;
	public int sndType;
	public Entity ownerEntity;
}
