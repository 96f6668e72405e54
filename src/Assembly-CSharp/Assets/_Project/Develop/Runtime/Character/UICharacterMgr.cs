/*
 * Makes copies of the player's character and of the NPC whose table ID is 10000 for dialog
 * portraits. Each copy is placed at -400 on every axis on layer 9, gets every material switched to
 * an unlit shader and a LoadMorphBundle pointed at itself. A copy is only made when its source
 * exists and has a Bip01 Head transform; otherwise null is returned. PlayAnimation records the
 * latest clip and whether it is the talker's idle clip in static fields, then plays it or loads it
 * first; PlayMorph forwards face morphs to the copy's LoadMorphBundle.
 */
using UnityEngine;

// 대화창 얼굴(렌더 텍스처)에 쓰는 캐릭터 복제본: 딸(talker 0)과 큐브(talker 10000)
public class UICharacterMgr
{
	public const int CUVE_NPC_ID = 10000;

	public static bool bFirstPlay = false;
	public static bool bCuveFirstPlay = false;
	public static string szCurAnimation = string.Empty;
	public static string szCurCuveAnimation = string.Empty;
	public static string szCubeIdleAnimation = "Nact_Cuve_Basic";

	static Vector3 vClonePos = new Vector3(-400f, -400f, -400f);

	public static GameObject CreatePlayerGO()
	{
		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if (myself == null || myself.gen == null || myself.gen.character == null || TR_SysCoreManagedFX.FindTransform(myself.gen.character, "Bip01 Head") == null)
			return null;

		return CreateClone(myself.gen.character, "UIPlayer");
	}

	public static GameObject CreateCuveGO()
	{
		GameTableStruct.NPCMOB_TABLE tbl;
		// The NPC table gives the model name used to find the live entity.
		if (!Managers.table.m_tbl_NpcMob.TryGetValue(CUVE_NPC_ID, out tbl))
			return null;

		Entity cuve = EntityMgr.Instance.GetEntity(tbl.szModelName);
		if (cuve == null || cuve.entityGO == null || TR_SysCoreManagedFX.FindTransform(cuve.entityGO, "Bip01 Head") == null)
			return null;

		return CreateClone(cuve.entityGO, "UICuve");
	}

	static GameObject CreateClone(GameObject src, string name)
	{
		GameObject go = Object.Instantiate(src) as GameObject;
		go.name = name;
		go.transform.position = vClonePos;
		go.transform.rotation = Quaternion.identity;
		NGUITools.SetLayer(go, 9);

		ChangeShader(go.GetComponentsInChildren<SkinnedMeshRenderer>());
		ChangeShader(go.GetComponentsInChildren<MeshRenderer>());

		LoadMorphBundle morph = go.GetComponent<LoadMorphBundle>();
		if (morph == null)
			morph = go.AddComponent<LoadMorphBundle>();
		morph.Setup(go);
		return go;
	}

	// UI 카메라용 쉐이더로 바꾼다.
	public static void ChangeShader(SkinnedMeshRenderer[] renderers)
	{
		foreach (SkinnedMeshRenderer r in renderers)
			ChangeShader(r);
	}

	public static void ChangeShader(MeshRenderer[] renderers)
	{
		foreach (MeshRenderer r in renderers)
			ChangeShader(r);
	}

	static void ChangeShader(Renderer r)
	{
		// Every material of the renderer is replaced, not only the shared one.
		Shader shader = Shader.Find("Unlit/Texture");
		foreach (Material m in r.materials)
			m.shader = shader;
	}

	public static void PlayAnimation(GameObject go, string anim, int talker)
	{
		if (go == null || string.IsNullOrEmpty(anim))
			return;

		// Each talker is compared with its own idle clip; for example, talker 0 playing Gact_Basic
		// sets bFirstPlay false, while any other clip sets it true.
		bool bIdle = (talker == CUVE_NPC_ID) ? anim == szCubeIdleAnimation : anim == CharacterCommon.szPlayerIdleAnimation;
		if (talker == CUVE_NPC_ID)
		{
			szCurCuveAnimation = anim;
			bCuveFirstPlay = !bIdle;
		}
		else
		{
			szCurAnimation = anim;
			bFirstPlay = !bIdle;
		}

		Animation animation = go.animation;
		if (animation == null)
			return;

		if (animation.GetClip(anim) != null)
		{
			animation.CrossFade(anim, 0.1f);
			return;
		}

		// The clip is added under the requested name; a copy destroyed before the load ends is
		// skipped by the null check on go.
		AssetBundleManager.ObjectLoader.LoadObject(anim, (res, param) =>
		{
			AnimationClip clip = res as AnimationClip;
			if (clip == null || go == null)
				return;
			if (animation.GetClip(anim) == null)
				animation.AddClip(clip, anim);
			animation.CrossFade(anim, 0.1f);
		}, null);
	}

	public static void PlayMorph(GameObject go, string anim, int talker)
	{
		if (go == null)
			return;

		LoadMorphBundle morph = go.GetComponent<LoadMorphBundle>();
		// Only a newly added component needs Setup here; an existing one keeps its target.
		if (morph == null)
		{
			morph = go.AddComponent<LoadMorphBundle>();
			morph.Setup(go);
		}
		morph.AddMorph(anim);
	}
}
