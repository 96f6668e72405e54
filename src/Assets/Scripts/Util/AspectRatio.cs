/*
 * Keeps the attached camera's orthographic size in step with the screen. It recomputes only when
 * the width or height changes and clamps the result to 360–10000. The component disables itself
 * when there is no camera.
 */
using UnityEngine;

public class AspectRatio : MonoBehaviour
{
	private Vector2 backupScreenSize = Vector2.zero;
	
	void Start()
	{
		if (!camera)
		{
			enabled = false;
			return;
		}
		// backupScreenSize starts at zero, so this first call always applies a size.
		Update();
	}

	void Update()
	{
		if (!camera)
		{
			enabled = false;
			return;
		}
		if (backupScreenSize.x != Screen.width || backupScreenSize.y != Screen.height)
		{
			backupScreenSize.x = Screen.width;
			backupScreenSize.y = Screen.height;

			camera.orthographicSize = Mathf.Clamp(UICore.orthographicSize(Screen.width, Screen.height), 360.0f, 10000.0f) ;
		}
	}
}
