/*
 * Plain data for one harvest festival participant. Every constructor sets id, name and face, plus
 * either the dead value, a single score, or the dance's two part scores and final score.
 */
using UnityEngine;

// 수확제 참가자 (대진표, 순위)
public class Athlete
{
	public int id;
	public string name;
	public Texture face;
	public string faceName = string.Empty;
	public byte dead;

	public int score;
	public int score1;
	public int score2;
	public int picIndex;
	public string title = string.Empty;

	public Athlete(int id, string name, Texture face, byte dead)
	{
		this.id = id;
		this.name = name;
		this.face = face;
		this.dead = dead;
	}

	public Athlete(int id, string name, Texture face, int score)
	{
		this.id = id;
		this.name = name;
		this.face = face;
		this.score = score;
	}

	// 춤: 기술 점수, 예술 점수, 최종 점수
	public Athlete(int id, string name, Texture face, int score1, int score2, int score)
	{
		this.id = id;
		this.name = name;
		this.face = face;
		this.score1 = score1;
		this.score2 = score2;
		this.score = score;
	}
}
