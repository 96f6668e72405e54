/*
 * Whenever the screen size changes, it resizes the orthographic camera and copies the new size to
 * every listed viewport.
 */
using LitJson;
using UnityEngine;

public class KFWideView : MonoBehaviour
{
	public UIViewport[] uiViewports;

	public float mainCameraSize = 360f;

	public float rate = 0.5625f;

	private Vector2 backupScreenSize = Vector2.zero;

	private void Update()
	{
		this.CheckRootHeight();
	}

	private void CheckRootHeight()
	{
		if (this.backupScreenSize.x != (float)Screen.width || this.backupScreenSize.y != (float)Screen.height)
		{
			// Size is mainCameraSize times height/width divided by rate, e.g. 1024x768 gives 360 *
			// 0.75 / 0.5625 = 480, and it never goes below 360.
			base.camera.orthographicSize = Mathf.Clamp(this.mainCameraSize * ((float)Screen.height / (float)Screen.width) / this.rate, this.mainCameraSize, 10000f);
			this.backupScreenSize.x = (float)Screen.width;
			this.backupScreenSize.y = (float)Screen.height;
			foreach (UIViewport uIViewport in this.uiViewports)
			{
				uIViewport.fullSize = base.camera.orthographicSize;
			}
		}
	}
}
