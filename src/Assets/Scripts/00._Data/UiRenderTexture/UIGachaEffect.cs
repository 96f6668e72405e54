/*
 * Runs a full-screen flash for a gacha reward and shows the reward window while the screen is
 * covered. StartEffect begins an Out phase that raises fAlpha from its current value up to fTime
 * (0.2 s). At that peak, Update switches to the In phase, opens the reward window through
 * ShowGachaReward, and lowers fAlpha from 0.8 to 0 over 0.8 s. OnGUI paints a tinted 1x1 texture
 * over the whole screen whenever the phase is not None.
 */
using UnityEngine;

public class UIGachaEffect : MonoBehaviour
{
    public enum FadeType { None, Out, Stop, In }

    /// <summary>
    /// Phase length in seconds. fAlpha / fTime gives the fade ratio that OnGUI draws.
    /// </summary>
    float fTime = 0.5f;
    private Texture2D texBlack;
    public Color color = new Color(1f, 1f, 1f, 1f);
    FadeType fade = FadeType.None;
    float fAlpha;
    bool bShow;
    
    void Awake()
    {
        if (texBlack == null)
        {
            texBlack = new Texture2D(1, 1);
            texBlack.SetPixel(0, 0, new Color(1, 1, 1, 1));
            texBlack.Apply();
        }
    }

    void Update()
    {
        if (fade == FadeType.None)
            return;

        switch (fade)
        {
            case FadeType.Out:
                // Clamp returns fTime itself at the upper bound, so the exact equality test below
                // does work. With fTime 0.2, the peak is reached after about 0.2 s of frames.
                fAlpha = Mathf.Clamp(fAlpha + Time.deltaTime, 0f, fTime);
                if (fAlpha == fTime)
                {
                    fade = FadeType.In;
                    // The reward window opens at the peak, while the overlay is at full strength,
                    // and then the overlay fades away over it.
                    ShowGachaReward();
                    fTime = 0.8f;
                    fAlpha = 0.8f;
                }
                break;
            case FadeType.In:
                fAlpha = Mathf.Clamp(fAlpha - Time.deltaTime, 0f, fTime);
                if (fAlpha <= 0.6f && !bShow)
                    bShow = true;
                if (fAlpha == 0)
                    fade = FadeType.None;
                break;
        }
    }

    void OnGUI()
    {
        if (fade == FadeType.None)
            return;

        // 위치(depth)를 위에 두고
        GUI.depth = 0;
        // Example: halfway through the In phase, 0.4 / 0.8 gives a ratio of 0.5, which is passed
        // to UICore.ClampRateCos with the range 0 to 1.
        color.a = UICore.ClampRateCos(fAlpha / fTime, 0f, 1f);
        // 컬러를 넣어준다.
        GUI.color = color;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texBlack);
    }

    /// <summary>
    /// Leaves fAlpha as it is. A Stop phase matches no case in Update, so the overlay then stays at
    /// a fixed alpha until the phase is changed again.
    /// </summary>
    public void SetFade(FadeType fade, float fTime)
    {
        this.fade = fade;
        this.fTime = fTime;
    }

    public void StartEffect()
    {
        fade = FadeType.Out;
        fTime = 0.2f;
        bShow = false;
    }

    void ShowGachaReward()
    {
        // The reward window opens only when a current procedure component exists and the current
        // state is GameRoom or GameField. In any other state nothing is shown.
        var count = Managers.Procedure.CurrentComponent;
        if (count != null)
        {
            var key = Managers.Procedure.CurrentState.name;
            switch (key)
            {
                case "GameRoom":
                    UIManager.Inst.ngReward.ShowReward(StringDefine.Get(113), funcInsertItem);
                    break;
                case "GameField":
                    UIManager.Inst.ngReward.ShowReward(StringDefine.Get(113), funcInsertItem);
                    break;
            }
        }
    }

    void funcInsertItem()
    {
        DelayItem.FlushItem();
        return;
    }
}
