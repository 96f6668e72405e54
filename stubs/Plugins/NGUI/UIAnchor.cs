// Stand-in for NGUI's UIAnchor: keeps its camera; nothing is laid out against the screen here.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
}
