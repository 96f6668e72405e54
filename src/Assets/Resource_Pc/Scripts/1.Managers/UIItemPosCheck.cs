/*
 * Defers loading a list item's profile image until the item has stayed in the camera's vertical
 * view range for a while, and puts the placeholder texture back once it leaves. OnEnable starts
 * the coroutine named by state, defaulting to AlwaysCheck, and OnDisable stops it by the same
 * name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIItemPosCheck : MonoBehaviour
{
    public string state = string.Empty;
    public Camera viewCamera;
    Transform viewCameraTf;

    KFScoreItem item;
    float viewSize = 255;

    void Update(){}
    void Start()
    {
        if (item == null) item = GetComponent<KFScoreItem>();
        // Falls back to the nearest parent camera; its orthographic size sets the half-height of
        // the visible range.
        if (viewCamera == null) viewCamera = NGUITools.FindInParents<Camera>(gameObject);
        viewCameraTf = viewCamera.gameObject.transform;
        viewSize = viewCamera.orthographicSize;
    }

    void OnEnable()
    {
        if (string.IsNullOrEmpty(state)) state = "AlwaysCheck";
        // Starting by string means state must name a coroutine method, and the string form of
        // StopCoroutine can stop it later.
        StartCoroutine(state);
    }
    void OnDisable()
    {
        StopCoroutine(state);
    }

    IEnumerator AlwaysCheck()
    {
        float cameraY = 0;
        // Waits one frame so that Start has set item and the camera fields before the first check.
        yield return null;
        while(true)
        {
            if (item.bLoading)
            {
                // Out of range means the item's position, shifted 55 down, is more than viewSize +
                // 55 away from the camera's y.
                if ( Mathf.Abs(transform.position.y - 55 - viewCameraTf.position.y) > viewSize + 55)
                {
                    item.uiTexture.mainTexture = KakaoManager.Instance.tempImg;
                    item.bLoading = false;
                }
            }
            else if (Mathf.Abs(transform.position.y - 55 - viewCameraTf.position.y) <= viewSize + 55)
            {
                cameraY = viewCameraTf.position.y;
                // The image loads only if the camera moved less than 10 units over this 0.5 s, so
                // items that merely scroll past do not trigger loads.
                yield return new WaitForSeconds(0.5f);
                if (Mathf.Abs(cameraY - viewCameraTf.position.y) < 10)
                {
                    item.SetProfileImage();
                    item.bLoading = true;
                }
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

}
