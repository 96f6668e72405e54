// Stand-in for NGUI's UIGeometry: vertex and colour lists filled by UILabel.PrintOverlay.
using UnityEngine;

public class UIGeometry
{
	public BetterList<Vector3> verts = new BetterList<Vector3>();
	public BetterList<Color> cols = new BetterList<Color>();

	public bool hasVertices { get { return verts.size > 0; } }

	public void Clear() { verts.Clear(); cols.Clear(); }
}
