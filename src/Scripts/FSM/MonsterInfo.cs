/*
 * Plain data for a monster model: name, radius, height and speed. The three-argument constructor
 * leaves speed at 0, and the four-argument one sets it.
 */
using UnityEngine;

public class MonsterInfo
{
	public string monsterName;
	public float radius;
	public float height;
	public float speed;


	public MonsterInfo(string monsterName, float radius, float height)
	{
		this.monsterName = monsterName;
		this.radius = radius;
		this.height = height;
		this.speed = 0;
	}

	public MonsterInfo(string monsterName, float radius, float height, float speed)
	{
		this.monsterName = monsterName;
		this.radius = radius;
		this.height = height;
		this.speed = speed;
	}
}
