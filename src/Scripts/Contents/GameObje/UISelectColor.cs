/*
 * Drives a square saturation/brightness picker. The thumb is clamped to a 120-unit square centred
 * on this object, and its position becomes fX and fY in 0..1. SetHue mixes the current hue color
 * with gray using those values, shows the result on sprSelColor and, when render is true, reports
 * it through onSetColor.
 */
using UnityEngine;

public class UISelectColor : MonoBehaviour
{
    public delegate void SetColorDelegate(Color color);

    public GameObject goThumb;
	public UISprite sprSelColor;

	private bool bDragging = false;
	/// <summary>
	/// With the starting values fX 1 and fY 0, SetHue returns the pure hue color.
	/// </summary>
	float fX = 1;
	float fY;
	float fBGBound = 120;
	float fBGBoundHalf = 60;
	float fH;
	Color cColor = Color.red;

	public SetColorDelegate onSetColor;

	void Awake()
	{
		UIEventListener _listener = gameObject.AddComponent<UIEventListener>();
		_listener.onPress += new UIEventListener.BoolDelegate(this._OnPress);
		_listener.onDrag += new UIEventListener.VectorDelegate(this._OnDrag);
	}

	void _OnPress(GameObject go, bool state)
	{
		bDragging = state;
		if (state == false)
		{
			return;
		}
		
		Vector3 vPos = UIManager.Inst.uiCamera.camera.ScreenToWorldPoint(Input.mousePosition) - transform.position;
		
		if (vPos.x < -fBGBoundHalf)
		{
			vPos.x = -fBGBoundHalf;
		}
		else if (vPos.x > fBGBoundHalf)
		{
			vPos.x = fBGBoundHalf;
		}
		
		if (vPos.y < -fBGBoundHalf)
		{
			vPos.y = -fBGBoundHalf;
		}
		else if (vPos.y > fBGBoundHalf)
		{
			vPos.y = fBGBoundHalf;
		}
		
		goThumb.transform.localPosition = new Vector3(vPos.x, vPos.y, goThumb.transform.localPosition.z);
		
		// Maps the clamped offset to 0..1; for example, the left edge at -60 gives 0 and the
		// centre gives 0.5.
		fX = (vPos.x + fBGBoundHalf) / fBGBound;
		fY = (vPos.y + fBGBoundHalf) / fBGBound;
		
		SetHue(cColor, fH, true);
	}

	void _OnDrag(GameObject go, Vector2 delta)
	{
		if (Input.touchCount > 1)
		{
			return;
		}
		
		if (bDragging)
		{
			Vector3 vPos = UIManager.Inst.uiCamera.camera.ScreenToWorldPoint(Input.mousePosition) - transform.position;
			
			if (vPos.x < -fBGBoundHalf)
			{
				vPos.x = -fBGBoundHalf;
			}
			else if (vPos.x > fBGBoundHalf)
			{
				vPos.x = fBGBoundHalf;
			}
			
			if (vPos.y < -fBGBoundHalf)
			{
				vPos.y = -fBGBoundHalf;
			}
			else if (vPos.y > fBGBoundHalf)
			{
				vPos.y = fBGBoundHalf;
			}
			
			goThumb.transform.localPosition = new Vector3(vPos.x, vPos.y, goThumb.transform.localPosition.z);
			
			fX = (vPos.x + fBGBoundHalf) / fBGBound;
			fY = (vPos.y + fBGBoundHalf) / fBGBound;
			
			SetHue(cColor, fH, true);
		}
	}

	public void SetHue(Color color, float hue, bool render)
	{
		fH = hue;
		cColor = color;
		
		Color saturationColor = new Color(fX, fX, fX);
		
		// For hue color c and gray g, these steps work out to c*(1-fY)*fY + g*fY*fY + c*fX +
		// g*fY*fX before clamping. For example, fX 0 with fY 1 gives plain gray, and fX 0 with fY
		// 0 gives black.
		color -= (color - Color.gray) * fY;
		
		color *= fY;
		
		color +=  cColor * saturationColor + (Color.gray * fY * fX);
		
		color.r = Mathf.Clamp01(color.r);
		color.g = Mathf.Clamp01(color.g);
		color.b = Mathf.Clamp01(color.b);
		
		color.a = 1;
		
		sprSelColor.color = color;
	
        if (onSetColor != null && render)
        {
			onSetColor(color);
		}
	}
}
