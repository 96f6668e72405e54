/*
 * Fills a pet-option tooltip from one row of the pet option table. The tooltip has three sections:
 * top, middle and bottom. SetTooltip shows the tooltip, looks up the row by option index, and uses
 * nCount to pick one section. That section's fill method writes the row's name and option texts
 * into its labels, and SetTooltip then shows the section's container only if the row was found.
 * Every label write has a null check, so unassigned labels are skipped. funcReturn hides the
 * tooltip and asks the pet panel to initialise again.
 */
using UnityEngine;

public class NGPetTooltip : MonoBehaviour
{
	/// <summary>
	/// Title labels, one per section, each set to the row's option name.
	/// </summary>
	public UILabel uiLabelSubject_Top;
	public UILabel uiLabelSubject_Mid;
	public UILabel uiLabelSubject_Bottom;

	/// <summary>
	/// Twelve name slots for the top section; the string-based fill uses only the first four and
	/// blanks the rest.
	/// </summary>
	public UILabel uiLabelTop_1;
	public UILabel uiLabelTop_2;
	public UILabel uiLabelTop_3;
	public UILabel uiLabelTop_4;
	public UILabel uiLabelTop_5;
	public UILabel uiLabelTop_6;
	public UILabel uiLabelTop_7;
	public UILabel uiLabelTop_8;
	public UILabel uiLabelTop_9;
	public UILabel uiLabelTop_10;
	public UILabel uiLabelTop_11;
	public UILabel uiLabelTop_12;
	public UILabel uiLabelMid;
	public UILabel uiLabelBottom_1;
	public UILabel uiLabelBottom_2;
	public UILabel uiLabelBottom_3;
	public UILabel uiLabelBottom_4;
	/// <summary>
	/// Single name label used instead of the four bottom slots when the bottom section has only one
	/// option.
	/// </summary>
	public UILabel uiLabelBottom_center;

	/// <summary>
	/// Value labels paired by number with the name labels above; a value that is shown gets a
	/// leading plus sign.
	/// </summary>
	public UILabel uiLabelTop_1_value;
	public UILabel uiLabelTop_2_value;
	public UILabel uiLabelTop_3_value;
	public UILabel uiLabelTop_4_value;
	public UILabel uiLabelTop_5_value;
	public UILabel uiLabelTop_6_value;
	public UILabel uiLabelTop_7_value;
	public UILabel uiLabelTop_8_value;
	public UILabel uiLabelTop_9_value;
	public UILabel uiLabelTop_10_value;
	public UILabel uiLabelTop_11_value;
	public UILabel uiLabelTop_12_value;
	public UILabel uiLabelBottom_1_value;
	public UILabel uiLabelBottom_2_value;
	public UILabel uiLabelBottom_3_value;
	public UILabel uiLabelBottom_4_value;
	public UILabel uiLabelBottom_center_value;

	/// <summary>
	/// Section containers; SetTooltip toggles only the one that matches nCount and leaves the other
	/// two as they were.
	/// </summary>
	public GameObject goTop;
	public GameObject goMid;
	public GameObject goBottom;

	//새로 추가 애완능력치 > 애완이름-인덱스 > 툴팁라벨
	public void SetTooltip(int optionIndex, int nCount)
	{
		// The tooltip is activated before the lookup, so it appears even for an unknown option
		// index or for an nCount outside 0 to 2, in which case no labels change.
		gameObject.SetActive(true);

		GameTableStruct.PETOPTION_TABLE petOption_Table;
		// When the index is missing, petOption_Table keeps its default of null, the fill is
		// skipped, and the section container below is hidden.
		if( Managers.table.m_tbl_PetOption.TryGetValue( optionIndex, out petOption_Table ) )
		{
			if( nCount == 0 )
			{
				//Lane Top
				if(petOption_Table.bStringType == (byte)1)
				{
					SetTopLane(petOption_Table.szOptionName, petOption_Table.szOptionString01, petOption_Table.szOptionString02, petOption_Table.szOptionString03, petOption_Table.szOptionString04, petOption_Table.szOptionString05, petOption_Table.szOptionString06, petOption_Table.szOptionString07, petOption_Table.szOptionString08);
				}
				else
				{
					SetTopLane(petOption_Table.szOptionName, petOption_Table.bAOptionType01, petOption_Table.bAOptionValue01, petOption_Table.bAOptionType02, petOption_Table.bAOptionValue02, petOption_Table.bAOptionType03, petOption_Table.bAOptionValue03, petOption_Table.bAOptionType04, petOption_Table.bAOptionValue04, petOption_Table.bAOptionType05, petOption_Table.bAOptionValue05, petOption_Table.bAOptionType06, petOption_Table.bAOptionValue06, petOption_Table.bAOptionType07, petOption_Table.bAOptionValue07, petOption_Table.bAOptionType08, petOption_Table.bAOptionValue08, petOption_Table.bAOptionType09, petOption_Table.bAOptionValue09, petOption_Table.bAOptionType10, petOption_Table.bAOptionValue10, petOption_Table.bAOptionType11, petOption_Table.bAOptionValue11, petOption_Table.bAOptionType12, petOption_Table.bAOptionValue12);		
				}
			}
			else if( nCount == 1 )
			{
				//Lane Mid
				SetMidLane(petOption_Table.szOptionName, petOption_Table.szOptionString01);
			}
			else if( nCount == 2 )
			{
				//Lane Bottom
				SetBottomLane(petOption_Table.szOptionName, petOption_Table.szOptionString01, petOption_Table.szOptionString02, petOption_Table.szOptionString03, petOption_Table.szOptionString04, petOption_Table.szOptionString05, petOption_Table.szOptionString06, petOption_Table.szOptionString07, petOption_Table.szOptionString08);
			}
		}

		// Runs whether or not the row was found, so a failed lookup hides a section that an
		// earlier call may have shown.
		if( nCount == 0 )
		{
			if( (goTop != null) )
				goTop.SetActive((petOption_Table != null && true));
		}
		else if( nCount == 1 )
		{
			if( (goMid != null) )
				goMid.SetActive((petOption_Table != null && true));
		}
		else if( nCount == 2 )
		{
			if( (goBottom != null) )
				goBottom.SetActive((petOption_Table != null && true));
		}
	}

	/// <summary>
	/// Byte variant: a zero type leaves its name slot empty, and any other type is turned into text
	/// by Ability.GetAbilityString. A zero value leaves its slot empty, and any other value is
	/// shown as a plus and the number, so 15 becomes "+15". Types and values are checked
	/// separately, so a nonzero value can appear beside an empty name.
	/// </summary>
	void SetTopLane( string szOptionName, byte byType_1, byte byType1_value, byte byType_2, byte byType2_value, 
	                                  byte byType_3, byte byType3_value, byte byType_4, byte byType4_value, byte byType_5, byte byType5_value, 
	                                  byte byType_6, byte byType6_value, byte byType_7, byte byType7_value, byte byType_8, byte byType8_value, 
	                                  byte byType_9, byte byType9_value, byte byType_10, byte byType10_value, byte byType_11, byte byType11_value, 
	                                  byte byType_12, byte byType12_value)
	{
		if( uiLabelSubject_Top != null )
		{
			uiLabelSubject_Top.text = szOptionName;
		}
		// Each slot is written on every call, so a zero type clears text left by a previous row.
		if( uiLabelTop_1 != null ) { uiLabelTop_1.text = byType_1 != 0 ? Ability.GetAbilityString(byType_1) : string.Empty; } 
		if( uiLabelTop_2 != null ) { uiLabelTop_2.text = byType_2 != 0 ? Ability.GetAbilityString(byType_2) : string.Empty; } 
		if( uiLabelTop_3 != null ) { uiLabelTop_3.text = byType_3 != 0 ? Ability.GetAbilityString(byType_3) : string.Empty; } 
		if( uiLabelTop_4 != null ) { uiLabelTop_4.text = byType_4 != 0 ? Ability.GetAbilityString(byType_4) : string.Empty; } 
		if( uiLabelTop_5 != null ) { uiLabelTop_5.text = byType_5 != 0 ? Ability.GetAbilityString(byType_5) : string.Empty; } 
		if( uiLabelTop_6 != null ) { uiLabelTop_6.text = byType_6 != 0 ? Ability.GetAbilityString(byType_6) : string.Empty; } 
		if( uiLabelTop_7 != null ) { uiLabelTop_7.text = byType_7 != 0 ? Ability.GetAbilityString(byType_7) : string.Empty; } 
		if( uiLabelTop_8 != null ) { uiLabelTop_8.text = byType_8 != 0 ? Ability.GetAbilityString(byType_8) : string.Empty; } 
		if( uiLabelTop_9 != null ) { uiLabelTop_9.text = byType_9 != 0 ? Ability.GetAbilityString(byType_9) : string.Empty; } 
		if( uiLabelTop_10 != null ) { uiLabelTop_10.text = byType_10 != 0 ? Ability.GetAbilityString(byType_10) : string.Empty; } 
		if( uiLabelTop_11 != null ) { uiLabelTop_11.text = byType_11 != 0 ? Ability.GetAbilityString(byType_11) : string.Empty; } 
		if( uiLabelTop_12 != null ) { uiLabelTop_12.text = byType_12 != 0 ? Ability.GetAbilityString(byType_12) : string.Empty; } 


		if( uiLabelTop_1_value != null ) { uiLabelTop_1_value.text = byType1_value != 0 ? string.Format("+{0}", (object)byType1_value) : string.Empty; }
		if( uiLabelTop_2_value != null ) { uiLabelTop_2_value.text = byType2_value != 0 ? string.Format("+{0}", (object)byType2_value) : string.Empty; }
		if( uiLabelTop_3_value != null ) { uiLabelTop_3_value.text = byType3_value != 0 ? string.Format("+{0}", (object)byType3_value) : string.Empty; }
		if( uiLabelTop_4_value != null ) { uiLabelTop_4_value.text = byType4_value != 0 ? string.Format("+{0}", (object)byType4_value) : string.Empty; }
		if( uiLabelTop_5_value != null ) { uiLabelTop_5_value.text = byType5_value != 0 ? string.Format("+{0}", (object)byType5_value) : string.Empty; }
		if( uiLabelTop_6_value != null ) { uiLabelTop_6_value.text = byType6_value != 0 ? string.Format("+{0}", (object)byType6_value) : string.Empty; }
		if( uiLabelTop_7_value != null ) { uiLabelTop_7_value.text = byType7_value != 0 ? string.Format("+{0}", (object)byType7_value) : string.Empty; }
		if( uiLabelTop_8_value != null ) { uiLabelTop_8_value.text = byType8_value != 0 ? string.Format("+{0}", (object)byType8_value) : string.Empty; }
		if( uiLabelTop_9_value != null ) { uiLabelTop_9_value.text = byType9_value != 0 ? string.Format("+{0}", (object)byType9_value) : string.Empty; }
		if( uiLabelTop_10_value != null ) { uiLabelTop_10_value.text = byType10_value != 0 ? string.Format("+{0}", (object)byType10_value) : string.Empty; }
		if( uiLabelTop_11_value != null ) { uiLabelTop_11_value.text = byType11_value != 0 ? string.Format("+{0}", (object)byType11_value) : string.Empty; }
		if( uiLabelTop_12_value != null ) { uiLabelTop_12_value.text = byType12_value != 0 ? string.Format("+{0}", (object)byType12_value) : string.Empty; }
	}

	/// <summary>
	/// String variant for rows with bStringType 1: slots 1 to 4 get the given names and values.
	/// Slots 5 to 12 are blanked so that text left by an earlier byte-variant call does not stay
	/// visible.
	/// </summary>
	void SetTopLane(string szOptionName, string szOption_1, string szOption_1_value, string szOption_2, string szOption_2_value, string szOption_3, string szOption_3_value, string szOption_4, string szOption_4_value)
	{
		if( uiLabelSubject_Top != null )
		{
			uiLabelSubject_Top.text = szOptionName;
		}
		
		if( uiLabelTop_1 != null ) { uiLabelTop_1.text = szOption_1; } 
		if( uiLabelTop_2 != null ) { uiLabelTop_2.text = szOption_2; } 
		if( uiLabelTop_3 != null ) { uiLabelTop_3.text = szOption_3; } 
		if( uiLabelTop_4 != null ) { uiLabelTop_4.text = szOption_4; } 
		if( uiLabelTop_5 != null ) { uiLabelTop_5.text = string.Empty; } 
		if( uiLabelTop_6 != null ) { uiLabelTop_6.text = string.Empty; } 
		if( uiLabelTop_7 != null ) { uiLabelTop_7.text = string.Empty; } 
		if( uiLabelTop_8 != null ) { uiLabelTop_8.text = string.Empty; } 
		if( uiLabelTop_9 != null ) { uiLabelTop_9.text = string.Empty; } 
		if( uiLabelTop_10 != null ) { uiLabelTop_10.text = string.Empty; } 
		if( uiLabelTop_11 != null ) { uiLabelTop_11.text = string.Empty; } 
		if( uiLabelTop_12 != null ) { uiLabelTop_12.text = string.Empty; } 

		
		// An empty value string leaves the slot blank; otherwise the text gets a plus in front, so
		// "10%" shows as "+10%".
		if( uiLabelTop_1_value != null ) { uiLabelTop_1_value.text = szOption_1_value != string.Empty ? string.Format("+{0}", (object)szOption_1_value) : string.Empty; }
		if( uiLabelTop_2_value != null ) { uiLabelTop_2_value.text = szOption_2_value != string.Empty ? string.Format("+{0}", (object)szOption_2_value) : string.Empty; }
		if( uiLabelTop_3_value != null ) { uiLabelTop_3_value.text = szOption_3_value != string.Empty ? string.Format("+{0}", (object)szOption_3_value) : string.Empty; }
		if( uiLabelTop_4_value != null ) { uiLabelTop_4_value.text = szOption_4_value != string.Empty ? string.Format("+{0}", (object)szOption_4_value) : string.Empty; }
		if( uiLabelTop_5_value != null ) { uiLabelTop_5_value.text = string.Empty; }
		if( uiLabelTop_6_value != null ) { uiLabelTop_6_value.text = string.Empty; }
		if( uiLabelTop_7_value != null ) { uiLabelTop_7_value.text = string.Empty; }
		if( uiLabelTop_8_value != null ) { uiLabelTop_8_value.text = string.Empty; }
		if( uiLabelTop_9_value != null ) { uiLabelTop_9_value.text = string.Empty; }
		if( uiLabelTop_10_value != null ) { uiLabelTop_10_value.text = string.Empty; }
		if( uiLabelTop_11_value != null ) { uiLabelTop_11_value.text = string.Empty; }
		if( uiLabelTop_12_value != null ) { uiLabelTop_12_value.text = string.Empty; }
	}


	/// <summary>
	/// Bottom section: shows either one centred pair or four numbered pairs, depending on whether
	/// options 2, 3 and 4 are all empty.
	/// </summary>
	void SetBottomLane(string szOptionName, string szOption_1, string szOption_1_value, string szOption_2, string szOption_2_value, string szOption_3, string szOption_3_value, string szOption_4, string szOption_4_value)
	{
		if( uiLabelSubject_Bottom != null ) { uiLabelSubject_Bottom.text = szOptionName; }
		
		// The comparison is with string.Empty, so a null option counts as present and selects the
		// four-slot layout.
		if( szOption_2 == string.Empty && szOption_3 == string.Empty && szOption_4 == string.Empty )
		{
			// Visibility is switched before any text is set; in centre mode the four numbered
			// labels are hidden but keep their old text.
			SetBottomCenter(true);
			
			if( uiLabelBottom_center != null ) { uiLabelBottom_center.text = szOption_1; }
			if( uiLabelBottom_center_value != null ) { uiLabelBottom_center_value.text = szOption_1_value != string.Empty ? string.Format("+{0}", (object)szOption_1_value) : string.Empty; }
		}
		else
		{
			SetBottomCenter(false);
			
			if( uiLabelBottom_1 != null ) { uiLabelBottom_1.text = szOption_1; } 
			if( uiLabelBottom_2 != null ) { uiLabelBottom_2.text = szOption_2; } 
			if( uiLabelBottom_3 != null ) { uiLabelBottom_3.text = szOption_3; } 
			if( uiLabelBottom_4 != null ) { uiLabelBottom_4.text = szOption_4; } 
			if( uiLabelBottom_1_value != null ) { uiLabelBottom_1_value.text = szOption_1_value != string.Empty ? string.Format("+{0}", (object)szOption_1_value) : string.Empty; }
			if( uiLabelBottom_2_value != null ) { uiLabelBottom_2_value.text = szOption_2_value != string.Empty ? string.Format("+{0}", (object)szOption_2_value) : string.Empty; }
			if( uiLabelBottom_3_value != null ) { uiLabelBottom_3_value.text = szOption_3_value != string.Empty ? string.Format("+{0}", (object)szOption_3_value) : string.Empty; }
			if( uiLabelBottom_4_value != null ) { uiLabelBottom_4_value.text = szOption_4_value != string.Empty ? string.Format("+{0}", (object)szOption_4_value) : string.Empty; }
		}
	}

	/// <summary>
	/// Shows the centre name and value labels when bCenter is true and the eight numbered bottom
	/// labels when it is false, so among assigned labels the two sets are never visible together.
	/// </summary>
	void SetBottomCenter(bool bCenter)
	{
		if( uiLabelBottom_center != null ) { uiLabelBottom_center.gameObject.SetActive(bCenter); }
		if( uiLabelBottom_center_value != null ) { uiLabelBottom_center_value.gameObject.SetActive(bCenter); }
		
		if( uiLabelBottom_1 != null ) { uiLabelBottom_1.gameObject.SetActive(!bCenter); }
		if( uiLabelBottom_2 != null ) { uiLabelBottom_2.gameObject.SetActive(!bCenter); }
		if( uiLabelBottom_3 != null ) { uiLabelBottom_3.gameObject.SetActive(!bCenter); }
		if( uiLabelBottom_4 != null ) { uiLabelBottom_4.gameObject.SetActive(!bCenter); }
		if( uiLabelBottom_1_value != null ) { uiLabelBottom_1_value.gameObject.SetActive(!bCenter); }
		if( uiLabelBottom_2_value != null ) { uiLabelBottom_2_value.gameObject.SetActive(!bCenter); }
		if( uiLabelBottom_3_value != null ) { uiLabelBottom_3_value.gameObject.SetActive(!bCenter); }
		if( uiLabelBottom_4_value != null ) { uiLabelBottom_4_value.gameObject.SetActive(!bCenter); }
	}

	/// <summary>
	/// Sets the middle title and its single body label without formatting.
	/// </summary>
	void SetMidLane(string szOptionName, string szOption_1)
	{
		if( uiLabelSubject_Mid != null ) { uiLabelSubject_Mid.text = szOptionName; }
		if( uiLabelMid != null ) { uiLabelMid.text = szOption_1; }
	}

	/// <summary>
	/// 새로 추가 애완능력치 > 애완이름-인덱스 > 돌아가기
	/// </summary>
	public void funcReturn()
	{
		// Hides the tooltip first, then calls InitPet on the pet panel if that panel exists.
		gameObject.SetActive(false);
		
		if( UIManager.Inst.ngPetPanel != null )
		{
			UIManager.Inst.ngPetPanel.InitPet();
		}
	}
}
