/*
 * Hides this church panel by deactivating its game object when funcClose runs.
 */
using UnityEngine;

public class NGTownChurch : MonoBehaviour
{
    public void funcClose()
    {
        gameObject.SetActive(false);
    }
}
