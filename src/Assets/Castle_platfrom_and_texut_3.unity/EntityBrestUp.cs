/*
 * Swaps an EntityPlayer's breast type from the old value to the new one at half of DURATION, then
 * refreshes the character state and removes itself; a lost target or object also removes it.
 */
using UnityEngine;

// 가슴 크기 변화 연출. 끝나면 컴포넌트가 스스로 빠진다.
public class EntityBrestUp : MonoBehaviour
{
	const float DURATION = 1.0f;

	EntityPlayer target;
	int nPreBrest;
	int nBrest;
	float fTime;

	public void Init(EntityPlayer player, int preBrest, int brest)
	{
		target = player;
		nPreBrest = preBrest;
		nBrest = brest;
		fTime = 0;
	}

	void Update()
	{
		if (target == null || target.entityGO == null)
		{
			Destroy(this);
			return;
		}

		fTime += Time.deltaTime;
		target.nBreastType = fTime < DURATION * 0.5f ? nPreBrest : nBrest;
		if (fTime < DURATION)
			return;

		target.nBreastType = nBrest;
		target.OnCharacterStateChanged();
		Destroy(this);
	}
}
