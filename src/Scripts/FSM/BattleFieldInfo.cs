/*
 * Plain data for one named battle: the player's and the monster's position and rotation vectors,
 * all set once by the constructor.
 */
using UnityEngine;

public class BattleFieldInfo
{
	public string battleName;
	public Vector3 playerPos;
	public Vector3 playerRot;
	public Vector3 monsterPos;
	public Vector3 monsterRot;


	public BattleFieldInfo(string battleName, Vector3 playerPos, Vector3 playerRot, Vector3 monsterPos, Vector3 monsterRot)
	{
		this.battleName = battleName;
		this.playerPos = playerPos;
		this.playerRot = playerRot;
		this.monsterPos = monsterPos;
		this.monsterRot = monsterRot;
	}
}
