/*
 * A score popup from the UpScore pool that shows "+score", rises 100 units over one second with
 * ease-out, and despawns when the tween finishes. The callback is added only if none is registered
 * yet.
 */
using UnityEngine;

public class EffectDeSpawnUpScore : MonoBehaviour {
	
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

	public void PlayScore(int _score)
	{
		txt_Score.text = "+" + _score.ToString();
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
