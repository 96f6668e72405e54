/*
 * Animates one buff slot in the UI. On activation, a pooled effect flies from targetPosition to
 * the icon and then moves forward and despawns. Meanwhile an "itemAdd" sprite animation reveals
 * the icon at frame 4. On deactivation, the icon grows to 1.5 and "itemDel" hides it at frame 9.
 * Clear hides everything at once and stops the tween and animation.
 */
using UnityEngine;
using System.Collections;

public class ClayBuffIcon : MonoBehaviour {
	public enum eClayBuffAni : int {
		STOP = 0
		, ACTIVE
		, DEACTIVE
	}

	public UISprite sprIcon;
	
	public UISpriteAniControler aniControler;
	
	protected SpawnPool PoolEffect;

	eClayBuffAni clayBuff;
	Transform effInstance;

	public Vector3 targetPosition = Vector3.zero;
	void Start() {
		PoolEffect = PoolManager.Pools["Effect"];
		// Both parts start hidden and appear only through PlayAni.
		sprIcon.gameObject.SetActive(false);
		aniControler.gameObject.SetActive(false);
	}

	public void PlayAni(eClayBuffAni buffAni) {
		clayBuff = buffAni;
		// STOP only records the state and starts nothing.
		if (clayBuff == eClayBuffAni.ACTIVE) {
			FxShow();
		} else if (clayBuff == eClayBuffAni.DEACTIVE) {
			HideIcon();
		}
	}

	public void Clear() {
		clayBuff = eClayBuffAni.STOP;
		sprIcon.gameObject.SetActive(false);
		aniControler.gameObject.SetActive(false);

		TweenScale tween = GetComponent<TweenScale>();
		if (tween != null) {
			tween.enabled = false;
		}
		aniControler.Stop();
	}

	public void Stop() {
		clayBuff = eClayBuffAni.STOP;
	}

	void FxShow() {
		// An effect still in flight is retargeted instead of spawning a second one.
		if (effInstance == null) {
			effInstance = PoolEffect.Spawn(PoolEffect.prefabs["FX_ItemFallow"]
											, targetPosition + new Vector3(0, 0, -10)
											, Quaternion.identity);
		}

		TweenPosition tween = TweenPosition.Begin(effInstance.gameObject, 0.3f, transform.localPosition);
		EventDelegate.Set(tween.onFinished, FinishFxShow);
	}

	void FinishFxShow() {
		StartCoroutine(FxMove());
	}

	IEnumerator FxMove() {
		// Waits a frame, so the follow-up tween starts outside the first tween's finish callback.
		yield return null;

		TweenPosition tween = TweenPosition.Begin(effInstance.gameObject, 0.3f, effInstance.transform.localPosition + new Vector3(0, 0, -20));
		EventDelegate.Set(tween.onFinished, FinishFxWait);
		ShowIcon();
	}

	void FinishFxWait() {
		PoolEffect.Despawn(effInstance);
		effInstance = null;
	}

	void ShowIcon() {
		aniControler.gameObject.SetActive(true);
		// The -5 z offset draws the animation in front of the icon.
		aniControler.transform.localPosition = sprIcon.transform.localPosition + new Vector3(0, 0, -5);
		UISpriteAnimationEx ani = aniControler.Play("itemAdd");
		ani.OnComplete = CompleteAniHide;
		ani.OnFrame = FrameBuff;
	}

	void CompleteAniHide(UISpriteAnimationEx ani) {
		ani.gameObject.SetActive(false);
	}

	void FrameBuff(UISpriteAnimationEx ani, int frame) {
		if (frame == 4) {
			// Resetting the scale to 1 undoes any 1.5 scale left by an earlier HideIcon.
			sprIcon.transform.localScale = Vector3.one;
			sprIcon.gameObject.SetActive(true);
		}
	}

	void HideIcon() {
		TweenScale tween = TweenScale.Begin(sprIcon.gameObject, 0.3f, new Vector3(1.5f, 1.5f, 1.0f));
		// The callback is added only when the list is empty, so repeated hides do not stack
		// FinishIconScale.
		if (tween.onFinished.Count == 0) {
			tween.onFinished.Add(new EventDelegate(FinishIconScale));
			tween.method = UITweener.Method.EaseOut;
		}
	}

	void FinishIconScale() {
		aniControler.gameObject.SetActive(true);
		// The offset places the removal animation over the icon, in front by 5 in z.
		aniControler.transform.localPosition = sprIcon.transform.localPosition + new Vector3(-8, 14, -5);
		UISpriteAnimationEx ani = aniControler.Play("itemDel");
		ani.OnComplete = CompleteAniHide;
		ani.OnFrame = FrameDelBuff;
	}

	void FrameDelBuff(UISpriteAnimationEx ani, int frame) {
		if (frame == 9) {
			sprIcon.gameObject.SetActive(false);
		}
	}
}
