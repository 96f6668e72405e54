/*
 * A ScriptableObject asset whose only data is a serialized string array.
 */
using UnityEngine;

public class StringHolder : ScriptableObject
{
    public string[] content;
}
