/*
 * Runs the character customization screen: on Awake it clones template entries from the
 * customizing table into eleven NGUI grids, and SetCharacterGenerator then loads the child's saved
 * look, marks the current choices and opens the hair tab. Tab buttons swap the visible grid
 * through ShowUIGrid, and item clicks record the choice in SelCustomize or SelColor and retexture
 * only that part on the generator. SelectClick checks the ruby cost, asks for confirmation, packs
 * the makeup and face values into integers and sends everything in one packet. The handlers share
 * the selection arrays and the sprSelGrid marker.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class NGCustomizing : MonoBehaviour
{
	/// <summary>
	/// Character being edited; null until SetCharacterGenerator, and the ChangeHair and
	/// ChangeTexture methods return early while it is null.
	/// </summary>
	PMO_CharacterGenerator gen;
	
	static Action<NGMessageBox.eMessageBoxType> acb;
	public GameObject sprSelMenu;
	public GameObject sprSelGrid;
	public GameObject commentR;
	public GameObject commentL;
	public GameObject colorWheel;
	private Dictionary<int, string> dicHairStyle = new Dictionary<int, string>(); //캐릭터 커스터마이징 - 헤어스타일 명
	private Dictionary<int, string> dicTatooStyle = new Dictionary<int, string>(); //캐릭터 커스터마이징 - 스티커종류
	
	/// <summary>
	/// Slots 0 to 7, 10 and 11 open the hair, eyeshadow, eyelashes, eye color, blusher, lip, skin,
	/// sticker, eyebrow and face tabs; slot 8 goes back and slot 9 buys and applies.
	/// </summary>
	public GameObject[] button = new GameObject[12];
	/// <summary>
	/// Indexed by table byType: 0 hair style, 1 hair color, 2 eye color, 3 skin color, 4 sticker, 5
	/// to 8 makeup, 9 face shape, 10 eyebrow color. Child 0 of each grid is the template that every
	/// entry is cloned from.
	/// </summary>
	public GameObject[] Grid = new GameObject[11];
	public UILabel[] text = new UILabel[2];
	
	/// <summary>
	/// Slots 0 to 4 mirror grid types 0 to 4, slots 5 to 8 hold the makeup style index, and slot 9
	/// holds the eyebrow color. SelectClick later overwrites slots 5 to 8 in place with packed
	/// color values.
	/// </summary>
	private int[] SelCustomize = new int[10];
	/// <summary>
	/// Makeup colors for types 5 to 8, stored at type minus 5.
	/// </summary>
	private Color[] SelColor = new Color[4];
	/// <summary>
	/// Highlighted "Select" sprite per group: slots 0 to 4 follow grids 0 to 4, and slot 5 is the
	/// eyebrow color. Makeup and face entries use sprSelGrid instead.
	/// </summary>
	private UISprite[] SelUI = new UISprite[6];
	public int nZoom;
	/// <summary>
	/// Last applied hair style, so that clicking the same style again does not reload the hair.
	/// </summary>
	private int curHairIdx;
	private int nFaceType;
	
	///////////////////////////////////////////////////////////////////////////////////
	void Awake()
	{
		// Handlers are added with += here; OnEnable later replaces the select button's handler
		// with plain assignment, so it ends up with exactly one.
		UIEventListener.Get(button[0]).onClick += HairClick;
		UIEventListener.Get(button[1]).onClick += EyeshadowClick;
		UIEventListener.Get(button[2]).onClick += EyelashesClick;
		UIEventListener.Get(button[3]).onClick += EyeColorClick;
		UIEventListener.Get(button[4]).onClick += BlusherClick;
		UIEventListener.Get(button[5]).onClick += LipClick;
		UIEventListener.Get(button[6]).onClick += SkinColorClick;
		UIEventListener.Get(button[7]).onClick += StikerClick;
		UIEventListener.Get(button[8]).onClick += BackClick;
		UIEventListener.Get(button[9]).onClick += SelectClick;
		UIEventListener.Get(button[10]).onClick += EyebrowClick;
		UIEventListener.Get(button[11]).onClick += FaceClick;
		
		// The grids are built here, before SetCharacterGenerator runs, because CharDataSet finds
		// the saved choices by the names of these cloned children.
		TblDataSet();
		
		if (button[9] != null)
		{
			Transform ruby = button[9].transform.FindChild("ruby");
			if(ruby != null)
			{
				// The same cost is checked again in SelectClick.
				int nNeedRuby = TableHelper.GetUseRuby(1);
				ruby.GetComponent<UILabel>().text = "x" + nNeedRuby;
			}
		}
	}

	void OnEnable()
	{
		// While the screen is active, color picks from the wheel go to ChangeMakeupColor;
		// OnDisable removes the callback.
		colorWheel.GetComponent<UIColorWheel>().selColor.onSetColor = ChangeMakeupColor;

		UIButton btn = button[9].GetComponent<UIButton>();
		if (btn != null)
		{
			btn.enabled = true;
			btn.UpdateColor(true, false);
			// Undoes what the confirmed SelectClick did (disabled the button and set its handler
			// to null), so the button works again each time the screen opens.
			UIEventListener.Get(button[9]).onClick = SelectClick;
			UIButtonScale scale = button[9].GetComponent<UIButtonScale>();
			if (scale != null)
				scale.enabled = true;
		}
	}
	
	void OnDisable()
	{
		colorWheel.GetComponent<UIColorWheel>().selColor.onSetColor = null;
	}
	//--------------------------------------------------------------------------------
	private void AddColor(int nType, Color color, byte byIndex)
	{
		// Clones the grid's template child and names the clone by its table index; the click
		// handlers parse that name back with Convert.ToInt32, so the name must stay numeric.
		GameObject instColor = (GameObject)GameObject.Instantiate(Grid[nType].transform.GetChild(0).gameObject, new Vector3(0, 0, 0), Quaternion.identity);	
		instColor.SetActive(true);
		instColor.transform.parent = Grid[nType].transform;
		instColor.transform.localScale = new Vector3(1, 1, 1);
		instColor.transform.localPosition = new Vector3(0, 0, 0);
		instColor.name = byIndex.ToString();
		instColor.transform.FindChild("Color").GetComponent<UISprite>().color = color;
		
		switch(nType)
		{
		case 1: UIEventListener.Get(instColor).onClick += funcHairColor; break; // 헤어 색상
		case 2: UIEventListener.Get(instColor).onClick += funcEyeColor; break; // 눈동자 색상
		case 3: UIEventListener.Get(instColor).onClick += funcSkinColor; break; // 살구색 색상
		// Eyebrow color lives in grid 10 but is stored in SelCustomize slot 9 and SelUI slot 5.
		case 10: UIEventListener.Get(instColor).onClick += funcEyebrowColor; break; // 눈썹 색상
		default: break;
		}
	}
	
	private void AddHairStyle(string strIcon, byte byIndex)
	{
		GameObject instStyle = (GameObject)GameObject.Instantiate(Grid[0].transform.GetChild(0).gameObject, new Vector3(0, 0, 0), Quaternion.identity);	
		instStyle.SetActive(true);
		instStyle.transform.parent = Grid[0].transform;
		instStyle.transform.localScale = new Vector3(1, 1, 1);
		instStyle.transform.localPosition = new Vector3(0, 0, 0);
		instStyle.name = byIndex.ToString();
		instStyle.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = strIcon;
		
		UIEventListener.Get(instStyle).onClick += funcHairStyle;
	}
	
	private void AddStikerStyle(byte byIndex)
	{
		GameObject instStyle = (GameObject)GameObject.Instantiate(Grid[4].transform.GetChild(0).gameObject, new Vector3(0, 0, 0), Quaternion.identity);	
		instStyle.SetActive(true);
		instStyle.transform.parent = Grid[4].transform;
		instStyle.transform.localScale = new Vector3(1, 1, 1);
		instStyle.transform.localPosition = new Vector3(0, 0, 0);
		instStyle.name = byIndex.ToString();
		// Stickers have no icon here; the label shows the index itself.
		instStyle.transform.FindChild("Label").GetComponent<UILabel>().text = instStyle.name;
		
		UIEventListener.Get(instStyle).onClick += funcStikerStyle;
	}
	
	private void AddMakeup(byte byIndex, byte byType, string strTxt)
	{
		GameObject instMakeup = (GameObject)GameObject.Instantiate(Grid[byType].transform.GetChild(0).gameObject, new Vector3(0, 0, 0), Quaternion.identity);	
		instMakeup.SetActive(true);
		instMakeup.transform.parent = Grid[byType].transform;
		instMakeup.transform.localScale = new Vector3(1, 1, 1);
		instMakeup.transform.localPosition = new Vector3(0, 0, 0);
		instMakeup.name = byIndex.ToString();
		instMakeup.transform.FindChild("Label").GetComponent<UILabel>().text = strTxt;
		
		switch(byType)
		{
		case 5: UIEventListener.Get(instMakeup).onClick += funcEyeshadowStyle; break; // 아이섀도우
		case 6: UIEventListener.Get(instMakeup).onClick += funcEyelashesStyle; break; // 속눈썹
		case 7: UIEventListener.Get(instMakeup).onClick += funcBlusherStyle; break; // 볼터치
		case 8: UIEventListener.Get(instMakeup).onClick += funcLipStyle; break; // 립스틱
		case 9: UIEventListener.Get(instMakeup).onClick += funcFaceStyle; break; // 얼굴형
		default: break;
		}
	}
	
	//---------------------------------------------------------------------------------
	private void funcHairColor(GameObject go)
	{
		SelCustomize[1] = Convert.ToInt32(go.name);
		CheckSelect(go, 1);
		ChangeTexture((byte)1);
	}
	
	private void funcEyeColor(GameObject go)
	{
		SelCustomize[2] = Convert.ToInt32(go.name);
		CheckSelect(go, 2);
		ChangeTexture((byte)2);
	}
	
	private void funcSkinColor(GameObject go)
	{
		SelCustomize[3] = Convert.ToInt32(go.name);
		CheckSelect(go, 3);
		ChangeTexture((byte)3);
	}
	
	private void funcEyebrowColor(GameObject go)
	{
		SelCustomize[9] = Convert.ToInt32(go.name);
		// Slot 5 of SelUI is the eyebrow highlight; ChangeTexture type 9 applies the eyebrow
		// color.
		CheckSelect(go, 5);
		ChangeTexture((byte)9);
	}
	
	///////////////////////////////////////////////////////////////////
	private void funcHairStyle(GameObject go)
	{
		// The style is stored even when the early return below skips the reload.
		SelCustomize[0] = Convert.ToInt32(go.name);
		
		if(curHairIdx == SelCustomize[0])
			return;
			
		curHairIdx = SelCustomize[0];
		
		CheckSelect(go, 0);
		// ChangeHair reloads the hair mesh with the current hair color in slot 1.
		ChangeHair(SelCustomize[0]);
		text[1].text = dicHairStyle[SelCustomize[0]];
	}
	
	private void funcStikerStyle(GameObject go)
	{
		SelCustomize[4] = Convert.ToInt32(go.name);
		CheckSelect(go, 4);
		ChangeTexture((byte)4);
	}
	
	private void funcEyeshadowStyle(GameObject go)
	{
		SelCustomize[5] = Convert.ToInt32(go.name);
		
		ChangeTexture((byte)5);
		
		// Makeup entries show the selection by parenting the single shared marker under the
		// clicked entry, at z -1 so it draws in front.
		sprSelGrid.transform.parent = go.transform;
		sprSelGrid.transform.localPosition = new Vector3(0, 0, -1);
		sprSelGrid.transform.localScale = Vector3.one;
	}
	
	private void funcEyelashesStyle(GameObject go)
	{
		SelCustomize[6] = Convert.ToInt32(go.name);
		
		ChangeTexture((byte)6);
		
		sprSelGrid.transform.parent = go.transform;
		sprSelGrid.transform.localPosition = new Vector3(0, 0, -1);
		sprSelGrid.transform.localScale = Vector3.one;
	}
	
	private void funcBlusherStyle(GameObject go)
	{
		SelCustomize[7] = Convert.ToInt32(go.name);
		
		ChangeTexture((byte)7);
		
		sprSelGrid.transform.parent = go.transform;
		sprSelGrid.transform.localPosition = new Vector3(0, 0, -1);
		sprSelGrid.transform.localScale = Vector3.one;
	}
	
	private void funcLipStyle(GameObject go)
	{
		SelCustomize[8] = Convert.ToInt32(go.name);
		
		
		ChangeTexture((byte)8);
		
		sprSelGrid.transform.parent = go.transform;
		sprSelGrid.transform.localPosition = new Vector3(0, 0, -1);
		sprSelGrid.transform.localScale = Vector3.one;
	}
	
	private void funcFaceStyle(GameObject go)
	{
		nFaceType = Convert.ToInt32(go.name);
		if(nFaceType > 0)
		{
			// Face types above 0 load a morph whose name is the idle animation plus "_Face00" and
			// the entry name; for example, entry "2" gives the suffix "_Face002". Type 0 loads the
			// plain idle morph.
			gen.gameObject.GetComponent<LoadMorphBundle>().AddMorph(CharacterCommon.szPlayerIdleAnimation + "_Face00" + go.name);
		}
		else
		{
			gen.gameObject.GetComponent<LoadMorphBundle>().AddMorph(CharacterCommon.szPlayerIdleAnimation);
		}
		
		sprSelGrid.transform.parent = go.transform;
		sprSelGrid.transform.localPosition = new Vector3(0, 0, -1);
		sprSelGrid.transform.localScale = Vector3.one;
	}
	//-------------------------------------------------------------------
	private void TblDataSet()
	{
		// Each row goes to a grid by byType. Types 0 and 4 also keep their names in a dictionary,
		// types 1 to 3 and 10 become color swatches from 0 to 255 RGB, and types 5 to 9 become
		// labeled entries. Any other type is ignored.
		foreach(GameTableStruct.CUSTOMIZING_TABLE data in Managers.table.m_tbl_Customizing.Values)
		{
			if(data.byType == 0) // 헤어 스타일
			{
				dicHairStyle[data.byIndex] = data.szName;
				AddHairStyle(data.szTexture2, data.byIndex);
			}
			else if (data.byType == 4) // 스티커
			{
				dicTatooStyle[data.byIndex] = data.szName;
				AddStikerStyle(data.byIndex);
			}
			else if((data.byType > 0 && data.byType < 4) || data.byType == 10) // 헤어 컬러, 눈동자, 살구색, 눈썹색상
			{
				AddColor(data.byType, new Color(data.fR / 255.0f, data.fG / 255.0f, data.fB / 255.0f), data.byIndex);
			}
			else if(data.byType > 4 && data.byType < 10) // 섀도우, 속눈썹, 볼터치, 립, 얼굴형
			{
				AddMakeup(data.byIndex, data.byType, data.szName);
			}
		}
		
		for(int i = 0; i < 11; i++)
		{
			// Asks every UIGrid to lay out the newly parented clones.
			Grid[i].GetComponent<UIGrid>().repositionNow = true;
		}
	}
	//-------------------------------------------------------------------
	private void CharDataSet()
	{
		// Reads the child's saved appearance. It must run after the grids exist and after gen is
		// set, because it looks up children by name and loads the face morph.
		SelCustomize[0] = Managers.FamilyData.child.hairType;
		curHairIdx = SelCustomize[0];
		
		SelCustomize[1] = Managers.FamilyData.child.hairColor;
		SelCustomize[2] = Managers.FamilyData.child.eyeColor;
		SelCustomize[3] = Managers.FamilyData.child.skinColor;
		
		SelCustomize[4] = Managers.FamilyData.child.TatooType;
		
		// 아이 섀도우
		Color color = DWORD_To_Color(Managers.FamilyData.child.nCustomEyeShadow);
		// The saved makeup integers carry the style index in the top byte and the RGB in the lower
		// three. For example, 0x03FF8000 unpacks to style 3 and color (1, 128/255, 0); alpha is
		// then forced to 1 for display.
		SelCustomize[5] = (byte)color.a;
		color.a = 1;
		SelColor[0] = color;
		
		// 속눈썹
		color = DWORD_To_Color(Managers.FamilyData.child.nCustomEyelashes);
		SelCustomize[6] = (byte)color.a;
		color.a = 1;
		SelColor[1] = color;

		// 볼 터치
		color = DWORD_To_Color(Managers.FamilyData.child.nCustomBrush);
		SelCustomize[7] = (byte)color.a;
		color.a = 1;
		SelColor[2] = color;
		
		// 립
		color = DWORD_To_Color(Managers.FamilyData.child.nCustomLib);
		SelCustomize[8] = (byte)color.a;
		color.a = 1;
		SelColor[3] = color;
		
		GameObject sel;
		// Only grids 0 to 4 share their index with SelCustomize and SelUI; a saved value with no
		// matching entry is skipped and left unhighlighted.
		for(int i = 0; i < 5; i++)
		{
			if(Grid[i].transform.FindChild(SelCustomize[i].ToString()) == null)
				continue;
				
			sel = Grid[i].transform.FindChild(SelCustomize[i].ToString()).gameObject;
			CheckSelect(sel, i);
		}
		
		text[0].text = string.Empty;
		text[1].text = string.Empty;
		
		// 눈썹	
		SelCustomize[9] = Managers.FamilyData.child.nCustomEyeBrowClr;	
		if(Grid[10].transform.FindChild(SelCustomize[9].ToString()) != null)
		{
			sel = Grid[10].transform.FindChild(SelCustomize[9].ToString()).gameObject;
			CheckSelect(sel, 5);
		}
		
		nFaceType = Managers.FamilyData.child.nCustomFace;
		if(nFaceType > 0)
		{
			gen.gameObject.GetComponent<LoadMorphBundle>().AddMorph(CharacterCommon.szPlayerIdleAnimation + "_Face00" + Managers.FamilyData.child.nCustomFace.ToString());
		}
		else
		{
			gen.gameObject.GetComponent<LoadMorphBundle>().AddMorph(CharacterCommon.szPlayerIdleAnimation);
		}
	}
	
	private void CheckSelect(GameObject go, int index)
	{
		// Turns on the entry's highlight and turns off the one recorded for that group, so each
		// group keeps at most one highlighted entry.
		UISprite select = go.transform.FindChild("Select").GetComponent<UISprite>();
		if(select != null)
		{
			select.enabled = true;
			
			if(SelUI[index] != null)
			{
				if(SelUI[index] != select)
					SelUI[index].enabled = false;
			}
			
			SelUI[index] = select;
		}
	}
	
	/// <summary>
	/// Activating the object runs Awake the first time and OnEnable, which build the grids and hook
	/// the wheel, before the saved data is read. gen is assigned before CharDataSet because that
	/// method uses it to load the face morph.
	/// </summary>
	public void SetCharacterGenerator(PMO_CharacterGenerator gen)
	{
		gameObject.SetActive(true);
		
		this.gen = gen;
		
		CharDataSet();
		// Each time the character finishes loading, the full ChangeTexture overload reapplies
		// every stored choice.
		gen.OnCharacterLoadComplete = ChangeTexture;
		
		HairClick(button[0]);
	}
	
	/// <summary>
	/// Currently open tab, using grid type numbers except that 1 shows both hair grids. It starts
	/// at 0, so the first ShowUIGrid(…, false) matches no case and does nothing.
	/// </summary>
	private int nCustomType;

	/// <summary>
	/// Callers hide the old tab with bShow false and then show the new one. Showing a tab also
	/// places or hides sprSelGrid to match it.
	/// </summary>
	private void ShowUIGrid(int nType, bool bShow)
	{
		switch(nType)
		{
		case 1 :
			Grid[0].transform.parent.gameObject.SetActive(bShow);
			Grid[1].transform.parent.gameObject.SetActive(bShow);
				
			Grid[0].SetActive(bShow);
			Grid[1].SetActive(bShow);
			if(bShow)
				sprSelGrid.SetActive(false);

			break;
		case 2 :
		case 3 :
		case 4 :
		case 10 :
			commentR.SetActive(bShow);
			Grid[nType].transform.parent.gameObject.SetActive(bShow);
			Grid[nType].SetActive(bShow);
			if (bShow)
				sprSelGrid.SetActive(false);
			break;
		case 5 :
		case 6 :
		case 7 :
		case 8 :
			colorWheel.SetActive(bShow);
			Grid[nType].transform.parent.gameObject.SetActive(bShow);
			Grid[nType].SetActive(bShow);
			if(bShow)
				StartCoroutine("SetSelectGrid", nType);
			break;
		case 9 :
			commentL.SetActive(bShow);
			Grid[nType].transform.parent.gameObject.SetActive(bShow);
			Grid[nType].SetActive(bShow);
			
			if(bShow)
			{	
				sprSelGrid.SetActive(true);
				// The lookup uses the name of the current face type, so an entry with that name
				// must exist in grid 9.
				sprSelGrid.transform.parent = Grid[nType].transform.FindChild(nFaceType.ToString()).transform;
				sprSelGrid.transform.localPosition = new Vector3(0, 0, -1);
				sprSelGrid.transform.localScale = Vector3.one;
				Grid[nType].transform.parent.GetComponent<UIScrollView>().ResetPosition();
			}
			break;
		}
	}
	
	IEnumerator SetSelectGrid(int nType)
	{
		// Runs after the frame ends, once the grid activated by ShowUIGrid is active.
		yield return new WaitForEndOfFrame();
		
		sprSelGrid.SetActive(true);
		sprSelGrid.transform.parent = Grid[nType].transform.FindChild(SelCustomize[nType].ToString()).transform;
		sprSelGrid.transform.localPosition = new Vector3(0, 0, -1);
		sprSelGrid.transform.localScale = Vector3.one;
		Grid[nType].transform.parent.GetComponent<UIScrollView>().ResetPosition();
		
		// 컬러 슬라이더 ,팔렛트 초기화
		HSBColor cur = new HSBColor(SelColor[nType-5]);
		colorWheel.GetComponent<UIColorWheel>().detailColor.bSliderUpdate = false;
		colorWheel.transform.FindChild("ColorSlider").GetComponent<UISlider>().value = cur.h;
		colorWheel.GetComponent<UIColorWheel>().selColor.goThumb.transform.localPosition = new Vector3(0, 0, -1);
	}
	
	/// <summary>
	/// Each tab handler hides the old tab, shows the new one, sets nZoom, fills the title labels
	/// and moves sprSelMenu to the clicked button.
	/// </summary>
	void HairClick(GameObject go)
	{
		ShowUIGrid(nCustomType, false);
		nCustomType = 1;
		ShowUIGrid(nCustomType, true);
		nZoom = 1;
		text[0].text = StringDefine.Get(73);
		text[1].text = string.Empty;
		
		sprSelMenu.transform.localPosition = go.transform.position;
	}
	
	void EyebrowClick(GameObject go)
	{
		ShowUIGrid(nCustomType, false);
		nCustomType = 10;
		ShowUIGrid(nCustomType, true);
		nZoom = 2;
		text[0].text = StringDefine.Get(309);
		text[1].text = string.Empty;
		
		sprSelMenu.transform.localPosition = go.transform.position;
	}
	
	void EyeshadowClick(GameObject go)
	{
		ShowUIGrid(nCustomType, false);
		nCustomType = 5;
		ShowUIGrid(nCustomType, true);
		nZoom = 2;
		text[0].text = StringDefine.Get(74);
		text[1].text = string.Empty;
		
		sprSelMenu.transform.localPosition = go.transform.position;
	}
	
	void EyelashesClick(GameObject go)
	{
		ShowUIGrid(nCustomType, false);
		nCustomType = 6;
		ShowUIGrid(nCustomType, true);
		nZoom = 2;
		text[0].text = StringDefine.Get(75);
		text[1].text = string.Empty;
		
		sprSelMenu.transform.localPosition = go.transform.position;
	}
	
	void EyeColorClick(GameObject go)
	{
		ShowUIGrid(nCustomType, false);
		nCustomType = 2;
		ShowUIGrid(nCustomType, true);
		nZoom = 2;
		text[0].text = StringDefine.Get(76);
		text[1].text = string.Empty;
		
		sprSelMenu.transform.localPosition = go.transform.position;
	}
	
	void FaceClick(GameObject go)
	{
		ShowUIGrid(nCustomType, false);
		nCustomType = 9;
		ShowUIGrid(nCustomType, true);
		nZoom = 1;
		text[0].text = string.Empty;
		text[1].text = StringDefine.Get(308);
		
		sprSelMenu.transform.localPosition = go.transform.position;
	}
	
	void BlusherClick(GameObject go)
	{
		ShowUIGrid(nCustomType, false);
		nCustomType = 7;
		ShowUIGrid(nCustomType, true);
		nZoom = 2;
		text[0].text = StringDefine.Get(77);
		text[1].text = string.Empty;
		
		sprSelMenu.transform.localPosition = go.transform.position;
	}
	
	void LipClick(GameObject go)
	{
		ShowUIGrid(nCustomType, false);
		nCustomType = 8;
		ShowUIGrid(nCustomType, true);
		nZoom = 2;
		text[0].text = StringDefine.Get(78);
		text[1].text = string.Empty;
		
		sprSelMenu.transform.localPosition = go.transform.position;
	}
	
	void SkinColorClick(GameObject go)
	{
		ShowUIGrid(nCustomType, false);
		nCustomType = 3;
		ShowUIGrid(nCustomType, true);
		nZoom = 0;
		text[0].text = StringDefine.Get(79);
		text[1].text = string.Empty;
		
		sprSelMenu.transform.localPosition = go.transform.position;
	}
	
	void StikerClick(GameObject go)
	{
		ShowUIGrid(nCustomType, false);
		nCustomType = 4;
		ShowUIGrid(nCustomType, true);
		nZoom = 2;
		text[0].text = StringDefine.Get(80);
		text[1].text = string.Empty;
		
		sprSelMenu.transform.localPosition = go.transform.position;
	}
	
	void BackClick(GameObject go)
	{
		CloseClick(go);
	}
	
	void CloseClick(GameObject go)
	{
		NGMessageBox.Inst.Open(StringDefine.Get(3500), StringDefine.Get(1202),
			NGMessageBox.eMessageBoxType.okeycancel, param => {
			if (param == NGMessageBox.eMessageBoxType.okey) {
				Managers.Procedure.ZoneChange((short)ZoneType.FAMILY, 0);	// 방으로 돌아가는 길: 방의 씬과 함께 (ParserItemChangeFace 처럼)
				gameObject.SetActive(false);
			}
		});
	}
	
	void SelectClick(GameObject go)
	{
		Managers.Audio.PushButtonSnd();
		
		// With too few rubies the player is only offered the ruby shop, and nothing is sent.
		int nNeedRuby = TableHelper.GetUseRuby(1);
		if(nNeedRuby > Managers.FamilyData.ruby)
		{
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(1082),
				NGMessageBox.eMessageBoxType.okeycancel, param => {
				if (param == NGMessageBox.eMessageBoxType.okey) {
					UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
				}
			});
			return;
		}
		
		NGMessageBox.Inst.Open(StringDefine.Get(3500), StringDefine.Get(1201),
			NGMessageBox.eMessageBoxType.okeycancel, param => {
			if (Managers.Audio != null)
				Managers.Audio.PushButtonSnd();
				
			if (param == NGMessageBox.eMessageBoxType.okey) {
				// Without a connected socket the confirmation does nothing, and the button stays
				// usable.
				if(Managers.Packet.ConnectedSocket() == false)
					return;
					
				UIButton btn = button[9].GetComponent<UIButton>();
				if (btn != null)
				{
					// Disabling the button and removing its handler stops a second submission
					// until OnEnable restores them.
					btn.enabled = false;
					btn.UpdateColor(false, true);
					UIEventListener.Get(button[9]).onClick = null;
					UIButtonScale scale = button[9].GetComponent<UIButtonScale>();
					if (scale != null)
						scale.enabled = false;
				}
				
				// Packs each makeup slot as style in the top byte and color in the low 24 bits,
				// overwriting the style index kept in those slots.
				SelCustomize[5] = Color_To_DWORD(SelColor[0], (byte)SelCustomize[5]);
				SelCustomize[6] = Color_To_DWORD(SelColor[1], (byte)SelCustomize[6]);
				SelCustomize[7] = Color_To_DWORD(SelColor[2], (byte)SelCustomize[7]);
				SelCustomize[8] = Color_To_DWORD(SelColor[3], (byte)SelCustomize[8]);
				// The eyebrow color goes above the face type, which takes the low four bits. For
				// example, eyebrow 3 and face 2 give 0x32, which is 50.
				int valFace = SelCustomize[9];
				valFace <<= 4;
				valFace |= nFaceType;
				
				sendPckChangeFace((byte)SelCustomize[0], (byte)SelCustomize[1], 
					(byte)SelCustomize[2], (byte)SelCustomize[3], (byte)SelCustomize[4],
					 SelCustomize[5], SelCustomize[6], SelCustomize[7], SelCustomize[8], valFace);
			}
		});
	}

	///////////////////////////////////////////////////////////////////////////////////
	
	private void sendPckChangeFace(byte byHairType, byte byHairColor, byte byEyeColor, byte bySkinColor,
		byte byTatooType, int nCustomEyeShadow, int nCustomEyelashes,
		int nCustomBrush, int nCustomLib, int nFaceType)
	{
		Managers.Packet.sendItemChangeFace(byHairType, byHairColor, byEyeColor, bySkinColor,
			byTatooType, nCustomEyeShadow, nCustomEyelashes, nCustomBrush, nCustomLib, nFaceType);
	}
	
	///////////////////////////////////////////////////////////////////////////////////
	private void ChangeHair(int nIdx)
	{
		if(gen == null)
			return;
			
		// The hair mesh is rebuilt with the current hair color from slot 1.
		gen.ChangeHair((byte)nIdx, (byte)SelCustomize[1]);
		curHairIdx = nIdx;
	}
	
	// 모든 캐릭터 텍스쳐 변경
	private void ChangeTexture()
	{
		if(gen == null)
			return;
			
		//----------------------------------------
		//헤어 칼라 체인지
		gen.ChangeHairTexture((byte)SelCustomize[0], (byte)SelCustomize[1]);
		//눈동자 칼라 체인지
		gen.ChangeEyeTexture(SelCustomize[2]);
		//얼굴 살굿빛
		gen.ChangeSkinTexture(SelCustomize[3]);
		//스티커 변경
		gen.ChangeTatooTexture(SelCustomize[4]);
		//눈썹 색상 변경
		gen.ChangeEyebrowTexture(SelCustomize[9]);
		// 화장
		for(int i = 5; i < 9; i++)
		{
			// Makeup types 5 to 8 each take their color from SelColor at type minus 5.
			gen.ChangeMakeupTexture(i, SelCustomize[i], SelColor[i-5], false);
		}
	}
	
	// 텍스쳐 일부분만 변경
	private void ChangeTexture(byte byType)
	{
		if(gen == null)
			return;
			
		//----------------------------------------
		bool isHight = false;
		
		// Type numbers follow the SelCustomize slots. Types 0 and 1 both retexture the hair from
		// style and color, and type 9 is the eyebrow color. Any other type does nothing.
		switch (byType)
		{
		case 0:
		case 1:
			gen.ChangeHairTexture((byte)SelCustomize[0], (byte)SelCustomize[1]);
			break;
		
		case 2:
			gen.ChangeEyeTexture(SelCustomize[2]);
			break;
			
		case 3:
			gen.ChangeSkinTexture(SelCustomize[3]);
			break;
			
		case 4:
			gen.ChangeTatooTexture(SelCustomize[4]);
			break;
			
		case 5:
		case 6:
		case 7:
		case 8:
			gen.ChangeMakeupTexture(byType, SelCustomize[byType], SelColor[byType-5], isHight);
			break;	
		case 9:
			gen.ChangeEyebrowTexture(SelCustomize[9]);
			break;
		}
	}
	
	public void ChangeMakeupColor(Color color)
	{
		// Wheel colors are applied only while a makeup tab (5 to 8) is open; on other tabs they
		// are ignored.
		if(nCustomType >= 5 && nCustomType <= 8)
		{
			SelColor[nCustomType-5] = color;
			if(gen != null)
				gen.SetMakeupColor(nCustomType, color, null);
		}
	}

	public Color DWORD_To_Color(int color)
	{
		Color col;
		byte temp;

		// The top byte is kept as its raw value from 0 to 255 in alpha, because CharDataSet reads
		// it back as the style index, while RGB is scaled to the range 0 to 1.
		temp = (byte)((color & 0xFF000000) >> 24);
		col.a = (float)temp;
		temp = (byte)((color & 0x00FF0000) >> 16);
		col.r = (float)temp / (float)255;
		temp = (byte)((color & 0x0000FF00) >> 8);
		col.g = (float)temp / (float)255;
		temp = (byte)((color & 0x000000FF));
		col.b = (float)temp / (float)255;

		return col;
	}

	public int Color_To_DWORD(Color color, byte type = 0)
	{
		// Channels are truncated, not rounded; for example, g = 0.5 becomes 127. With type 3 and
		// color (1, 0.5, 0), the result is 0x03FF7F00.
		byte _r = (byte)(color.r*255);
		byte _g = (byte)(color.g*255);
		byte _b = (byte)(color.b*255);
		int temp = (type << 24) | ((_r << 16) | (_g << 8) | _b);
		return temp;
	}
}
