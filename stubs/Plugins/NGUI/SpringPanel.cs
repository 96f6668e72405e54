// Stand-in for NGUI's SpringPanel: springs a panel to a target local position over frames, shifting its clip offset to match.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public static SpringPanel current;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, RealTime.deltaTime);
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done)
		{
			after = target;
			enabled = false;
		}
		t.localPosition = after;
		// NGUI also refreshes the scroll bars of a UIScrollView on the panel at this point; this
		// stub does not.
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector2 co = panel.clipOffset;
			co.x -= after.x - before.x;
			co.y -= after.y - before.y;
			panel.clipOffset = co;
		}
		if (done && onFinished != null)
		{
			current = this;
			onFinished();
			current = null;
		}
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
