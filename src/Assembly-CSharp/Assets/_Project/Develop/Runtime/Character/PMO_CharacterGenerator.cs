/*
 * Builds a character by cloning the shared skeleton root, loading body, face and hair parts
 * asynchronously, and then loading equipped item models onto it. A counter of pending part loads
 * gates the rest: when it reaches zero, the next Update applies skin, eye, hair, tattoo, eyebrow
 * and makeup textures from chardata, loads every stored equip and raises OnCharacterLoadComplete.
 * Equips requested earlier wait in dicEquip until that point, and each finished equip load is
 * reported on a later frame. Texture and color changes act on the materials of loaded parts, so
 * they have no effect until parts exist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 딸 캐릭터를 파츠(몸, 얼굴, 머리)와 장착 아이템으로 만든다. 파츠는 ObjectLoader 로 읽는다.
public class PMO_CharacterGenerator : MonoBehaviour
{
	public delegate void CharacterLoadComplete();

	public CharacterGenerator generator = new CharacterGenerator();
	public CharData chardata = new CharData();
	public GameObject character;
	public int currentUnderIdx;
	public CharacterLoadComplete OnCharacterLoadComplete;

	// 슬롯별 장착 아이템 ID, 아이템 오브젝트
	Dictionary<short, int> dicEquip = new Dictionary<short, int>();
	/// <summary>
	/// One spawned model per slot; it is replaced when a newer load arrives and destroyed on
	/// unequip.
	/// </summary>
	Dictionary<short, GameObject> dicEquipGO = new Dictionary<short, GameObject>();
	/// <summary>
	/// Loaded part per category key body, face or hair; the texture setters find their materials
	/// through it.
	/// </summary>
	Dictionary<string, GameObject> dicPart = new Dictionary<string, GameObject>();
	/// <summary>
	/// Indexed by makeup type 0..9 and kept so ApplyTextures can reapply colors after parts reload.
	/// </summary>
	Color[] makeupColor = new Color[10];
	/// <summary>
	/// Pending part loads: set to 3 on create, raised by ChangeHair, lowered in OnPartLoaded.
	/// </summary>
	int nLoading;
	/// <summary>
	/// Finished equip loads not yet reported to OnCharacterLoadComplete.
	/// </summary>
	int nEquipLoaded;
	/// <summary>
	/// Set when the last pending part arrives; Update consumes it once.
	/// </summary>
	bool bLoadDone = false;

	public void CreateCharacter(CharData data)
	{
		chardata = data;
		generator.ChangeElement("body", data.szBody);
		generator.ChangeElement("face", data.szFace);
		generator.ChangeElement("hair", data.szHair);

		// Destroying the old character also removes its parts and equip models, which are its
		// children.
		if (character != null)
			Destroy(character);

		character = Instantiate(CharacterManager.Instance.rootObject) as GameObject;
		character.name = string.IsNullOrEmpty(data.szName) ? "girl" : data.szName;
		character.transform.parent = transform;
		character.transform.localPosition = Vector3.zero;
		character.transform.localRotation = Quaternion.identity;
		if (character.GetComponent<Animation>() == null)
			character.AddComponent<Animation>();
		if (character.GetComponent<Event_Script>() == null)
			character.AddComponent<Event_Script>();	// 동작 클립의 이벤트(이펙트, 타격)를 받는다
		dicPart.Clear();
		dicEquipGO.Clear();

		// Set before any load starts, because an empty part name reports completion at once and
		// would otherwise decrement too early.
		nLoading = 3;
		bLoadDone = false;
		LoadPart("body", data.szBody);
		LoadPart("face", data.szFace);
		LoadPart("hair", data.szHair);
	}

	void LoadPart(string category, string name)
	{
		// An empty name counts as a finished load with no object, so the counter still reaches
		// zero.
		if (string.IsNullOrEmpty(name))
		{
			OnPartLoaded(null, category);
			return;
		}
		AssetBundleManager.ObjectLoader.LoadObject(name, OnPartLoaded, category);
	}

	void OnPartLoaded(object res, object param)
	{
		string category = (string)param;
		if (character != null)
		{
			GameObject part = SetPartObject(res as Object, category);
			if (part != null)
				dicPart[category] = part;
		}

		// Only the load that brings the counter to zero sets the flag.
		if (--nLoading == 0)
			bLoadDone = true;
	}

	// 파츠가 다 읽히면 다음 프레임에 완료를 알린다 (만든 쪽이 같은 프레임에 완료 함수를 정할 수 있게).
	void Update()
	{
		// One callback per equip load finished since the last frame; the count drops to zero even
		// when no callback is set.
		for (; nEquipLoaded > 0; nEquipLoaded--)
			if (OnCharacterLoadComplete != null)
				OnCharacterLoadComplete();

		if (!bLoadDone || character == null)
			return;
		// Cleared first so the textures, equips and callback below run once per finished round of
		// part loads.
		bLoadDone = false;

		ApplyTextures();
		// Iterates a snapshot of dicEquip, so changes to it during the loop don't break
		// enumeration.
		foreach (KeyValuePair<short, int> equip in new List<KeyValuePair<short, int>>(dicEquip))
			LoadEquipObject(equip.Key, equip.Value);

		// Raised in the same frame that equip loads start; their completions follow through
		// nEquipLoaded.
		if (OnCharacterLoadComplete != null)
			OnCharacterLoadComplete();
	}

	GameObject SetPartObject(Object res, string name)
	{
		// A null or non-GameObject resource yields no part.
		GameObject go = res != null ? Instantiate(res) as GameObject : null;
		if (go == null)
			return null;

		go.name = name;
		go.transform.parent = character.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	public void EquipItem(short slot, int itemID)
	{
		if (EnvHouseCommon.IsFurnitureInventory(slot))
			return;	// 방의 가구 자리는 딸이 입는 것이 아니다
		// Item ID 0 means unequip.
		if (itemID == 0)
		{
			UnEquipItem(slot);
			return;
		}

		// Stored even while parts load; the completion step in Update loads it then.
		dicEquip[slot] = itemID;
		if (character != null && nLoading <= 0)
			LoadEquipObject(slot, itemID);
	}

	void LoadEquipObject(short slot, int itemID)
	{
		// With no model name nothing is loaded, but the ID stays in dicEquip.
		string szModel = TableHelper.GetItemModelName(itemID);
		if (string.IsNullOrEmpty(szModel))
			return;

		// Slot and item ID travel with the request so the callback can tell stale results.
		AssetBundleManager.ObjectLoader.LoadObject(szModel, OnEquipLoaded, new KeyValuePair<short, int>(slot, itemID));
	}

	void OnEquipLoaded(object res, object param)
	{
		KeyValuePair<short, int> equip = (KeyValuePair<short, int>)param;
		int itemID;
		// Example: slot 1 asks for item 100, then 200; when 100 arrives dicEquip holds 200, so the
		// result is dropped.
		if (character == null || !dicEquip.TryGetValue(equip.Key, out itemID) || itemID != equip.Value)
			return;

		// The previous model goes only when a current result arrives, so the old item stays
		// visible while the new one loads.
		RemoveEquipObject(equip.Key);
		GameObject go = SetPartObject(res as Object, "Equip_" + equip.Key);
		if (go != null)
			dicEquipGO[equip.Key] = go;

		// 장착 아이템을 읽을 때마다 다음 프레임에 알린다 (친구 방은 그 수를 센다; 알림 안에서 입힌 것이 바로 다시 알리지 않게).
		nEquipLoaded++;
	}

	void RemoveEquipObject(short slot)
	{
		GameObject go;
		if (dicEquipGO.TryGetValue(slot, out go))
		{
			if (go != null)
				Destroy(go);
			dicEquipGO.Remove(slot);
		}
	}

	public void UnEquipItem(short slot)
	{
		dicEquip.Remove(slot);
		RemoveEquipObject(slot);
	}

	// 캐릭터가 만들어질 때까지 기다렸다가 옷을 벗긴다.
	public IEnumerator UnEquipItem()
	{
		// Waits until the character exists and every part has loaded, then clears the four
		// clothing slots.
		while (character == null || nLoading > 0)
			yield return null;

		UnEquipItem((short)UIIconType.TOP);
		UnEquipItem((short)UIIconType.BOTTOM);
		UnEquipItem((short)UIIconType.UNDER_TOP);
		UnEquipItem((short)UIIconType.SHOES);
	}

	public void ChangeHair(byte byHairType, byte byHairColor)
	{
		string szHair = AssetBundleHelper.GetHairBundleName(byHairType);
		chardata.szHair = szHair;
		chardata.byHairClr = byHairColor;
		generator.ChangeElement("hair", szHair);

		// Without a character only the data changes; the next CreateCharacter uses it.
		if (character == null)
			return;

		GameObject old;
		if (dicPart.TryGetValue("hair", out old) && old != null)
			Destroy(old);
		dicPart.Remove("hair");
		// Raising the counter makes completion run again once hair arrives, reapplying all
		// textures and reloading every equip.
		nLoading++;
		LoadPart("hair", szHair);
	}

	public void ChangeHairTexture(byte byHairType, byte byHairColor)
	{
		chardata.byHairClr = byHairColor;
		// Example: type 3 with color 2 gives Hair_0003_00_02, loaded from Resources under
		// Data/Character.
		SetPartTexture("hair", "_MainTex", string.Format("Hair_{0:D4}_00_0{1}", byHairType, byHairColor));
	}

	public void ChangeSkinTexture(int nSkin)
	{
		chardata.bySkinClr = (byte)nSkin;
		// The skin index drives both body and face, e.g. 4 gives Body_9999_00_04 and
		// Face_9999_00_04.
		SetPartTexture("body", "_MainTex", string.Format("Body_9999_00_{0:D2}", nSkin));
		SetPartTexture("face", "_MainTex", string.Format("Face_9999_00_{0:D2}", nSkin));
	}

	public void ChangeEyeTexture(int nEye)
	{
		chardata.byEyeClr = (byte)nEye;
		SetPartTexture("face", "_EyeTex", string.Format("Eye_9999_00_{0:D2}", nEye));
	}

	public void ChangeTatooTexture(int nTatoo)
	{
		chardata.byTatoo = (byte)nTatoo;
		SetPartTexture("body", "_TatooTex", string.Format("Tatoo_9999_00_{0:D2}", nTatoo));
	}

	public void ChangeEyebrowTexture(int nColor)
	{
		chardata.nCustomEyeBrowClr = nColor;
		SetPartTexture("face", "_EyebrowTex", string.Format("Eyebrow_9999_00_{0:D2}", nColor));
	}

	// nType: 5 아이섀도, 6 속눈썹, 7 볼터치, 8 입술
	public void ChangeMakeupTexture(int nType, int nIdx, Color color, bool bHigh)
	{
		// Types other than 5..8 update no chardata field but still set a texture and color.
		switch (nType)
		{
			case 5: chardata.nCustomEyeShadow = nIdx; break;
			case 6: chardata.nCustomEyelashes = nIdx; break;
			case 7: chardata.nCustomBrush = nIdx; break;
			case 8: chardata.nCustomLib = nIdx; break;
		}
		// Example: type 7, index 3, high gives Makeup7_03_H on the _Makeup7 property.
		SetPartTexture("face", "_Makeup" + nType, string.Format("Makeup{0}_{1:D2}{2}", nType, nIdx, bHigh ? "_H" : string.Empty));
		SetMakeupColor(nType, color, null);
	}

	public void SetMakeupColor(int nType, Color color, Material mat)
	{
		// Out-of-range types are not stored but are still written to materials.
		if (nType >= 0 && nType < makeupColor.Length)
			makeupColor[nType] = color;

		// A given material gets the color alone; otherwise every face material does.
		if (mat != null)
		{
			mat.SetColor("_MakeupColor" + nType, color);
			return;
		}

		foreach (Material m in GetPartMaterials("face"))
			m.SetColor("_MakeupColor" + nType, color);
	}

	void ApplyTextures()
	{
		ChangeSkinTexture(chardata.bySkinClr);
		ChangeEyeTexture(chardata.byEyeClr);
		// The hair index is recovered from the stored bundle name.
		ChangeHairTexture(AssetBundleHelper.GetHairIndexByName(chardata.szHair), chardata.byHairClr);
		ChangeTatooTexture(chardata.byTatoo);
		ChangeEyebrowTexture(chardata.nCustomEyeBrowClr);
		int[] makeup = { chardata.nCustomEyeShadow, chardata.nCustomEyelashes, chardata.nCustomBrush, chardata.nCustomLib };
		// Makeup types 5..8 are rebuilt from chardata using the stored colors.
		for (int i = 0; i < makeup.Length; ++i)
			ChangeMakeupTexture(i + 5, makeup[i], makeupColor[i + 5], false);
		// All ten stored colors are then pushed to face materials, including the default all-zero
		// color for types never set.
		for (int i = 0; i < makeupColor.Length; ++i)
			SetMakeupColor(i, makeupColor[i], null);
	}

	List<Material> GetPartMaterials(string category)
	{
		List<Material> list = new List<Material>();
		GameObject part;
		if (!dicPart.TryGetValue(category, out part) || part == null)
			return list;

		foreach (Renderer r in part.GetComponentsInChildren<Renderer>())
			list.AddRange(r.materials);
		return list;
	}

	void SetPartTexture(string category, string property, string textureName)
	{
		// A missing texture loads as null and is assigned anyway.
		Texture tex = Resources.Load("Data/Character/" + textureName, typeof(Texture)) as Texture;
		foreach (Material m in GetPartMaterials(category))
			m.SetTexture(property, tex);
	}
}
