// Stand-in for NGUI's TweenTransform: tweens position, rotation and scale from one transform to another.
using UnityEngine;

public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	bool mCached;
	Vector3 mPos, mScale;
	Quaternion mRot;

	/// <summary>
	/// NGUI can also reparent to the to transform when finished; this stub never does.
	/// </summary>
	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (to == null) return;
		Transform t = transform;
		if (!mCached)
		{
			mCached = true;
			mPos = t.position;
			mRot = t.rotation;
			mScale = t.localScale;
		}
		Vector3 p0 = from != null ? from.position : mPos, s0 = from != null ? from.localScale : mScale;
		Quaternion r0 = from != null ? from.rotation : mRot;
		t.position = p0 * (1f - factor) + to.position * factor;
		t.localScale = s0 * (1f - factor) + to.localScale * factor;
		t.rotation = Quaternion.Slerp(r0, to.rotation, factor);
	}
}
