/*
 * Shows the four harvest-festival subject buttons. Picking one plays the button sound, sends that
 * subject's FestivalType as a byte to the server and closes the window, while the close button or
 * Escape only hides it.
 */
using UnityEngine;

// 수확제 과목 고르기 창 (전투, 그림, 춤, 요리): 고른 과목을 서버에 신청한다.
public class NGFestivalSubject : MonoBehaviour
{
	public static bool isLoading = false;

	public GameObject btnBattle;
	public GameObject btnPicture;
	public GameObject btnDance;
	public GameObject btnCooking;
	public GameObject btnClose;

	void Awake()
	{
		UIEventListener.Get(btnBattle).onClick = (go) => OnBattle();
		UIEventListener.Get(btnPicture).onClick = (go) => OnPicture();
		UIEventListener.Get(btnDance).onClick = (go) => OnDance();
		UIEventListener.Get(btnCooking).onClick = (go) => OnCooking();
		UIEventListener.Get(btnClose).onClick = (go) => OnClose();
	}

	public void Show(bool bShow)
	{
		gameObject.SetActive(bShow);
		UIManager.Inst.ShowUI(UIManager.NGType.FestivalSubject, bShow);
		UIManager.Inst.SetEscClose(UIManager.NGType.FestivalSubject, bShow, OnClose);
	}

	public void OnClose()
	{
		Show(false);
	}

	public void OnBattle()	{ Select(FestivalType.BATTLE); }
	public void OnPicture()	{ Select(FestivalType.PICTURE); }
	public void OnDance()	{ Select(FestivalType.DANCE); }
	public void OnCooking()	{ Select(FestivalType.COOKING); }

	/// <summary>
	/// The window closes right after sending, without waiting for the server's answer.
	/// </summary>
	void Select(FestivalType type)
	{
		Managers.Audio.PushButtonSnd();
		Managers.Packet.sendFestivalSelEvent((byte)type);
		Show(false);
	}
}
