// Stand-in for 2D Toolkit's tk2dSpriteAnimation: a library of clips found by name.
public class tk2dSpriteAnimation
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		foreach (var clip in clips)
			if (clip != null && clip.name == name)
				return clip;
		return null;
	}
}
