/*
 * Acts as a click-catching layer behind popups. SetCurrentAcviecUI registers a popup and turns
 * this collider on. A later click on the collider closes every registered popup, the collider
 * itself and any pet selection. Before closing, a raycast on the MCNGUI layer checks whether the
 * click also landed on UI; if it did, the click is forwarded there instead and nothing closes. The
 * first click after each registration is only forwarded and never closes anything.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGEmptyCollider : MonoBehaviour
{
    public UIEventListener uiEventListener;

    // 클릭되면 꺼지도록
    [HideInInspector]
    public List<GameObject> activeList = new List<GameObject>();
    /// <summary>
    /// Set by SetCurrentAcviecUI and cleared by the next click, so that click only forwards to UI
    /// colliders.
    /// </summary>
    private bool bFirstClick = false;

    void Awake()
    {
        uiEventListener.onClick = new UIEventListener.VoidDelegate(OnClickCollider);
    }

    void OnClickCollider(GameObject go)
    {
        if (bFirstClick)
        {
            bFirstClick = false;
            CheckLayerMCNGUI();
            return;
        }

        if( CheckLayerMCNGUI() )
            return;

        if (activeList != null)
        {
            for (int i = 0; i < activeList.Count; ++i)
            {
                // Destroyed entries test false here and are skipped.
                if (activeList[i])
                    activeList[i].SetActive(false);
            }

            activeList.Clear();
        }

        this.gameObject.SetActive(false);

        // Pet selection is released only on this click path, not by ClearCurrentActiveUI.
        if (EntityMgr.Instance.petContainer != null)
            EntityMgr.Instance.petContainer.PetSelectRelease();
    }

    bool CheckLayerMCNGUI()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // Collects every hit on the MCNGUI layer along the ray from the main camera through the
        // mouse position.
        RaycastHit[] hit = Physics.RaycastAll(ray, Mathf.Infinity, (1 << LayerMask.NameToLayer("MCNGUI")));
        // More than one hit counts as a click on UI; one hit or none returns false, so the caller
        // goes on to close the popups.
        if( hit.Length > 1 )
        {
            for (int i = 0; i < hit.Length; ++i)
            {
                if (hit[i].collider != null)
                {
                    // Colliders whose names contain Left or Right get nothing; every other hit
                    // receives OnClick through SendMessage, which raises no error when no receiver
                    // exists.
                    if (hit[i].collider.name.Contains("Left")) continue;
                    if (hit[i].collider.name.Contains("Right")) continue;                   

                    hit[i].collider.gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
                }
            }

            return true;
        }


        return false;
    }

    public void SetCurrentAcviecUI(GameObject go)
    {
        // Duplicates are not checked, so the same object can be appended twice; closing only
        // deactivates it twice.
        activeList.Add(go);

        this.gameObject.SetActive(true);
        bFirstClick = true;
    }

    public void ClearCurrentActiveUI()
    {
        if( activeList != null )
        {
			for( int i = 0; i < activeList.Count; ++i )
            {
				if( activeList[i] )
					activeList[i].SetActive( false );
            }

            activeList.Clear();
        }

		this.gameObject.SetActive( false );
    }
}
