/*
 * A shield clay that spawns a trail particle roughly every 0.1 seconds while it has hit points;
 * when a hit leaves nHp at zero, it breaks and adds the SHIELD buff.
 */
using UnityEngine;

public class ClayShield : Clay {

	
	private float fParticle;
	public override void Update () {
		base.Update();

		if(nHp>0){
			fParticle += Time.deltaTime;

			if(fParticle>0.1f){
				fParticle = 0;
				
				Transform tran = PoolEffect.Spawn(PoolEffect.prefabs["Fire"], tf.position + new Vector3(0,0,-10),  Quaternion.Euler(0,180,0));

				tk2dSpriteAnimator ani = tran.GetComponent<tk2dSpriteAnimator>();
				ani.Play("particle");
			}
		}
	}

	public override void Hit (eHit _Hit) {
		base.Hit (_Hit);
		if(nHp==0){
			Broken();
			clayShooting.AddBuff(eBuff.SHIELD, this.gameObject);		
		}

	}
}
