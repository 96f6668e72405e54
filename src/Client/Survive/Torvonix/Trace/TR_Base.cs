/*
 * ScriptableObject base for trace events: track name, frame span, track number.
 */
using UnityEngine;

public class TR_Base : ScriptableObject
{
	public string trackName;
	public int startFrame;
	public int numFrames;
	public int numTrack;
}
