// Stand-in for Unity's NavMesh (UnityEngine): an open plane, so paths and rays go in a straight line.
namespace UnityEngine
{
	public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }
	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public float distance { get; set; }
		public int mask { get; set; }
		public bool hit { get; set; }
	}
	public sealed class NavMeshPath
	{
		public Vector3[] corners { get; internal set; } = new Vector3[0];
		public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
		public void ClearCorners() { corners = new Vector3[0]; }
	}
	public static class NavMesh
	{
		public const int AllAreas = -1;
		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit { position = targetPosition, distance = Vector3.Distance(sourcePosition, targetPosition), mask = areaMask, hit = false };
			return false;
		}
		/// <summary>
		/// Always gives a straight two-corner path marked complete and returns true; Unity follows
		/// the baked NavMesh and can fail or stop partway.
		/// </summary>
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.corners = new[] { sourcePosition, targetPosition };
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}
	}
}
