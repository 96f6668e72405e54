/// <summary>
/// Four GPU family values, numbered from zero in the order declared.
/// </summary>
public enum GPUType
{
	eMali,
	eAdreno,
	eTegra,
	ePowerVR,
}
