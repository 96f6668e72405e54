/// <summary>
/// Two rotation directions: left and right.
/// </summary>
public enum RotationState
{
    LEFT,
    RIGHT
}
