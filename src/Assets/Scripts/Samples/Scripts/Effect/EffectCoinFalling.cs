/*
 * A pooled effect that throws its sprite upward and lets it fall. A Play method picks the clip,
 * launch speed and gravity, and records the start height. Update then moves the sprite each frame
 * and returns it to the Effect pool once it is below -600.
 */
using UnityEngine;

public class EffectCoinFalling : MonoBehaviour {
	
	private SpawnPool PoolEffect;
	private tk2dSpriteAnimator ani;
	private bool bInit;
	private Transform tf;

	private float m_nPowerY;
	private float m_nStartPosY;

	private Vector3 Move;

	private float playTime;
	private float speedX = 10;
	private float m_nGravity = 400;

	void Start () {
		Init ();
	}
	
	void Init ()
	{
		if(bInit)return;
		bInit = true;
		
		tf = gameObject.transform;
		PoolEffect = PoolManager.Pools["Effect"];
		ani = GetComponent<tk2dSpriteAnimator> ();
	}

	void Update () {

		playTime += Time.deltaTime;
		

		// Height above the start point follows y = v·t − g·t²/2. For a coin (v = 600, g = 1600),
		// the peak comes at t = 0.375 s, 112.5 units up.
		Move.y = m_nPowerY*playTime + 0.5f * (-m_nGravity) * playTime * playTime + m_nStartPosY;
		Move.x += (speedX * Time.deltaTime);


		tf.localPosition = Move;

		//지형보다 아래로 내려가면 하우
		if((float)Move.y < -600)
		{
			Despawn();
		}
	}

	void Despawn ()
	{
		ani.Stop ();
		PoolEffect.Despawn (transform);
	}
	
	public void PlayCoinFalling ()
	{
		// Init also runs here because a Play call can come before Start.
		Init ();
		
		ani.Play ("Coin45");

		int nRan = UnityEngine.Random.Range(0,2);
		if(nRan == 0)
			speedX = 50;
		else
			speedX = -50;

		m_nPowerY = 600;
		m_nGravity = 1600;

		playTime = 0;
		Move = tf.localPosition;
		m_nStartPosY = Move.y;

		tf.localScale = new Vector3(0.5f, 0.5f, 1);
	}


	public void PlayDuckFalling ()
	{
		Init ();
		
		ani.Play ("Reaction_Duck");
		speedX = 0;
		m_nPowerY = 500;
		m_nGravity = 1200;

		playTime = 0;
		Move = tf.localPosition;
		m_nStartPosY = Move.y;
		
		tf.localScale = new Vector3(1, 1, 1);
	} 

}
