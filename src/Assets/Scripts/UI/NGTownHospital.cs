/*
 * Hides this hospital panel by deactivating its game object when funcClose runs.
 */
using UnityEngine;

public class NGTownHospital : MonoBehaviour
{
    public void funcClose()
    {
        gameObject.SetActive(false);
    }
}
