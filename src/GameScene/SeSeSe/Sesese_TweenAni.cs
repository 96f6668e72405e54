/*
 * Pops the countdown number in from double size while it fades out, and Sesese_Game passes 0 to
 * hide it.
 */
using UnityEngine;

// 남은 시간 10초부터 초를 크게 띄운다
public class Sesese_TweenAni : MonoBehaviour
{
	public UILabel txtTimerCount;

	void Start()
	{
		// Registers itself in the shared state, which the game reads as sm.tweenAni.
		Sesese_StateMobile.Inst.tweenAni = this;
		txtTimerCount.gameObject.SetActive(false);
	}

	public void AniTimerCount(int nSecond)
	{
		if (nSecond <= 0)
		{
			txtTimerCount.gameObject.SetActive(false);
			return;
		}

		txtTimerCount.gameObject.SetActive(true);
		txtTimerCount.text = nSecond.ToString();
		txtTimerCount.alpha = 1f;
		// Each call restarts the pop: the scale shrinks from 2 to 1 in 0.3 s with ease out, and
		// alpha falls from 1 to 0 over 0.9 s.
		txtTimerCount.transform.localScale = new Vector3(2f, 2f, 1f);
		TweenScale.Begin(txtTimerCount.gameObject, 0.3f, Vector3.one).method = UITweener.Method.EaseOut;
		TweenAlpha.Begin(txtTimerCount.gameObject, 0.9f, 0f);
	}
}
