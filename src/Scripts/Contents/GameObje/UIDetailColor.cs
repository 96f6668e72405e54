/*
 * Drives a circular hue ring. Pressing or dragging near the ring snaps goThumb onto it and turns
 * the angle into a hue fraction, which tints matDetail, goes to the UISelectColor square and, if
 * present, sets the slider. ChangeSlider and SetColor work the other way, turning a hue into a
 * thumb position.
 */
using UnityEngine;

public class UIDetailColor : MonoBehaviour
{
    public GameObject goThumb;
	public Material matDetail;
	public UISelectColor color;
	public UISlider slider;

	private bool bDragging = false;
	public bool bSliderUpdate;
    public float fRadius = 135.0f;

	void Awake()
	{
		UIEventListener _listener = gameObject.AddComponent<UIEventListener>();
		_listener.onPress += new UIEventListener.BoolDelegate(this._OnPress);
		_listener.onDrag += new UIEventListener.VectorDelegate(this._OnDrag);
		bSliderUpdate = false;
	}

	void _OnPress(GameObject go, bool state)
	{
		Vector3 vPos = UIManager.Inst.uiCamera.camera.ScreenToWorldPoint(Input.mousePosition) - transform.position;
		Vector2 vPow = new Vector2(Mathf.Pow(vPos.x, 2), Mathf.Pow(vPos.y, 2));
		
		// A press counts only inside a band around the ring: 105 to 175 units from the centre with
		// the default fRadius of 135. A press outside the band turns dragging off.
		if (Mathf.Pow(fRadius-30.0f, 2) > (vPow.x + vPow.y) || 
			Mathf.Pow(fRadius+40.0f, 2) < (vPow.x + vPow.y))
		{
			bDragging = false;
			return;
		}
		
		bDragging = state;
		// Scaling the offset by f places the thumb exactly fRadius from the centre, in the
		// direction that was pressed.
		float f = fRadius / Mathf.Sqrt(vPow.x + vPow.y);
		
		goThumb.transform.localPosition = new Vector3(vPos.x * f, vPos.y * f, goThumb.transform.localPosition.z);
		CalculateHue(vPos, vPow, true);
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
			Vector2 vPow = new Vector2(Mathf.Pow(vPos.x, 2), Mathf.Pow(vPos.y, 2));
			
			float f = fRadius / Mathf.Sqrt(vPow.x + vPow.y);
			
			goThumb.transform.localPosition = new Vector3(vPos.x * f, vPos.y * f, goThumb.transform.localPosition.z);
			CalculateHue(vPos, vPow, true);
		}
	}

	private void CalculateHue(Vector3 point, Vector2 pow, bool render)
	{
		float value = 0;
		// Acos gives 0 to about 3.14 for the upper half, and the lower half uses 6 minus that
		// value. Dividing by 6 gives the hue; for example, straight up gives 1.571/6 = 0.262.
		if (point.y >= 0)
		{
			value = Mathf.Acos(point.x / Mathf.Sqrt(pow.x + pow.y));
		}
		else
		{
			value = Mathf.Acos(point.x / Mathf.Sqrt(pow.x + pow.y));
			value = 6 - value;
		}
		
		Color c = new HSBColor(value / 6, 1, 1).ToColor();
		matDetail.SetColor("_Color", c);
		
		color.SetHue(c, value / 6, render);
		// Clearing bSliderUpdate makes the next ChangeSlider call pass render false to SetHue, so
		// that call does not fire onSetColor; later calls do fire it.
		bSliderUpdate = false;
		
		if (slider != null)
		{
			slider.value = value / 6;
		}
	}

	public void ChangeSlider()
	{
		if (slider == null)
		{
			return;
		}
		
		Color c = new HSBColor(slider.value, 1, 1).ToColor();
		color.SetHue(c, slider.value, bSliderUpdate);
		bSliderUpdate = true;
		matDetail.SetColor("_Color", c);
		
		float v =slider.value * 6;
		float sign = 1;
		// This reverses CalculateHue: values past 3 are mirrored and placed below the centre line
		// by giving y a negative sign.
		if (v > 3)
		{
			v = 6 - v;
			sign = -1;
		}
		float x = fRadius * Mathf.Cos(v);
		float y = Mathf.Pow(fRadius, 2) - Mathf.Pow(x, 2);
		y = Mathf.Sqrt(y) * sign;
		
		goThumb.transform.localPosition = new Vector3(x, y, goThumb.transform.localPosition.z);
	}

	public void SetColor(Color c)
	{
		HSBColor h = new HSBColor(c);
		color.SetHue(c, h.h, false);
		matDetail.SetColor("_Color", c);
		
		float v = h.h * 6;
		float sign = 1;
		if (v > 3)
		{
			v = 6 - v;
			sign = -1;
		}
		float x = fRadius * Mathf.Cos(v);
		float y = Mathf.Pow(fRadius, 2) - Mathf.Pow(x, 2);
		y = Mathf.Sqrt(y) * sign;
		
		goThumb.transform.localPosition = new Vector3(x, y, goThumb.transform.localPosition.z);
	}
}
