/*
 * Moves its object vertically whenever the UI camera's orthographic size changes. The new position
 * is computed from an origin and its sign, which are saved in Start or SetPosition.
 */
using System;
using UnityEngine;

public class PositionStretch : MonoBehaviour
{
	public enum Type
	{
		None,
		Anchor,
		Rate
	}

	private float fSize;

	private float fSign = 1f;

	public PositionStretch.Type type;

	private Vector3 origin = Vector3.zero;

	private void Start()
	{
		this.origin = base.transform.position;
		this.fSign = ((this.origin.y >= 0f) ? 1f : -1f);
	}

	private void Update()
	{
		if (this.type == PositionStretch.Type.None)
		{
			return;
		}
		if (this.fSize != UIManager.Inst.uiCamera.cachedCamera.orthographicSize)
		{
			this.fSize = UIManager.Inst.uiCamera.cachedCamera.orthographicSize;
			if (this.type == PositionStretch.Type.Anchor)
			{
				// Anchor shifts the origin by the size's distance from 360, in the origin's
				// direction. For example, y 300 at size 400 becomes 340, and y -300 becomes -340.
				base.transform.position = new Vector3(this.origin.x, this.origin.y + (this.fSize - 360f) * this.fSign, this.origin.z);
			}
			else if (this.type == PositionStretch.Type.Rate)
			{
				// Rate keeps the origin's share of 360. For example, |y| 180 at size 400 gives 200
				// (signed by fSign). Lerp clamps, so any |y| above 360 lands at the full size.
				base.transform.position = new Vector3(this.origin.x, Mathf.Lerp(0f, this.fSize * this.fSign, Mathf.Abs(this.origin.y) / 360f), this.origin.z);
			}
		}
	}

	public void SetPosition(Vector3 position)
	{
		this.origin = position;
		this.fSign = ((this.origin.y >= 0f) ? 1f : -1f);
		// Zeroing fSize makes the next Update see a size change and reapply the layout.
		this.fSize = 0f;
	}
}
