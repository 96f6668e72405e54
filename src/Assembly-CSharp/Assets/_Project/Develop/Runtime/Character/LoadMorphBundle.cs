/*
 * Plays facial morph clips on one target object, reusing a clip already on its Animation and
 * otherwise loading it asynchronously. szPlayMorph records the latest request, so a load that
 * finishes after a newer request adds its clip without playing it. Setup must come first; with no
 * target, a request only records the name.
 */
using UnityEngine;
using System.Collections.Generic;

// 얼굴 표정(모프) 애니메이션 클립을 번들에서 읽어 대상 캐릭터에서 재생한다.
public class LoadMorphBundle : MonoBehaviour
{
	GameObject target;
	List<string> listMorph = new List<string>();
	string szPlayMorph = string.Empty;

	public void Setup(GameObject go)
	{
		target = go;
	}

	public void AddMorph(string szMorph)
	{
		szPlayMorph = szMorph;

		if (target == null)
			return;

		Animation anim = target.animation;
		if (anim != null && anim.GetClip(szMorph) != null)
		{
			anim.CrossFade(szMorph, 0.1f);
			return;
		}

		AssetBundleManager.ObjectLoader.LoadObject(szMorph, funcMorphLoadCompleted, szMorph);
	}

	void funcMorphLoadCompleted(object res, object param)
	{
		AnimationClip clip = res as AnimationClip;
		string szMorph = (string)param;
		if (clip == null || target == null)
			return;

		Animation anim = target.animation;
		if (anim == null)
			anim = target.AddComponent<Animation>();

		if (anim.GetClip(szMorph) == null)
		{
			anim.AddClip(clip, szMorph);
			listMorph.Add(szMorph);
		}

		if (szPlayMorph == szMorph)
			anim.CrossFade(szMorph, 0.1f);
	}

	public void ClearMorph()
	{
		szPlayMorph = string.Empty;
		if (target != null && target.animation != null)
		{
			foreach (string szMorph in listMorph)
			{
				target.animation.Stop(szMorph);
				target.animation.RemoveClip(szMorph);
			}
		}
		// Only clips that this component added are stopped and removed.
		listMorph.Clear();
	}
}
