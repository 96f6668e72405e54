using UnityEngine;

public class ScheduleMiniGame : MonoBehaviour {

	// 아이템 이미지
	public UISprite spriteItem = null;
	// 트윈
	public TweenScale tweenScaleItem = null;
	// 터치 이미지
	public GameObject goTouch = null;
	// 보상 이미지
	public UISprite spriteReward = null;
	// 보상 레이블
	public UILabel labelReward = null;
	// 인덱스
	[HideInInspector]
	public int index = 0;
	// 갯수
	[HideInInspector]
	public int count = 0;
	// 집중력
	[HideInInspector]
	public bool concentration = false;

	// 시작시
	public void Init(int index, int count, bool concentration)
	{
		this.index = index;
		this.count = count;
		this.concentration = concentration;

		// 보상 갯수
		labelReward.text = "x" + count.ToString();

		// The tween waits 2 seconds before playing.
		tweenScaleItem.delay = 2.0f;

		// 아이템
		switch(index)
		{
		// 동전
		case 0:
			spriteItem.spriteName = spriteReward.spriteName = "MUI_shopicon01";
			break;
		// 보석
		case 1:
			spriteItem.spriteName = spriteReward.spriteName = "2005002_01";
			break;
		// 경험
		case 2:
			spriteItem.spriteName = spriteReward.spriteName = "MUI_minigameicon03";
			break;
		// 십자가 경험
		case 3:
			spriteItem.spriteName = spriteReward.spriteName = "MUI_minigameicon04";
			break;
		}

		// Random.Range with ints excludes the max, so x is -500..499 and y is -260..219.
		gameObject.transform.position = new Vector3(Random.Range(-500, 500), 
										-20 + Random.Range(-240, 240), 0.0f);
	}

	public void OnTouch()
	{
		// 터치 활성화
		goTouch.SetActive(true);
		// 보상 활성화
		spriteReward.gameObject.SetActive(true);
		// 스킵근성 발동 취소
		concentration = false;
		// 딜레이 제거
		tweenScaleItem.delay = 0.0f;
		// Zero delay and cleared onFinished, so the hide tween plays at once and the handlers set
		// for the delayed tween do not run.
		tweenScaleItem.onFinished.Clear();
		// 가리기 트윈
		tweenScaleItem.ResetToBeginning();
		tweenScaleItem.PlayForward();
	}

	// 해당 아이템이 내려 가면
	public void OnEnd()
	{
		// 스킵 근성 발동
		if(concentration)
		{
			// 아이템 보여지기
			goTouch.SetActive(true);
			spriteReward.gameObject.SetActive(true);

			// 아이템 터치
			UIButton.current = gameObject.GetComponent<UIButton>();
			UIManager.Inst.ngScheduleMiniGame.OnTouch();
			UIButton.current = null;

			// 스킵근성 발동 취소
			concentration = false;
		}
		else // 스킵 근성 미 발동
		{
			// 아이템 숨기기
			this.gameObject.SetActive(false);
		}
	}
}
