/*
 * Runs the countdown bar. StartProgress loads the play length from Sesese_StateMobile. Update then
 * ticks one second at a time while the game is running, updating the label and slider. In the last
 * ten seconds it switches to the warning sprite and plays a count animation.
 */
using UnityEngine;


public class Sesese_ProgressGame : MonoBehaviour
{
	public UISlider slider;
    public UISprite sprBar;
	public UILabel myLabel;
    private float cooltimeMax = 0.0f;

	float fTime = 0.0f;

	int nSecond = 0;

    public void StartProgress()
	{
		fTime = 0.0f;
		nSecond = Sesese_StateMobile.Inst.nPlayTime;
		cooltimeMax = nSecond;

		slider.value = 1.0f;
		myLabel.text = cooltimeMax.ToString();
		sprBar.spriteName = "timer_fg1";
	}
	void Update () 
	{
        if (Sesese_StateMobile.Inst.nGameStats == Sesese_StateMobile.GAME_STATS_GAME)
        {
            fTime += Time.deltaTime;

            // The timer is reset to zero rather than reduced by one, so any time past the full
            // second is dropped.
            if (fTime > 1.0f)
            {
                if (nSecond > 0)
                {
                    fTime = 0.0f;
                    nSecond--;
                    myLabel.text = nSecond.ToString();
                    // cooltimeMax is a float, so this is float division: with 60 seconds, 45 left
                    // gives 0.75.
                    slider.value = nSecond / cooltimeMax;
                    if (nSecond <= 10)
                    {
                        sprBar.spriteName = "timer_fg2";

                        Sesese_StateMobile.Inst.tweenAni.AniTimerCount(nSecond);
                    }
                }
            }
        }
	}
}
