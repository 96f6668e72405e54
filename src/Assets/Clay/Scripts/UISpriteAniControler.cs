using UnityEngine;

// 같은 오브젝트의 UISpriteAnimationEx 로 이름(접두어)의 애니메이션을 한 번 재생한다
public class UISpriteAniControler : MonoBehaviour
{
	UISpriteAnimationEx ani;

	UISpriteAnimationEx Ani
	{
		get
		{
			if (ani == null)
				ani = GetComponent<UISpriteAnimationEx>();
			return ani;
		}
	}

	public UISpriteAnimationEx Play(string aniName)
	{
		Ani.namePrefix = aniName;
		Ani.loop = false;
		Ani.Reset();
		return Ani;
	}

	public void Stop()
	{
		Ani.Pause();
	}
}
