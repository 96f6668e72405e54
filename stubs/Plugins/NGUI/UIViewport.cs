// Stand-in for NGUI's UIViewport: keeps its source camera and size; no camera rectangle is set here.
using UnityEngine;

public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public float fullSize = 1f;
}
