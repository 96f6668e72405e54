/*
 * Scales its sprite uniformly by how far the screen aspect is from 16:9, recomputing only when
 * that ratio changes.
 */
using UnityEngine;

public class SpriteStretch : MonoBehaviour
{
	private UISprite uiSprite;

	private float fCurRate = 1f;

	private void OnEnable()
	{
		this.uiSprite = base.gameObject.GetComponent<UISprite>();
		if (this.uiSprite == null)
		{
			// Without a UISprite the component disables itself, so Update stops running.
			base.enabled = false;
			return;
		}
		this.fCurRate = 1f;
	}

	private void Update()
	{
		// At 16:9 the value is 1. Taller and wider screens both end up above 1: 1024x768 gives
		// about 1.33, and 2400x1080 switches to width/height*0.5625 for 1.25.
		float num = (float)Screen.height / (float)Screen.width * 1.7777777f;
		if (this.fCurRate != num)
		{
			this.fCurRate = num;
			if (num < 1f)
			{
				num = (float)Screen.width / (float)Screen.height * 0.5625f;
			}
			if (this.uiSprite)
			{
				this.uiSprite.transform.localScale = new Vector3(num, num, 1f);
			}
			else
			{
				base.enabled = false;
			}
		}
	}
}
