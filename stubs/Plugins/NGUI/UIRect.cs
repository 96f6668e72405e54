// Stand-in for NGUI's UIRect: the base of widgets and panels (cached transform, alpha inherited down the hierarchy).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	Transform mTrans;
	GameObject mGo;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
	public GameObject cachedGameObject { get { if (mGo == null) mGo = gameObject; return mGo; } }

	public abstract float alpha { get; set; }

	// This rect's alpha times that of every UIRect above it.
	public float finalAlpha
	{
		get
		{
			float a = alpha;
			for (Transform t = cachedTransform.parent; t != null; t = t.parent)
			{
				UIRect r = t.GetComponent<UIRect>();
				if (r != null) a *= r.alpha;
			}
			return a;
		}
	}
}
