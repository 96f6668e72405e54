using UnityEngine;

// IMGUI 를 1280 x 720 기준 좌표로 그린다: 화면 크기에 맞춰 GUI.matrix 를 늘린다.
public static class Rate
{
	public const float WIDTH = 1280f;
	public const float HEIGHT = 720f;

	public static void ScaleGUI()
	{
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / WIDTH, Screen.height / HEIGHT, 1f));
	}
}
