/*
 * Shows a full-screen background built from a day sprite and a dusk sprite layered together.
 * SetRandTex picks one of three scenes, never the same one twice in a row, and rescales both
 * sprites to fit the camera. DayTime and NightTime cross-fade the two layers by alpha tweens. The
 * dusk layer is deactivated after fading out and reactivated before fading in.
 */
using UnityEngine;

public class ClayBackGround : MonoBehaviour {

    public tk2dSprite sprDayTime;
	public tk2dSprite sprNightTime;
	public Camera camera;

	int oldBackgroundIndex = -1;
	
    void Start() {
        setSize();
    }

    void setSize()
    {
        float height = camera.orthographicSize / 360.0f;
        float width = (float)Screen.width / (float)Screen.height;
        // The sprites are scaled so 512 units span the orthographic height, with x widened by the
        // aspect ratio. Example: size 360 gives 1.40625; at 16:9, x is 1.778 × 1.40625 / 2 = 1.25.
        float scale = (camera.orthographicSize * 2.0f) / 512.0f;
        Vector3 wh = new Vector3(width * scale  / 2, scale, 1);
        sprDayTime.scale = wh;
		sprNightTime.scale = wh;
    }

    void SetTexture(int index)
    {
        // Any other index leaves the sprites unchanged but still rescales them.
        if (index == 0)
        {
            sprDayTime.spriteId = sprDayTime.GetSpriteIdByName("Farm");
            sprNightTime.spriteId = sprNightTime.GetSpriteIdByName("Farm_Dusk");
        }
        else if (index == 1)
        {
            sprDayTime.spriteId = sprDayTime.GetSpriteIdByName("Lake");
            sprNightTime.spriteId = sprNightTime.GetSpriteIdByName("Lake_Dusk");
        }
        else if (index == 2)
        {
            sprDayTime.spriteId = sprDayTime.GetSpriteIdByName("Field");
            sprNightTime.spriteId = sprNightTime.GetSpriteIdByName("Field_Dusk");
        }

        setSize();
    }

	public void SetRandTex() {
		// Random.Range with int bounds excludes 3, so this yields 0 to 2. It rerolls while the
		// pick equals the last one; the initial -1 accepts any first pick.
		int nRand = Random.Range(0, 3);
		while (oldBackgroundIndex == nRand) {
			nRand = Random.Range(0, 3);
		}
		SetTexture(nRand);
		oldBackgroundIndex = nRand;
	}

    public void DayTime(float time)
    {
		// 1.5
		TweenColorEx tween = TweenColorEx.Begin(sprDayTime.gameObject, time, new Color(1, 1, 1, 1));
		TweenColorEx tween2 = TweenColorEx.Begin(sprNightTime.gameObject, time, new Color(1, 1, 1, 0));
		EventDelegate.Set(tween2.onFinished, OnCompleteColor);
    }
    
	public void NightTime(float time)
    {
		// 1.5
		TweenColorEx tween = TweenColorEx.Begin(sprDayTime.gameObject, time, new Color(1, 1, 1, 0));
		sprNightTime.gameObject.SetActive(true);
        TweenColorEx tween2 = TweenColorEx.Begin(sprNightTime.gameObject, time, new Color(1, 1, 1, 1));
		// Clearing the finish list keeps OnCompleteColor from hiding the dusk sprite this call has
		// just faded in.
		tween2.onFinished.Clear();
	}

	void OnCompleteColor() {
		sprNightTime.gameObject.SetActive(false);
	}
}
