/*
 * On Android and iPhone, stretches x by the screen aspect divided by the 1280x800 design aspect;
 * for example, a 1920x1080 screen gives about 1.11.
 */
using UnityEngine;

public class ScreenSizeFix : MonoBehaviour {

	public float makeScreenWidth = 1280;
	public float makeScreenHeight = 800;
	
	void Awake () {
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			transform.localScale = new Vector3((float)Screen.width / (float)makeScreenWidth * ((float)makeScreenHeight/Screen.height), 1, 1);
		}
	}
}
