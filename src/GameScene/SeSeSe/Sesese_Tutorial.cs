/*
 * Shows a tutorial overlay that moves one step per click. The first image gives way to a looping
 * two-image animation, and the next click either starts the game or shows the final image. nMode
 * tracks the step, and bGameStart, set when the overlay is shown, decides which way the second
 * click goes.
 */
using UnityEngine;
using System.Collections;

public class Sesese_Tutorial : MonoBehaviour
{
	public GameObject goPanel;
	public GameObject goTutoImg;
	public GameObject goTutoImg1;
	public GameObject goTutoImg2;

	int nMode = 0;
    bool bGameStart = false;

	void Awake()
	{
        ShowTutorial( false );
	}

    /// <summary>
    /// Showing moves the panel to z = -10. Hiding stops the animation coroutine and turns off every
    /// image. Both branches reset the step to 0.
    /// </summary>
    public void ShowTutorial(bool visible, bool start = false)
    {
        if (visible)
        {
            goPanel.SetActive( true );
			goPanel.transform.localPosition = new Vector3( 0, 0, -10.0f );
			goTutoImg.SetActive( true );
			bGameStart = start;
        }
        else
        {
            // Stopping by string name matches the StartCoroutine("OnTutorialAni") call in
            // ClickTutorial.
            StopCoroutine("OnTutorialAni");
            goTutoImg.SetActive(false);
            goTutoImg1.SetActive(false);
            goTutoImg2.SetActive(false);
            goPanel.SetActive(false);
        }
        
        nMode = 0;
    }
	
	public void ClickTutorial()
	{
		if (nMode == 0)
		{
			nMode = 1;
			goTutoImg.SetActive( false );
            Coroutine _coroutineSwim = StartCoroutine("OnTutorialAni");
		}
		else if (nMode == 1)
		{
            if (bGameStart)
            {
                ShowTutorial(false);
                // When the overlay was opened with start set to true, the second click hides it
                // and calls recv_GameReq(1, 0) on the game.
                Sesese_StateMobile.Inst.game.recv_GameReq(1, 0);
            }
            else
            {
                nMode = 2;
                goTutoImg2.SetActive(true);
                goTutoImg1.SetActive(false);
            }
		}
		else if (nMode == 2)
		{
			// The last step restores normal time scale before hiding.
			Time.timeScale = 1.0f;
            ShowTutorial(false );
		}
	}
	
	/// <summary>
	/// Shows both images for 0.3 s, then alternates them every 0.3 s until the coroutine is
	/// stopped.
	/// </summary>
	IEnumerator OnTutorialAni()
	{
		goTutoImg1.SetActive(true);
		goTutoImg2.SetActive(true);
		
		yield return new WaitForSeconds(0.3f);
		
		while (true)
		{
			goTutoImg1.SetActive(true);
			goTutoImg2.SetActive(false);
			
			yield return new WaitForSeconds(0.3f);
			
			goTutoImg2.SetActive(true);
			goTutoImg1.SetActive(false);
			
			yield return new WaitForSeconds(0.3f);
		}
	}
}
