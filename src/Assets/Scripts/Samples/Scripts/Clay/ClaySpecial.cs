/*
 * A star clay that, when broken, reports the hit to clayShooting and picks its sound by prefab
 * name.
 */
using UnityEngine;

public class ClaySpecial : Clay {



	public override void Hit (eHit _Hit) {
		base.Hit (_Hit);
		if(nHp==0){

			Broken();

			clayShooting.ClayHit(_Hit);

			if(objInfo.prefabName.Contains("Bubble")){
				ClaySoundManager.Inst.Play("target_Star2");
			}else{
				ClaySoundManager.Inst.Play("target_Star1");
			}


		}
	}
}
