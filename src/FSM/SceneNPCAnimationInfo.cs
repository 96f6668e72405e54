/*
 * Plain data holder that pairs a scene name with an NPC name, both set by the constructor.
 */
using UnityEngine;

public class SceneNPCAnimationInfo
{
	public string sceneName;
	public string npcName;

	public SceneNPCAnimationInfo(string sceneName, string npcName)
	{
		this.sceneName = sceneName;
		this.npcName = npcName;
	}

}
