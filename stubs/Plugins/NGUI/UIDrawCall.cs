// Stand-in for NGUI's UIDrawCall: a batch of widgets drawn by a panel. Nothing is drawn here, so no draw call is ever made.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None, SoftClip, AlphaClip }

	static BetterList<UIDrawCall> mActiveList = new BetterList<UIDrawCall>();

	public static BetterList<UIDrawCall> activeList { get { return mActiveList; } }

	public UIPanel panel;
	public int renderQueue;
}
