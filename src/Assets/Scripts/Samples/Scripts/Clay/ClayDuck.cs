/*
 * A duck target that passes its aim from one aimed marker to the other as it crosses lines, and
 * pauses in a reaction pose after non-fatal hits. Hit starts the reaction. FixedUpdate counts the
 * reaction down and skips movement until it ends; otherwise it moves the duck and records bDown.
 * Update then uses bDown and the position to release markers, and calls Pass and HideClay once the
 * duck leaves the play area.
 */
using UnityEngine;

public class ClayDuck: Clay {

		bool bReaction;
		EffectDeSpawn effReaction;
		float fTimeReaction=0.1f;

		// Update is called once per frame
		public override void FixedUpdate () {

			if(bBroken) return;

			// While reacting, the duck holds still. Once fTimeReaction drops below zero, the
			// reaction effect is despawned and the first child, hidden in Hit, is shown again.
			if(bReaction){

				fTimeReaction -= Time.deltaTime;

				if(fTimeReaction<0)
				{
					bReaction = false;
				
					if(effReaction)
					{
						effReaction.Despawn();
						effReaction = null;
					}

					tf.GetChild(0).gameObject.SetActive(true);
				}
				return;
			}
			calz(Time.deltaTime*clayShooting.speed*patternObj.timeSpeed);

			// This is compared before the assignment below, so bDown is true when this step moves
			// the duck lower.
			bDown = (float)Move.y<tf.localPosition.y;

			tf.localPosition = Move;
		}

		public override void Update(){
			if(bBroken) return;

			if(targetAimed != null)
			{
				if(speedX>0)
				{
					if(tf.localPosition.x > targetLine[target] + clayShooting.fAimedSize)
					{
						if(target == 0){
							target++;

							if(clayShooting)
							{	
								if(clayShooting.leftAimed.target == this)
								{
									clayShooting.leftAimed.target = null;
									clayShooting.bLeftRefresh = true;
								}

								clayShooting.bRightRefresh = true;
								targetAimed = clayShooting.rightAimed;
							}
						}else if(target == 1){

							if(clayShooting.rightAimed.target == this)
							{
								clayShooting.rightAimed.target = null;
								clayShooting.bRightRefresh = true;
							}

						}
					}

					// Past 700 sideways, or below -420 while descending, counts as a pass. This
					// check runs only while targetAimed is set.
					if((float)Move.x>700 || (bDown && (float)Move.y<-420)){
						Pass();
						HideClay();
					}

				}else {
					if(tf.localPosition.x < targetLine[target] - clayShooting.fAimedSize)
					{
						if(target == 0){
							target++;

							if(clayShooting)
							{	
								if(clayShooting.rightAimed.target == this)
								{
									clayShooting.rightAimed.target = null;
									clayShooting.bRightRefresh = true;
								}
								targetAimed = clayShooting.leftAimed;
								clayShooting.bLeftRefresh = true;
							}
						}else if(target == 1){
							if(clayShooting.leftAimed.target == this)
							{
								clayShooting.leftAimed.target = null;
								clayShooting.bLeftRefresh = true;
							}
						}
					}
					
					if((float)Move.x<-700 || (bDown && (float)Move.y<-420)){
						Pass();
						HideClay();
					}
				}
			}
		}



		public override void Hit(eHit _Hit) {

			base.Hit(_Hit);
			ClaySoundManager.Inst.Play("target_Duck");

			if(nHp==0){
				Broken();

				HideClay();

				//명중띄우기

				Transform effTran = PoolEffect.Spawn(PoolEffect.prefabs["Fire"], tf.position + new Vector3(0,0,-10), Quaternion.identity);
				effTran.localScale = new Vector3(2,2,2);
				EffectDeSpawn eff = effTran.GetComponent<EffectDeSpawn>();
				eff.Play("Hit_Duck");

				if(effReaction)
				{
					effReaction.Despawn();
					effReaction = null;
				}
			}
			else
			{
				// Hits during a running reaction don't restart it. The effect is mirrored when the
				// duck moves right, so it faces the way the duck travels.
				if(!bReaction)
				{
					bReaction = true;
					fTimeReaction = objInfo.fReactionTime;

					Transform effTran;
					if(speedX>0)
						effTran = PoolEffect.Spawn(PoolEffect.prefabs["Fire"], tf.position, Quaternion.Euler(0, 180, 0));
					else
						effTran = PoolEffect.Spawn(PoolEffect.prefabs["Fire"], tf.position, Quaternion.identity);

					effReaction = effTran.GetComponent<EffectDeSpawn>();

					effReaction.Play("Reaction_Duck");

					tf.GetChild(0).gameObject.SetActive(false);
					
				}
			}
		}
}
