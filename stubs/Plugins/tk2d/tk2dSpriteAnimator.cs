// Stand-in for 2D Toolkit's tk2dSpriteAnimator: plays a clip over frames (Time.deltaTime), fires frame events and AnimationCompleted.
using System;
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimation Library;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

	tk2dSpriteAnimationClip currentClip;
	float clipTime;
	int step;
	int playId;
	bool playing;

	public void Play(string name)
	{
		var clip = Library != null ? Library.GetClipByName(name) : null;
		Play(clip ?? PlaceholderClip(name));
	}

	public void Play(tk2dSpriteAnimationClip clip)
	{
		currentClip = clip;
		clipTime = 0f;
		step = 0;
		playId++;
		playing = clip.frames.Length > 0;
		if (playing)
			ShowFrame(clip, 0);
	}

	public void Stop() { playing = false; }

	// No clip art ships: a clip missing from the library plays as one blank frame, once, named after the clip.
	tk2dSpriteAnimationClip PlaceholderClip(string name)
	{
		var sprite = GetComponent<tk2dBaseSprite>();
		var blank = new tk2dSpriteAnimationFrame { spriteId = sprite != null ? sprite.GetSpriteIdByName(name) : 0 };
		return new tk2dSpriteAnimationClip { name = name, frames = new[] { blank }, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once };
	}

	void Update()
	{
		if (!playing)
			return;
		var clip = currentClip;
		int id = playId;
		clipTime += Time.deltaTime * clip.fps;
		int target = (int)clipTime;
		int count = clip.frames.Length;
		bool ends = clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && target >= count;
		int last = ends ? count - 1 : target;
		for (int s = step + 1; s <= last && id == playId; s++)
		{
			step = s;
			ShowFrame(clip, s % count);
		}
		if (ends && id == playId && playing)
		{
			playing = false;
			if (AnimationCompleted != null)
				AnimationCompleted(this, clip);
		}
	}

	void ShowFrame(tk2dSpriteAnimationClip clip, int index)
	{
		var f = clip.frames[index];
		var sprite = GetComponent<tk2dBaseSprite>();
		if (sprite != null)
			sprite.SetSprite(f.spriteId);
		if (f.triggerEvent && AnimationEventTriggered != null)
			AnimationEventTriggered(this, clip, index);
	}
}
