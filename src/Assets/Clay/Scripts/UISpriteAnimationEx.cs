/*
 * Overrides the sprite animation step to report each frame shown and the end of a non-looping run.
 */
using UnityEngine;

// 프레임마다 OnFrame, 한 번 재생이 끝나면 OnComplete 를 부르는 UISpriteAnimation
public class UISpriteAnimationEx : UISpriteAnimation
{
	public delegate void CompleteDelegate(UISpriteAnimationEx ani);
	public delegate void FrameDelegate(UISpriteAnimationEx ani, int frame);

	public CompleteDelegate OnComplete;
	public FrameDelegate OnFrame;

	protected override void Update()
	{
		if (!mActive || mSpriteNames.Count < 2 || mFPS <= 0) return;
		mDelta += RealTime.deltaTime;
		float rate = 1f / mFPS;
		// Advances at most one frame per Update; when a run ends with loop off, it keeps the last
		// sprite and fires OnComplete without OnFrame.
		if (rate >= mDelta) return;
		mDelta -= rate;
		if (++mIndex >= mSpriteNames.Count)
		{
			mIndex = 0;
			mActive = mLoop;
			if (!mActive)
			{
				if (OnComplete != null) OnComplete(this);
				return;
			}
		}
		mSprite.spriteName = mSpriteNames[mIndex];
		if (OnFrame != null) OnFrame(this, mIndex);
	}
}
