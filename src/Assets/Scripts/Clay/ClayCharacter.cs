/*
 * Builds the player's own character model under this object, scales it like the player's entity,
 * attaches the bow to its left hand, and drives idle and left or right shooting animations on
 * both. When there is no own entity, the object deactivates itself.
 */
using UnityEngine;

public class ClayCharacter : MonoBehaviour
{
	public AnimationClip[] ShootClip;
	public GameObject	bowObject;
	GameObject character;
	
	
	void Start()
	{
		EntityMyself entityMySelf = EntityMgr.Instance.GetEntityMySelf();
		if(entityMySelf != null)
		{
			character = (GameObject)GameObject.Instantiate(entityMySelf.gen.character, Vector3.one, Quaternion.identity);
			character.SetActive(true);
			character.transform.parent = gameObject.transform;
			character.transform.localPosition = Vector3.zero;
			character.transform.localRotation = Quaternion.identity;
			character.transform.localScale = Vector3.one;
				
			// Each shoot clip is bone-scaled for the player's height, scale state and breast type
			// before it is added to the model.
			foreach(AnimationClip boneClip in ShootClip)
			{
				EntityMgr.Instance.charcterAnimationMgr.boneScaler.SetBoneScale(entityMySelf.nHeight, boneClip,entityMySelf.eScaleState, entityMySelf.nBreastType);
			}
				
			EntityMgr.Instance.charcterAnimationMgr.boneScaler.SetGameObjectScale(entityMySelf.nHeight, character, entityMySelf.eScaleState);
				
			// ShootClip must hold at least three clips: index 0 is idle, 1 is left and 2 is right.
			character.animation.AddClip(ShootClip[0], "Idle");
			character.animation.AddClip(ShootClip[1], "Left");
			character.animation.AddClip(ShootClip[2], "Right");
			
			// Offsets the object for model scaling: with a local y scale of 0.9 the shift is 400 -
			// 360 = 40 units up, and a scale above 1 gives a downward shift.
			float iRealHeight = 400f;
			float newHeight = iRealHeight - iRealHeight * character.transform.localScale.y;
			transform.localPosition += new Vector3(0, newHeight, 0);
			
			
			Transform[] objsInScene = character.GetComponentsInChildren<Transform>();
			foreach ( Transform TransInScene in objsInScene )
			{
				if(TransInScene.name == "W_L_Hand")
				{
					bowObject.transform.position = TransInScene.position;
					bowObject.transform.rotation = TransInScene.rotation;
					// Reparented to the hand bone so the bow follows it, with a fixed local
					// rotation applied afterwards.
					bowObject.transform.parent = TransInScene;
					bowObject.transform.localRotation = Quaternion.Euler(90,180,0);
					
					bowObject.SetActive(true);
				}
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	
	void Update()
	{
		// Falls back to idle whenever no clip is playing. character is set here, because Start
		// deactivates the object when none was created.
		if( character.animation.isPlaying == false )
		{
			PlayIdle();
		}
	}
	
	public void PlayLeftShoot()
	{
		if(character == null)
			return;
		
		// Stopping a running clip first makes a repeated shot restart from the beginning.
		if(character.animation.IsPlaying("Left"))
			character.animation.Stop();
		
		if(bowObject.animation.IsPlaying("PangPang_Bow_Shot"))
			bowObject.animation.Stop();
		
		bool bTemp = character.animation.Play("Left");
		bowObject.animation.Play("PangPang_Bow_Shot");
	}
	
	
	public void PlayRightShoot()
	{
		if(character == null)
			return;
		
		if(character.animation.IsPlaying("Right"))
			character.animation.Stop();
		
		if(bowObject.animation.IsPlaying("PangPang_Bow_Shot"))
			bowObject.animation.Stop();
			
		bool bTemp = character.animation.Play("Right");
		bool aa = bowObject.animation.Play("PangPang_Bow_Shot");
	}
	
	public void PlayIdle()
	{
		if(character == null)
			return;
			
		bool bTemp = character.animation.Play("Idle");
		bool aa = bowObject.animation.Play("PangPang_Bow_Idle");
	}
}
