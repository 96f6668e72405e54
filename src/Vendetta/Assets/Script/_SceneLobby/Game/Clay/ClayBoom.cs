/*
 * A bomb clay that sets its buff to BOMB before the base initialization runs and plays two pooled
 * explosion effects on every hit. It breaks with a bomb sound only once its hit points reach zero.
 */
using UnityEngine;

public class ClayBoom : Clay
{
	protected override void Init()
	{
		buffType = eBuff.BOMB;
		base.Init();
	}

	public override void Hit(eHit _Hit)
	{
		base.Hit(_Hit);

		Transform effect = PoolEffect.Spawn(PoolEffect.prefabs["AniGameFx"], tf.position, Quaternion.identity);
		EffectDeSpawn com = effect.GetComponent<EffectDeSpawn>();
		com.Play("Bomb");

		effect = PoolEffect.Spawn(PoolEffect.prefabs["AniGameFx"], tf.position + new Vector3(0, 0, -1), Quaternion.identity);
		com = effect.GetComponent<EffectDeSpawn>();
		com.PlayEffect(eClayType.Boom);

		if(nHp == 0)
		{
			Broken();
			ClaySoundManager.Inst.Play("Bomb", false);
		}
	}
}
