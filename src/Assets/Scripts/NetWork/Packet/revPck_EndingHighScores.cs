/*
 * An account string sized by the byte before it, then byTopCount and a TopRank list. The list
 * carries no count of its own, so byTopCount must equal its length for the bytes to line up. Each
 * TopRank holds two length-prefixed names, eight Int32 ending and score fields, six bytes, Int16
 * personalConnection, four Int32 body sizes and twenty-six Int16 stats.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public class revPck_EndingHighScores
{
	public byte byAccountLen;
	public string szAccount;
	public byte byTopCount;
	public List<TopRank> topRankList = new List<TopRank>();

	/// <summary>
	/// The fixed part of each entry is 108 bytes, so names of 3 and 4 bytes make an entry
	/// 1+3+1+4+108 = 117 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class TopRank
	{
		public byte byFamilyNameLen;
		public string familyName;
		public byte byNameLen;
		public string name;
		public Int32 endingIdex;
		public Int32 wedding;
		public Int32 nTargetEnding;
		public Int32 score;
		public Int32 nDaughterScore;
		public Int32 weddingScore;
		public Int32 jobScore;
		public Int32 nItemScore;
		public byte birthMonth;
		public byte birthDay;
		public byte horoscope;
		public byte blood;
		public byte disease;
		public byte misdeed;
		public Int16 personalConnection;
		public Int32 height;
		public Int32 weight;
		public Int32 breast;
		public Int32 hip;
		public Int16 stamina;
		public Int16 strength;
		public Int16 intelligence;
		public Int16 grace;
		public Int16 charm;
		public Int16 morality;
		public Int16 faith;
		public Int16 destiny;
		public Int16 sensitivity;
		public Int16 stress;
		public Int16 attackskill;
		public Int16 attackpower;
		public Int16 defence;
		public Int16 magicskill;
		public Int16 magicpower;
		public Int16 magicdefence;
		public Int16 warriorEstimate;
		public Int16 magicEstimate;
		public Int16 socialEstimate;
		public Int16 houseworkEstimate;
		public Int16 manner;
		public Int16 art;
		public Int16 speech;
		public Int16 cook;
		public Int16 cleaning;
		public Int16 personality;
	}
}
