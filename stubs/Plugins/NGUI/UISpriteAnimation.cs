// Stand-in for NGUI's UISpriteAnimation: steps the sprite through the atlas's sprites named with a prefix, at framesPerSecond.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class UISpriteAnimation : MonoBehaviour
{
	[HideInInspector][SerializeField] protected int mFPS = 30;
	[HideInInspector][SerializeField] protected string mPrefix = "";
	[HideInInspector][SerializeField] protected bool mLoop = true;

	protected UISprite mSprite;
	protected float mDelta;
	protected int mIndex;
	protected bool mActive = true;
	protected List<string> mSpriteNames = new List<string>();

	public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }
	public string namePrefix { get { return mPrefix; } set { if (mPrefix != value) { mPrefix = value; RebuildSpriteList(); } } }
	public bool loop { get { return mLoop; } set { mLoop = value; } }
	public bool isPlaying { get { return mActive; } }

	protected virtual void Start() { RebuildSpriteList(); }

	protected virtual void Update()
	{
		if (!mActive || mSpriteNames.Count < 2 || mFPS <= 0) return;
		mDelta += RealTime.deltaTime;
		float rate = 1f / mFPS;
		if (rate >= mDelta) return;
		mDelta -= rate;
		if (++mIndex >= mSpriteNames.Count)
		{
			mIndex = 0;
			mActive = mLoop;
		}
		if (mActive) mSprite.spriteName = mSpriteNames[mIndex];
	}

	// The atlas's sprites whose names start with the prefix, in name order.
	public void RebuildSpriteList()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mSpriteNames.Clear();
		if (mSprite == null || mSprite.atlas == null) return;
		foreach (UISpriteData sd in mSprite.atlas.spriteList)
			if (string.IsNullOrEmpty(mPrefix) || sd.name.StartsWith(mPrefix)) mSpriteNames.Add(sd.name);
		mSpriteNames.Sort();
	}

	public void Play() { mActive = true; }

	public void Pause() { mActive = false; }

	public void Reset()
	{
		mActive = true;
		mIndex = 0;
		if (mSprite != null && mSpriteNames.Count > 0) mSprite.spriteName = mSpriteNames[mIndex];
	}
}
