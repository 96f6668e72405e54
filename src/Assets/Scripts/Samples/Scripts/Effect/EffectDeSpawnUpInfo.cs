/*
 * A score popup from the UpScore pool. It shows the hit sprite, the score with a plus sign and,
 * when nPerfect is above zero, a perfect badge; it then rises 100 units over one second and
 * despawns.
 */
using UnityEngine;

public class EffectDeSpawnUpInfo : MonoBehaviour {
	
	public tk2dSprite sprHit;
	public UISprite   sprPerfect;
	public UILabel txt_Score;

	private SpawnPool PoolEffect;
	private bool bInit;
	// Use this for initialization
	void Start () {
		Init ();
	}
	
	void Init ()
	{
		if(bInit)return;
		bInit = true;
		
		PoolEffect = PoolManager.Pools["UpScore"];
	}
	
	public void Despawn()
	{
		PoolEffect.Despawn (transform);
	}

	public void Play(eHit _hit, int _score, int nPerfect)
	{
		sprHit.spriteId = sprHit.GetSpriteIdByName ("Hit_" + _hit.ToString ());
		txt_Score.text = "+" + _score.ToString();
		// For example, nPerfect 2 shows sprite Perfect2_2. Zero or less hides the badge, so a
		// reused popup doesn't keep an old one.
		if(nPerfect>0){
			sprPerfect.gameObject.SetActive(true);
			sprPerfect.spriteName = "Perfect2_" + nPerfect.ToString();
			sprPerfect.MakePixelPerfect();
		}else{
			sprPerfect.gameObject.SetActive(false);
		}

		TweenPosition v = TweenPosition.Begin (gameObject, 1f, transform.localPosition + new Vector3(0, 100, 0));
		v.method = UITweener.Method.EaseOut;
		if (v.onFinished.Count == 0) {
			v.onFinished.Add (new EventDelegate (OnTweenFinished));
		}
	}

	void OnTweenFinished () {
		Despawn ();
	}
}
