using UnityEngine;

// 가족(딸) 만들기 상태: 만들기 창(NGCreate)을 띄워 두고, 끝나면 닫는다.
public class GameCreate : MonoBehaviour
{
	void Start()
	{
		UIManager.Inst.DestroyIntro();	// 로딩 화면과 로그인 화면을 닫는다
		if (UIManager.Inst.ngRoomInput != null)
			UIManager.Inst.ngRoomInput.Show(false);
		if (UIManager.Inst.ngCreate != null)
			UIManager.Inst.ngCreate.Show(true);
		if (UIManager.Inst.ngEventFade != null)
			UIManager.Inst.ngEventFade.SceneInfoEnd();
	}

	void OnDestroy()
	{
		if (UIManager.Inst != null && UIManager.Inst.ngCreate != null)
			UIManager.Inst.ngCreate.Show(false);
	}
}
