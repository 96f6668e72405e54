// Stand-in for NGUI's UIImageButton: swaps the target sprite's name by state (normal, hover, pressed, disabled).
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite, hoverSprite, pressedSprite, disabledSprite;

	// Enabled with an enabled collider (or with no collider at all).
	public bool isEnabled
	{
		get { Collider col = GetComponent<Collider>(); return enabled && (col == null || col.enabled); }
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
			UpdateImage();
		}
	}

	void OnEnable() { UpdateImage(); }

	void UpdateImage()
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
		SetSprite(isEnabled ? normalSprite : disabledSprite);
	}

	void OnHover(bool isOver) { if (isEnabled) SetSprite(isOver ? hoverSprite : normalSprite); }

	void OnPress(bool pressed) { if (isEnabled) SetSprite(pressed ? pressedSprite : normalSprite); }

	void SetSprite(string sprite)
	{
		if (target == null || string.IsNullOrEmpty(sprite)) return;
		target.spriteName = sprite;
	}
}
