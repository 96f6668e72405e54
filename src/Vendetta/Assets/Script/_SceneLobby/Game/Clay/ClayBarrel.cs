/*
 * A clay target that spawns a fire particle every 0.1 seconds while its hit points are above zero,
 * and breaks with a star sound when a hit brings them to zero.
 */
using UnityEngine;

public class ClayBarrel : Clay
{
	float fParticle;
	public override void Update()
	{
		base.Update();
		if(nHp > 0)
		{
			//Create Particle
			fParticle += Time.deltaTime;
			if(fParticle > 0.1f)
			{
				// Reset to zero rather than subtracting, so a long frame yields one particle, not
				// several.
				fParticle = 0;
				Transform effect = PoolEffect.Spawn(PoolEffect.prefabs["Fire"], tf.position + new Vector3(0, 0, -10), Quaternion.Euler(0, 180, 0));
				tk2dSpriteAnimator com = effect.GetComponent<tk2dSpriteAnimator>();
				com.Play("particle");
			}
		}
	}
	
	public override void Hit(eHit _Hit)
	{
		base.Hit(_Hit);
		
		if(nHp == 0)
		{
			Broken();
			clayShooting.ClayHit(_Hit);
			
			if(objInfo.prefabName.Contains("Bubble"))
			{
				ClaySoundManager.Inst.Play("target_Star2");
			}
			else
			{
				ClaySoundManager.Inst.Play("target_Star1");
			}
		}
	}
}
