/*
 * Drives the restaurant food-choice screen that SetTownDialog starts. SetReatauranStart shows the
 * dialog and store panels and locks the answer collider for one second, which Update counts down
 * before unlocking it. Closing through funcClose hides the screen and advances the town dialog.
 * Update also closes the screen and the dialog whenever the town menu is hidden. Item details go
 * through _info, with ESC routed to OnCloseItemInfo while they are open.
 */
using UnityEngine;

public class NGTownRestaurant : MonoBehaviour
{
    public UITexture texFace;
    public BoxCollider colliderAnswer;

    public UIPanel uiPanelDialog;
    public UIPanel uiPanelStore;

    public PanelItemInfo _info;

    /// <summary>
    /// Seconds left before the answer collider is enabled again; 0 or less means no countdown is
    /// running.
    /// </summary>
    private float fTime = 0;

    /// <summary>
    /// Enable and disable both hide the panels, so a plain SetActive(true) shows an empty screen
    /// until SetActiveAllPanel(true) runs.
    /// </summary>
    private void OnEnable()
    {
        SetActiveAllPanel(false);
    }

    private void OnDisable()
    {
        SetActiveAllPanel(false);
    }

    private void Update()
    {
        // Checked every frame, so hiding the town menu by any route also hides this screen and the
        // dialog.
        if (UIManager.Inst.ngTownMenu.gameObject.activeSelf == false)
        {
            gameObject.SetActive(false);
            Managers.uiDialog.Active(false);
        }

        if (fTime > 0)
        {
            fTime -= Time.deltaTime;
            // Starting from 1 at 60 fps, the collider comes back after about 60 frames, on the
            // first frame fTime drops below zero.
            if (fTime < 0)
            {
                if (colliderAnswer != null)
                {
                    colliderAnswer.enabled = true;
                    // The collider's object is switched off and on after the change, the same way
                    // as when it was locked.
                    colliderAnswer.gameObject.SetActive(false);
                    colliderAnswer.gameObject.SetActive(true);
                }
            }
        }
    }

    void SetActiveAllPanel(bool bActive)
    {
        if (uiPanelDialog != null)
            uiPanelDialog.gameObject.SetActive(bActive);
        if (uiPanelStore != null)
            uiPanelStore.gameObject.SetActive(bActive);

        // Only showing starts the lock; hiding leaves fTime and the collider as they are.
        if (bActive)
        {
            fTime = 1f;
            if (colliderAnswer != null)
            {
                colliderAnswer.enabled = false;
                colliderAnswer.gameObject.SetActive(false);
                colliderAnswer.gameObject.SetActive(true);
            }
        }
    }

    public void SetReatauranStart()
    {
        // Activating first fires OnEnable, which hides the panels, and only then are they shown;
        // the reverse order would leave them hidden.
        gameObject.SetActive(true);
        SetActiveAllPanel(true);
    }

    public void OnClickAnswer()
    {
        funcClose();
    }

    public void funcClose()
    {
        gameObject.SetActive(false);
        Managers.uiDialog.NextData();
    }

    /// <summary>
    /// Does nothing without _info. Switches an existing shop panel to its Cook tab, fills _info,
    /// then points ESC at OnCloseItemInfo.
    /// </summary>
    public void SetItemInfo(GameTableStruct.ITEM_TABLE item)
    {
        if (_info == null)
            return;

        if (UIManager.Inst.ngShop)
            if (UIManager.Inst.ngShop.panelShop)
                UIManager.Inst.ngShop.panelShop.SetCurOpenTab(NGShop.eShopTab.Cook);

        _info.SetItemInfo(item);
        UIManager.Inst.SetEscClose(UIManager.NGType.TownRestaurant, true, OnCloseItemInfo);
    }

    /// <summary>
    /// Each ESC closes one layer. An open info panel closes first. Once it is hidden, an open
    /// number box is cancelled and the handler is kept. When neither is open, the ESC entry is
    /// cleared. For example, with info open, the first ESC closes it and a second ESC clears the
    /// handler.
    /// </summary>
    public void OnCloseItemInfo()
    {
        if (_info.gameObject.activeSelf == true)
        {
            _info.OnClickClose(null);
        }
        else
        {
            if (_info.numberBox)
            {
                if (_info.numberBox.gameObject.activeSelf == true)
                {
                    _info.numberBox.OnClickCancel(null);
                    return;
                }
            }
            UIManager.Inst.SetEscClose(UIManager.NGType.TownRestaurant, false, null);

        }
    }

    public void SetTexFace(Texture tex)
    {
        if (texFace == null) return;
        if (tex != null)
        {
            if (texFace.gameObject.activeSelf == false)
                texFace.gameObject.SetActive(true);

            // uvRect is only recomputed when the texture actually changes.
            if (texFace.mainTexture != tex)
            {
                texFace.mainTexture = tex;

                // Square textures use the whole image. Other textures take a horizontal slice
                // starting at u 0.3 with width height/width; a 512-wide, 256-high face gives fH
                // 0.5 and shows u 0.3 to 0.8.
                if (tex.height == tex.width)
                    texFace.uvRect = new Rect(0, 0, 1, 1);
                else
                {
                    float fH = (float)tex.height / (float)tex.width;
                    texFace.uvRect = new Rect(0.3f, 0, fH, 1f);
                }
            }
        }
        else
        {
            // A null texture clears and hides the face.
            texFace.mainTexture = null;
            texFace.gameObject.SetActive(false);
        }
    }
}
