using UnityEngine;

public class NGPrologueManager : MonoBehaviour
{
    public enum ePrologueStep
    {
        Step_1,
        Step_2,
        Step_3,
    }

    private float fDelta;

    const float PROLOGUE_TIME_1 = 61.0f;
    const float PROLOGUE_TIME_2 = 82.0f;
    const float PROLOGUE_TIME_3 = 155;

    const float TOTAL_PROLOGUE_TIME = 155.0f;

    public GameObject goPrologue_1;
    public GameObject goPrologue_2;
    public GameObject goPrologue_3;
    public UIEventListener uiEventListener_1;
    public UIEventListener uiEventListener_2;
    public UIEventListener uiEventListener_3;

    public AudioSource audioPrologue;

    ePrologueStep eStep;

    bool bForceSkip = false;

    public bool bTestSkip = false;

    bool bisTplay = false;

    void Awake()
    {
        if (goPrologue_1)
            goPrologue_1.SetActive(false);
        if (goPrologue_2)
            goPrologue_2.SetActive(false);
        if (goPrologue_3)
            goPrologue_3.SetActive(false);

        if (uiEventListener_1)
            uiEventListener_1.onClick = OnClickPrologue_1;
        if (uiEventListener_2)
            uiEventListener_2.onClick = OnClickPrologue_2;
        if (uiEventListener_3)
            uiEventListener_3.onClick = OnClickPrologue_3;

        StopAudio();
    }


	// Update is called once per frame
	void Update () 
    {
        fDelta += Time.deltaTime;
	}

    public void StartPrologue()
    {
        fDelta = 0;

        eStep = ePrologueStep.Step_1;
        PlayAudio(0);
        SetActivePrologue();

        gameObject.SetActive(true);

        Managers.Audio._curBgAudioSrc.Stop();
    }

    public void EndPrologue()
    {
        StopAudio();

        gameObject.SetActive(false);

        if (UIManager.Inst.bPrologueFirstPlay)
        {
            UIManager.Inst.bPrologueFirstPlay = false;
            if (!AssetBundleManager.Instance.loadingEnable)
                UIManager.Inst.StartLoading();
        }

        if (UIManager.Inst.ngPrologueManager)
        {
            Destroy(UIManager.Inst.ngPrologueManager.gameObject);
            UIManager.Inst.ngPrologueManager = null;
        }

        Managers.Audio._curBgAudioSrc.Play();
    }

    public void DestroyPrologue()
    {
        gameObject.SetActive(false);
        Managers.Audio._curBgAudioSrc.Play();
    }

    public void funcPrologue_1()
    {
        if (bTestSkip)
            return;

        bForceSkip = true;
        OnClickPrologue_1(gameObject);
    }

    public void funcPrologue_2()
    {
        if (bTestSkip)
            return;

        bForceSkip = true;
        OnClickPrologue_2(gameObject);
    }

    public void funcPrologue_3()
    {
        if (bTestSkip)
            return;

        bForceSkip = true;
        OnClickPrologue_3(gameObject);
    }

    public void OnClickPrologue_1(GameObject go)
    {
        if (bTestSkip)
            return;

        if (AssetBundleManager.Instance.loadingEnable == true)
            if (bForceSkip == false)
                return;

        eStep = ePrologueStep.Step_2;

        fDelta = PROLOGUE_TIME_1;
        PlayAudio(fDelta);
        
        SetActivePrologue();

        bForceSkip = false;
    }

    public void OnClickPrologue_2(GameObject go)
    {
        if (bTestSkip)
            return;

        if (AssetBundleManager.Instance.loadingEnable == true)
            if (bForceSkip == false)
                return;

        eStep = ePrologueStep.Step_3;
        fDelta = PROLOGUE_TIME_2;
        PlayAudio(fDelta);

        SetActivePrologue();

        bForceSkip = false;
    }

    public void OnClickPrologue_3(GameObject go)
    {
        if (bTestSkip)
            return;

        if (AssetBundleManager.Instance.loadingEnable == true)
            if (bForceSkip == false)
                return;

        eStep = ePrologueStep.Step_1;
        fDelta = TOTAL_PROLOGUE_TIME;
        EndPrologue();

        bForceSkip = false;
    }

    void PlayAudio(float fTime)
    {
        if (audioPrologue)
        {
            if (fTime == 0)
            {
                audioPrologue.Play();
            }
            else
            {
                audioPrologue.time = fTime;
            }
        }
    }

    void StopAudio()
    {
        if (audioPrologue)
            audioPrologue.Stop();
    }

    void SetActivePrologue()
    {
        if (goPrologue_1)
            goPrologue_1.SetActive(eStep == ePrologueStep.Step_1);
        if (goPrologue_2)
            goPrologue_2.SetActive(eStep == ePrologueStep.Step_2);
        if (goPrologue_3)
            goPrologue_3.SetActive(eStep == ePrologueStep.Step_3);
    }

    public void TPlay(ePrologueStep step)
    {
        switch (step)
        {
            case ePrologueStep.Step_1:
                audioPrologue.time = 0.0f;
                fDelta = 0.0f;
                bisTplay = true;
                break;
            case ePrologueStep.Step_2:
                fDelta = PROLOGUE_TIME_1;
                break;
            case ePrologueStep.Step_3:
                fDelta = PROLOGUE_TIME_2;
                break;
        }

        eStep = step;
        PlayAudio(fDelta);

        if (bisTplay == false)
        {
            bisTplay = true;
            audioPrologue.Play();
        }

        SetActivePrologue();

        gameObject.SetActive(true);
    }
}
