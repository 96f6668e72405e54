/*
 * A clay that sets SMALLAIMED as its buffType before base.Init and adds that buff when broken.
 */
using UnityEngine;

public class ClaySmallAimed : Clay {
	
	protected override void Init()
	{
		buffType = eBuff.SMALLAIMED;
		base.Init();
	}
	
	public override void Hit (eHit _Hit) {
		base.Hit (_Hit);
		if(nHp==0){
			
			Broken();
			clayShooting.AddBuff(eBuff.SMALLAIMED, this.gameObject);
		}
		
	}
}
