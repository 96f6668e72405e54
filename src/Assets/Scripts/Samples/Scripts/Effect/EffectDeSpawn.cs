/*
 * A pooled effect that plays either a sprite clip or an NGUI tween, and returns itself to the
 * Effect pool when the clip completes or the tween finishes. Init is lazy and runs once, so every
 * public method can call it even before Start. Despawn resets scale, rotation and type so that the
 * next spawn starts from defaults.
 */
using UnityEngine;

public class EffectDeSpawn : MonoBehaviour {

	private SpawnPool PoolEffect;
	private tk2dSpriteAnimator ani;
	private tk2dSprite sprite;
	private bool bInit;

	private eClayType type = eClayType.UNKNOWN;

	void Start () {
		Init ();
	}

	void Init ()
	{
		if(bInit)return;
		bInit = true;

		PoolEffect = PoolManager.Pools["Effect"];
		ani = GetComponent<tk2dSpriteAnimator> ();

		// Any clip that finishes despawns the object, so Play needs no timer of its own.
		ani.AnimationCompleted = new System.Action<tk2dSpriteAnimator,tk2dSpriteAnimationClip> (OnAnimationCompleted);

		sprite = GetComponent<tk2dSprite> ();
	}
	
	
	void OnAnimationCompleted (tk2dSpriteAnimator _SpriteAnimater, tk2dSpriteAnimationClip _Clip)
	{
		//destory this
		Despawn ();
	}

	public void Despawn()
	{
		ani.Stop ();
		type = eClayType.UNKNOWN;		
		
		transform.localScale = Vector3.one;
		transform.localRotation = Quaternion.identity;

		PoolEffect.Despawn (transform);
	}

	public void PlayEffect (eClayType _type)
	{
		Init ();
		
		type = _type;
		
		
		// Only Boom starts an effect; for other types the type is stored and nothing plays.
		if (type == eClayType.Boom) {
			Effect_BombFx ();
		}
		
	}

	public void Play(string _aniName)
	{
		Init ();
		type = eClayType.UNKNOWN;	
		ani.Play(_aniName);
	}

	public void Effect_BombFx () {
		
		Init ();
		ani.Play ("BombFx");
		
		transform.localScale = new Vector3 (0.3f, 0.3f, 0.3f); 

		TweenScale  v = TweenScale.Begin (gameObject, 0.5f, new Vector3 (6, 6, 1));
		v.method = UITweener.Method.EaseOut;
		// The count check keeps the callback from being added a second time when the list already
		// holds one.
		if (v.onFinished.Count == 0) {

			v.onFinished.Add (new EventDelegate (OnTweenFinished));
		}
	}
	
	
	
	public void Effect_FlashFx () {
		
		Init ();
		ani.Play ("FlashFx");
		transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f); 
		
		// The rotation and scale tweens both last 0.5 s; only the scale tween's finish triggers
		// Despawn.
		TweenRotation r = TweenRotation.Begin (gameObject, 0.5f, Quaternion.Euler(new Vector3 (0, 0, 180)));
		TweenScale  v = TweenScale.Begin (gameObject, 0.5f, new Vector3 (6, 6, 1));
		v.method = UITweener.Method.EaseOut;
		if (v.onFinished.Count == 0) {

			v.onFinished.Add (new EventDelegate (OnTweenFinished));
		}
	}

	public void Effect_Dynamite(){

		Init ();
		sprite.spriteId = sprite.GetSpriteIdByName ("FeverTime/Circle");
		
		TweenScale  v = TweenScale.Begin (gameObject, 0.5f, new Vector3 (5, 5, 1));
		// Clearing first drops any callback left from an earlier effect before this one's callback
		// is added.
		v.onFinished.Clear();
		v.onFinished.Add (new EventDelegate (OnTweenFinished));
	}

	void OnTweenFinished () {
		Despawn ();
	}

	public void Effect_Hit (eHit _hit)
	{
		Init ();
		
		sprite.spriteId = sprite.GetSpriteIdByName ("Hit_" + _hit.ToString ());

		TweenPosition v = TweenPosition.Begin (gameObject, 1f, transform.localPosition + new Vector3(0, 100, 0));
		v.method = UITweener.Method.EaseOut;
		v.onFinished.Clear();
		v.onFinished.Add (new EventDelegate (OnTweenFinished));
	}


	public void Effect_MoveTarget(Vector3 target){

		Init ();

		sprite.spriteId = sprite.GetSpriteIdByName ("Aiming Point");
		// The red tint is reset to white in the callback before despawning, so a reused object
		// isn't left red.
		sprite.color = Color.red;

		TweenPosition v = TweenPosition.Begin (gameObject, 0.1f, target);
		v.method = UITweener.Method.EaseOut;
		v.onFinished.Clear();
		v.onFinished.Add (new EventDelegate (OnEffect_MoveTarget));
	}
	
	void OnEffect_MoveTarget () {
		
		sprite.color = Color.white;
		Despawn ();
	}
}
