/*
 * A flash-buff clay. It sets buffType before base.Init, and on its final hit it breaks and shows
 * the flash effect only when AddBuff returns true.
 */
using UnityEngine;

public class ClayFlash : Clay {

	protected override void Init()
	{
		buffType = eBuff.FLASH;
		base.Init();
	}

	public override void Hit (eHit _Hit)
	{
		base.Hit (_Hit);
		if(nHp==0){
			Broken();
			
			if(clayShooting.AddBuff(eBuff.FLASH, gameObject))
			{
				Transform tf = PoolEffect.Spawn(PoolEffect.prefabs["AniGameFx"], this.tf.position, Quaternion.identity);
				EffectDeSpawn eff = tf.GetComponent<EffectDeSpawn>();
				eff.Effect_FlashFx();
			}
			
		}
	}
}
