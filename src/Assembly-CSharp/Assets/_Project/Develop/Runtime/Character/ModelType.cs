/// <summary>
/// Part categories of a character model: body, face and hair.
/// </summary>
public enum ModelType
{
	eBody,
	eFace,
	eHair,
}
