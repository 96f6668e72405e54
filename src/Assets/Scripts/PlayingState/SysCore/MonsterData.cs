using UnityEngine;

// Monster sizes (NPCMOB table by model name), hit offsets and footstep resources by ground kind.
public class MonsterData
{
	static readonly string[] groundName = { "Soil", "Soil", "Grass", "Water", "Stone", "Wood" };

	static GameTableStruct.NPCMOB_TABLE FindByModel(string modelName)
	{
		if (Managers.table == null || string.IsNullOrEmpty(modelName))
			return null;
		foreach (GameTableStruct.NPCMOB_TABLE tbl in Managers.table.m_tbl_NpcMob.Values)
		{
			if (tbl.szModelName != null && tbl.szModelName.ToLower() == modelName.ToLower())
				return tbl;
		}
		return null;
	}

	public static void GetEntityProperty(string modelName, out float fRadius, out float fAttOffset, out float fRunSpeed, out float fHeight)
	{
		fRadius = 0.4f;
		fAttOffset = 0.0f;
		fRunSpeed = 5.0f;
		fHeight = 2.0f;

		GameTableStruct.NPCMOB_TABLE tbl = FindByModel(modelName);
		if (tbl == null)
			return;
		if (tbl.fRadius > 0) fRadius = tbl.fRadius;
		if (tbl.fSpeed > 0) fRunSpeed = tbl.fSpeed;
		if (tbl.fHeight > 0) fHeight = tbl.fHeight;
		fAttOffset = tbl.fAttkOffset;
	}

	// 0: the girl's size; 1 small, 2 middle, 3 large monsters
	public static int GetMonsterBodyType(string modelName)
	{
		GameTableStruct.NPCMOB_TABLE tbl = FindByModel(modelName);
		if (tbl == null)
			return 0;
		if (tbl.fHeight < 1.5f)
			return 1;
		if (tbl.fHeight < 3.0f)
			return 2;
		return 3;
	}

	// battle stands along x: the hit point lies on the side of the body facing the opponent
	public static Vector3 GetDamageOffset(float fRadius)
	{
		return new Vector3(-fRadius, 1.0f, 0.0f);
	}

	public static Vector3 GetMissileDamageOffset(float fRadius)
	{
		return new Vector3(-fRadius, 0.8f, 0.0f);
	}

	static string GroundName(int nProperty)
	{
		if (nProperty < 0 || nProperty >= groundName.Length)
			return groundName[0];
		return groundName[nProperty];
	}

	public static string GetFootStepSndNameByProperty(int nProperty, int nBodyType)
	{
		return "FootStep_" + GroundName(nProperty) + "_" + nBodyType + ".ogg";
	}

	// "null": no footstep effect on that ground
	public static string GetFootStepFXNameByProperty(int nProperty)
	{
		string ground = GroundName(nProperty);
		if (ground == "Stone" || ground == "Wood")
			return "null";
		return "FootStep/FX_FootStep_" + ground;
	}
}
