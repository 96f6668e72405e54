// Stand-in for NGUI's SpringPosition: springs an object to a target local position over frames, then calls onFinished.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	public delegate void OnFinished();

	public static SpringPosition current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	float mThreshold;

	void Update()
	{
		Transform t = transform;
		if (mThreshold == 0f) mThreshold = (target - t.localPosition).sqrMagnitude * 0.00001f;
		// Always local space and scaled time; NGUI can also spring in world space or ignore time
		// scale.
		t.localPosition = NGUIMath.SpringLerp(t.localPosition, target, strength, Time.deltaTime);
		if (mThreshold < (target - t.localPosition).sqrMagnitude) return;
		t.localPosition = target;
		enabled = false;
		if (onFinished != null)
		{
			current = this;
			onFinished();
			current = null;
		}
	}

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		if (!sp.enabled)
		{
			sp.mThreshold = 0f;
			sp.enabled = true;
		}
		return sp;
	}
}
