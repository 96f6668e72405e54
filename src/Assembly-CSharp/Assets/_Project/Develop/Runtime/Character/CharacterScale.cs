/*
 * Turns a height value, a body shape and a breast level into scale factors. SetGameObjectScale
 * scales the whole object by the height ratio on every axis, times the shape width on x and z.
 * SetBoneScale writes constant scale curves into an animation clip for the root bone and both
 * breast bones, so the scale holds while that clip plays.
 */
using UnityEngine;

// 키(1/100 cm), 체형, 가슴 크기에 따라 캐릭터 크기와 애니메이션의 본 크기를 맞춘다.
public class CharacterScale
{
	public enum SCALE_STATE
	{
		eThin,
		eNormal,
		eFat,
	}

	public const int MaxHeight = 17100;
	public const int MinHeight = 13600;

	const string szRootBone = "Bip01";
	static readonly string[] szBreastBones = { "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 L Breast", "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 R Breast" };

	public static float HeightRate(int nHeight)
	{
		// Clamped to 13600..17100 and divided by 17100: 17100 gives 1.0, 15390 gives 0.9, and
		// 13600 or less gives about 0.795.
		return Mathf.Clamp(nHeight, MinHeight, MaxHeight) / (float)MaxHeight;
	}

	public static float WidthRate(SCALE_STATE eState)
	{
		switch (eState)
		{
			case SCALE_STATE.eThin:	return 0.92f;
			case SCALE_STATE.eFat:	return 1.1f;
		}
		return 1.0f;
	}

	// 가슴 크기 단계(0 ~ )별 본 크기
	public static float BreastRate(int nBreast)
	{
		// Negative levels count as 0; level 2 gives 1.1.
		return 1.0f + Mathf.Max(0, nBreast) * 0.05f;
	}

	public void SetBoneScale(int nHeight, AnimationClip clip, SCALE_STATE eState, int nBreast)
	{
		if (clip == null)
			return;

		float fWidth = WidthRate(eState);
		SetScaleCurve(clip, szRootBone, new Vector3(fWidth, 1.0f, fWidth));

		float fBreast = BreastRate(nBreast);
		foreach (string bone in szBreastBones)
			SetScaleCurve(clip, bone, new Vector3(fBreast, fBreast, fBreast));
	}

	public void SetGameObjectScale(int nHeight, GameObject go, SCALE_STATE eState)
	{
		if (go == null)
			return;

		float fHeight = HeightRate(nHeight);
		float fWidth = WidthRate(eState);
		go.transform.localScale = new Vector3(fHeight * fWidth, fHeight, fHeight * fWidth);
	}

	static void SetScaleCurve(AnimationClip clip, string path, Vector3 scale)
	{
		// A zero-length clip still gets curves spanning 0.01 seconds; both keys hold the same
		// value.
		float fEnd = Mathf.Max(clip.length, 0.01f);
		clip.SetCurve(path, typeof(Transform), "localScale.x", AnimationCurve.Linear(0, scale.x, fEnd, scale.x));
		clip.SetCurve(path, typeof(Transform), "localScale.y", AnimationCurve.Linear(0, scale.y, fEnd, scale.y));
		clip.SetCurve(path, typeof(Transform), "localScale.z", AnimationCurve.Linear(0, scale.z, fEnd, scale.z));
	}
}
