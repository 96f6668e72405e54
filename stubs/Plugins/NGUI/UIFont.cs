// Stand-in for NGUI's UIFont: a bitmap font asset that labels refer to (kept by reference only).
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
