/// <summary>
/// Holds height, weight, breast level and scale state for one character.
/// </summary>
public class OneTimeAnimationInfo
{
    public int height;
    public int weight;
    public int breast;
    public CharacterScale.SCALE_STATE scale;
}
