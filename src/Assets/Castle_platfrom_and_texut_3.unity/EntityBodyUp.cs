/*
 * Grows an EntityPlayer's height and weight from earlier values to the user info's values over
 * DURATION seconds, updating EntityMgr each frame, then refreshes the idle state and removes
 * itself.
 */
using UnityEngine;

// 나이를 먹을 때 키, 몸무게가 이전 값에서 새 값으로 자라는 연출. 끝나면 컴포넌트가 스스로 빠진다.
public class EntityBodyUp : MonoBehaviour
{
	const float DURATION = 2.0f;

	EntityPlayer target;
	int nFromHeight, nToHeight;
	int nFromWeight, nToWeight;
	float fTime;

	public void Init(EntityPlayer player)
	{
		target = player;
		nFromHeight = player.m_nLastHeight > 0 ? player.m_nLastHeight : player.nHeight;
		nFromWeight = player.m_nLastWeight > 0 ? player.m_nLastWeight : player.nWeight;
		nToHeight = player.m_userinfo.dwHeight;
		nToWeight = player.m_userinfo.dwWeight;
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
		// Example: at fTime 1.0, t is 0.5, so a height going from 150 to 160 becomes 155; the int
		// cast drops fractions.
		float t = Mathf.Clamp01(fTime / DURATION);
		target.nHeight = (int)Mathf.Lerp(nFromHeight, nToHeight, t);
		target.nWeight = (int)Mathf.Lerp(nFromWeight, nToWeight, t);
		EntityMgr.Instance.SetEntityHeight(target);

		if (t >= 1.0f)
		{
			target.OnCharacterStateChanged();
			Destroy(this);
		}
	}
}
