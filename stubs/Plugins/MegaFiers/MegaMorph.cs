// Stand-in for Mega-Fiers' MegaMorph (morph modifier): keeps whether it is on, animating and at which time.
using UnityEngine;

public class MegaMorph : MonoBehaviour
{
	public bool ModEnabled = true;
	public bool animate;
	public float animtime;
}
