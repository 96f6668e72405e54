/*
 * Each frame, copies the assigned camera's forward direction onto this object so it faces the same
 * way as the camera.
 */
using UnityEngine;
public class UIBillboard : MonoBehaviour
{
    public Camera target;
   
    void Update()
    {
        if( target != null )
        {
            if (gameObject.transform.forward != target.transform.forward)
                gameObject.transform.forward = target.transform.forward;
        }
    }
}
