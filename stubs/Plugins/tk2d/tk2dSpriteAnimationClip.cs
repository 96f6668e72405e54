// Stand-in for 2D Toolkit's tk2dSpriteAnimationClip and its frames: a named run of sprite frames at an fps, looping or once.
public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once }

	public string name = "Unnamed";
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30f;
	public WrapMode wrapMode = WrapMode.Loop;

	public tk2dSpriteAnimationFrame GetFrame(int frame) { return frames[frame]; }
}

public class tk2dSpriteAnimationFrame
{
	public int spriteId;
	public bool triggerEvent;
	public int eventInt;
}
