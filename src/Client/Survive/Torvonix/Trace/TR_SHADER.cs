/*
 * Trace event naming a shader by folder and name.
 */
using UnityEngine;

public class TR_SHADER : TR_Base
{
	public string folder;
	public string shaderName;
}
