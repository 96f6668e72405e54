// Stand-in for 2D Toolkit's tk2dSprite: a plain tk2dBaseSprite.
public class tk2dSprite : tk2dBaseSprite
{
}
