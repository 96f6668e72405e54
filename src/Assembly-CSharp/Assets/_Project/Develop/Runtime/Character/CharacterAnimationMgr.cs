/*
 * Applies a player's height and body shape to a character object through one CharacterScale; the
 * entity overload first recomputes and stores the entity's scale state from height and weight.
 * Every path ends in SetGameObjectScale, which changes only the object's scale.
 */
using UnityEngine;

// 엔티티 캐릭터의 키, 체형 적용
public class CharacterAnimationMgr
{
	public CharacterScale boneScaler = new CharacterScale();

	public void SetEntityHeight(EntityPlayer entity)
	{
		if (entity == null || entity.entityGO == null)
			return;

		entity.eScaleState = EntityPlayer.GetEntityScaleState(entity.nHeight, entity.nWeight);
		SetEntityHeight(entity.entityGO, entity.nHeight, entity.eScaleState, entity.nBreastType);
	}

	public void SetEntityHeight(GameObject character, int nHeight, int nWeight, int nBrestType)
	{
		SetEntityHeight(character, nHeight, EntityPlayer.GetEntityScaleState(nHeight, nWeight), nBrestType);
	}

	public void SetEntityHeight(GameObject character, int nHeight, CharacterScale.SCALE_STATE eScaleState, int nBrestType)
	{
		if (character == null)
			return;

		boneScaler.SetGameObjectScale(nHeight, character, eScaleState);
	}
}
