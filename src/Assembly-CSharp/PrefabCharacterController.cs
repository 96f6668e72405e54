/*
 * Snaps this object to its parent's origin after each frame's updates.
 */
using UnityEngine;

public class PrefabCharacterController : MonoBehaviour
{
    private void LateUpdate()
    {
        base.gameObject.transform.localPosition = Vector3.zero;
    }
}
