/*
 * Builds the character shown in the customizing window once its data is set and level loading is
 * done. It hands the generator to NGCustomizing, and when loading completes it applies height,
 * scale, breast size and the idle morph before the window's own completion handler runs.
 */
using UnityEngine;

// 딸 꾸미기 상태: 꾸미기용 캐릭터를 만들어 꾸미기 창(NGCustomizing)에 넘긴다.
public class CharacterCustomizing : MonoBehaviour
{
	CharData charData;
	int nHeight = CharacterScale.MaxHeight;
	CharacterScale.SCALE_STATE eScaleState = CharacterScale.SCALE_STATE.eNormal;
	int nBreast = 0;
	GameObject model;
	PMO_CharacterGenerator gen;

	public void SetCharacterData(CharData data, int height, CharacterScale.SCALE_STATE scale, int breast)
	{
		charData = data;
		nHeight = height;
		eScaleState = scale;
		nBreast = breast;
	}

	void Update()
	{
		// The model is built only once; it waits until SetCharacterData has run and no level is
		// loading.
		if (model != null || charData == null)
			return;
		if (AssetBundleManager.Instance != null && AssetBundleManager.Instance.IsLoadingLevel)
			return;

		model = new GameObject("CustomizingCharacter");
		model.transform.parent = transform;
		gen = model.AddComponent<PMO_CharacterGenerator>();
		model.AddComponent<LoadMorphBundle>();	// 꾸미기 창이 딸의 얼굴형 표정을 바로 건다
		if (UIManager.Inst.ngCustomizing != null)
			UIManager.Inst.ngCustomizing.SetCharacterGenerator(gen);

		// 꾸미기 창의 완료 처리(텍스처 적용) 앞에 키, 표정을 맞춘다.
		PMO_CharacterGenerator.CharacterLoadComplete funcUI = gen.OnCharacterLoadComplete;
		gen.OnCharacterLoadComplete = () =>
		{
			OnCharacterLoadComplete();
			if (funcUI != null)
				funcUI();
		};
		gen.CreateCharacter(charData);
		if (UIManager.Inst.ngEventFade != null)
			UIManager.Inst.ngEventFade.SceneInfoEnd();
	}

	void OnCharacterLoadComplete()
	{
		EntityMgr.Instance.SetEntityHeight(gen.character, nHeight, eScaleState, nBreast);

		// Falls back to adding the component in case the one added in Update is gone.
		LoadMorphBundle morph = model.GetComponent<LoadMorphBundle>();
		if (morph == null)
			morph = model.AddComponent<LoadMorphBundle>();
		morph.Setup(gen.character);
		morph.AddMorph(CharacterCommon.szPlayerIdleAnimation);
	}
}
