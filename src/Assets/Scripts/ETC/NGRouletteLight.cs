/*
 * Runs the ring of twelve lights. While idle, Update lights the next lamp each second in a loop.
 * During a spin NGRoulette calls SetPosition(int) to light the lamp under the pointer, then calls
 * Glitter when the spin ends. Only the lamp at nIndex keeps playing; the previous one is reset to
 * alpha 0 and disabled.
 */
using UnityEngine;

public class NGRouletteLight : MonoBehaviour
{
    public TweenAlpha[] transLight = new TweenAlpha[12];
    public TweenAlpha tweenAlpha;

    private float fTimeMax = 1f;
    private float fTime;
    private int nIndex;

    void Start()
    {
        fTime = fTimeMax;

        foreach (var v in transLight)
        {
            v.enabled = false;
            v.duration = 1f;
        }

        tweenAlpha.enabled = false;
    }

	void Update () 
	{
        // The idle chase pauses while tweenAlpha is enabled after Glitter.
        if (tweenAlpha.enabled)
            return;

        if (fTime > 0f)
        {
            fTime -= Time.deltaTime;
            if (fTime < 0f)
                SetPosition();
        }
	}

    public void SetPosition()
    {
        transLight[nIndex].value = 0f;
        transLight[nIndex].enabled = false;
        fTime = fTimeMax;

        if (++nIndex > transLight.Length - 1)
            nIndex = 0;

        transLight[nIndex].duration = 1f;
        transLight[nIndex].ResetToBeginning();
        transLight[nIndex].PlayForward();
    }

    public void SetPosition(int _nIndex)
    {
        // Resetting the timer keeps the idle chase from advancing during a spin.
        fTime = fTimeMax;

        if (nIndex != _nIndex)
        {
            transLight[nIndex].value = 0f;
            transLight[nIndex].enabled = false;

            // An index of 12 wraps to lamp 0.
            nIndex = Mathf.Clamp(_nIndex, 0, transLight.Length);
            if (nIndex == transLight.Length)
                nIndex = 0;

            transLight[nIndex].duration = 3f;
            transLight[nIndex].ResetToBeginning();
            transLight[nIndex].PlayForward();
        }
    }

    public void Glitter()
    {
        foreach (var v in transLight)
        {
            v.duration = 3f;
            v.ResetToBeginning();
            v.PlayForward();
        }

        tweenAlpha.ResetToBeginning();
        tweenAlpha.PlayForward();
    }
}
