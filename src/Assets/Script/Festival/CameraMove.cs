/*
 * Moves this object's local Y to follow a target's local Y plus 193, keeping it at or below 0 and
 * not below a floor. SetTarget sets that floor from a count and turns following on. Stop turns it
 * off. The TopOn and BottomOn methods place the Y directly and do not depend on a target.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
	public Transform myTf;

	public Transform target;

	public float lastY;

	private float y;

	private void Start()
	{
		this.myTf = base.gameObject.transform;
	}

	private void LateUpdate()
	{
		if (this.target != null)
		{
			this.y = this.target.localPosition.y + 193f;
			// The 0 ceiling is checked first, so when lastY is above 0 (count of 4 or less) any Y
			// below lastY is raised to lastY, above 0.
			if (this.y > 0f)
			{
				this.y = 0f;
			}
			else if (this.y < this.lastY)
			{
				this.y = this.lastY;
			}
			this.myTf.localPosition = new Vector3(this.myTf.localPosition.x, this.y, this.myTf.localPosition.z);
		}
	}

	public void SetTarget(Transform _target, int count)
	{
		base.enabled = true;
		this.target = _target;
		// The floor drops by 124 per count, for example count 5 gives 500 - 620 = -120, so the
		// followed Y stays within -120 to 0.
		this.lastY = (float)(count * -124 + 500);
	}

	public void Stop()
	{
		base.enabled = false;
		this.target = null;
	}

	public void TopOn()
	{
		this.myTf.localPosition = new Vector3(this.myTf.localPosition.x, 0f, this.myTf.localPosition.z);
	}

	public void TopOn(Vector3 worldTargetPostion)
	{
		this.myTf.localPosition = new Vector3(this.myTf.localPosition.x, worldTargetPostion.y, this.myTf.localPosition.z);
	}

	public void BottomOn(Vector3 worldTargetPostion)
	{
		// Offsets the given Y by 510 - 122 = 388 so the target sits near the bottom edge rather
		// than the top.
		this.myTf.localPosition = new Vector3(this.myTf.localPosition.x, worldTargetPostion.y + 510f - 122f, this.myTf.localPosition.z);
	}
}
