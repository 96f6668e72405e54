using UnityEngine;

// Ground cells of a field map: walkable or not, and the ground kind under the feet.
// Read from Resources "Data/CellData/<level>": "originX originZ cellSize", then one row of digits (CellProperty) per line of cells.
public class CellDataHelper
{
	public enum CellProperty
	{
		Block,
		Soil,
		Grass,
		Water,
		Stone,
		Wood
	}

	static string loadedLevel;
	static CellProperty[][] cells;
	static float originX;
	static float originZ;
	static float cellSize = 1.0f;

	public static void InitCellData()
	{
		if (loadedLevel == Application.loadedLevelName)
			return;
		loadedLevel = Application.loadedLevelName;
		cells = null;

		TextAsset txt = Resources.Load("Data/CellData/" + loadedLevel) as TextAsset;
		if (txt == null)
			return;

		string[] lines = txt.text.Replace("\r", string.Empty).Split('\n');
		string[] head = lines[0].Split(' ');
		originX = float.Parse(head[0]);
		originZ = float.Parse(head[1]);
		cellSize = float.Parse(head[2]);

		cells = new CellProperty[lines.Length - 1][];
		for (int z = 1; z < lines.Length; z++)
		{
			cells[z - 1] = new CellProperty[lines[z].Length];
			for (int x = 0; x < lines[z].Length; x++)
				cells[z - 1][x] = (CellProperty)(lines[z][x] - '0');
		}
	}

	public static CellProperty GetCellProperty(float x, float z)
	{
		if (cells == null)
			return CellProperty.Soil;

		int cz = Mathf.FloorToInt((z - originZ) / cellSize);
		int cx = Mathf.FloorToInt((x - originX) / cellSize);
		if (cz < 0 || cz >= cells.Length || cx < 0 || cx >= cells[cz].Length)
			return CellProperty.Block;
		return cells[cz][cx];
	}

	// footstep kind of a cell (MonsterData's footstep tables); a blocked cell steps as soil
	public static int ConvertCellProperty(CellProperty prop)
	{
		if (prop == CellProperty.Block)
			return (int)CellProperty.Soil;
		return (int)prop;
	}

	// walks from vFrom toward vTo; vDest is the last walkable point on the way
	public static bool IsMovable(Vector3 vFrom, Vector3 vTo, out Vector3 vDest)
	{
		vDest = vFrom;
		Vector3 dir = vTo - vFrom;
		dir.y = 0.0f;
		float len = dir.magnitude;
		float step = cellSize * 0.5f;

		for (float d = step; d < len + step; d += step)
		{
			Vector3 pos = vFrom + dir.normalized * Mathf.Min(d, len);
			if (GetCellProperty(pos.x, pos.z) == CellProperty.Block)
				return false;
			vDest = pos;
		}
		vDest.y = vTo.y;
		return true;
	}
}
