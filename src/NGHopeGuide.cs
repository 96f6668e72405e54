/*
 * Builds a panel listing the ability ranges and conditions needed for the child's target ending,
 * taken from the help-guide table row keyed by targetEndingid. OpenHopeGuide calls SetData, which
 * clears both grids and adds one item for each non-empty table slot, alternating between the left
 * and right grid, and then calls Show, which counts the requirements already met and stores that
 * count in PlayerPrefs. Clicking an item toggles a help text, filled from the help-info table and
 * placed over the other grid. IsNew compares the stored count with a fresh one. The restart and
 * immediate-ending buttons open confirmation boxes whose callbacks send packets.
 */
using UnityEngine;

public class NGHopeGuide : MonoBehaviour
{
	/// <summary>
	/// grid[0] is the left column and grid[1] the right one; SetData and OnClickHelper read both,
	/// so both must be assigned.
	/// </summary>
	public GameObject[] grid = new GameObject[2];
	/// <summary>
	/// Grid that receives the next added item; each added item flips it, so items alternate
	/// columns, starting on the left in SetData.
	/// </summary>
	private bool bLeft = true;

	public GameObject conditionItem;
	public GameObject AbilityItem;

	public GameObject reNurture;
	public GameObject immEnding;
	public GameObject Daughterinfo;
	public GameObject Close;
	public GameObject Help;
	public GameObject HelpClose;

	public	GameObject		goHelpText;
	public UILabel			labelTitle;

	public	GameObject		goGuide;
	public	GameObject		goNoGuide;

	public	GameObject		goBtSelect;

	public UILabel			labelhelpInfo;

	/// <summary>
	/// nBtIndex of the item whose help text is open, or -1 when none is selected.
	/// </summary>
	private	int				nCurrBtIndex = -1;
	/// <summary>
	/// Counter that gives each added item its sequential index; SetData resets it to 0.
	/// </summary>
	private int				nBtIndex = 0;

	/// <summary>
	/// Met-requirement count taken the last time the panel was shown; IsNew compares against it.
	/// </summary>
	private	int				nCompleteCount = 0;

	/// <summary>
	/// Static flag that SetData sets to true when it finds a help-guide row; IMEEnding refuses the
	/// immediate ending while it is false.
	/// </summary>
	static public bool		bImmEnable = false;

	/// <summary>
	/// Help and HelpClose share OnClickHelp, so both buttons toggle the help text. The ruby label
	/// shows the cost from GetUseRuby(2), which is the same key IMEEnding checks against the
	/// balance.
	/// </summary>
	private void Awake()
	{
		UIEventListener.Get( reNurture ).onClick	= OnClickNurture;
		UIEventListener.Get( immEnding ).onClick	= OnClickEnding;
		UIEventListener.Get( Daughterinfo ).onClick = OnClickDaughterinfo;
		UIEventListener.Get( Close ).onClick		= OnClickClose;
		UIEventListener.Get( Help ).onClick			= OnClickHelp;
		UIEventListener.Get( HelpClose ).onClick	= OnClickHelp;

		if ( this.immEnding != null )
		{
			Transform rubyTransform = this.immEnding.transform.FindChild("ruby");
			if ( rubyTransform != null )
			{
				int ruby = TableHelper.GetUseRuby(2);
				rubyTransform.GetComponent<UILabel>().text = "x"+ruby;
			}
		}

		UILabel noGuide = this.goNoGuide.GetComponent<UILabel>();
		if ( noGuide != null )
			noGuide.text = StringDefine.Get( 413 );
	}

	public void EscClose()
	{
		Show( false );
	}

	/// <summary>
	/// Because the count is stored on every open, IsNew reports true only after the met-requirement
	/// count differs from the one at the last open. Restart and immediate ending are hidden in
	/// ending mode.
	/// </summary>
	public void Show( bool bShow )
	{
		base.gameObject.SetActive( bShow );
		UIManager.Inst.ShowUI( UIManager.NGType.HopeGuide, bShow );
		UIManager.Inst.SetEscClose( UIManager.NGType.HopeGuide, bShow, EscClose );
		if ( bShow )
		{
			this.reNurture.SetActive( !Managers.FamilyData.bEndingMode );
			this.immEnding.SetActive( !Managers.FamilyData.bEndingMode );
			nCompleteCount = GetCompleteCount();
			PlayerPrefs.SetInt( "PMM_HopeGuideCompleteCount", nCompleteCount );
			PlayerPrefs.Save();
		}
		goHelpText.SetActive( false );
	}

	private void OnClickDaughterinfo( GameObject obj )
	{			
		Managers.Audio.PushButtonSnd();
		UIManager.Inst.LoadStatusDetail( true );
		NGAchievement.EventButtonClick( AchievementUIType.HopeGuide_StatusDetail );
	}

	public void OpenHopeGuide()
	{
		SetData();
		Show( true );
	}

	private void SetData()
	{
		nBtIndex = 0;
		goGuide.SetActive( true );
		immEnding.GetComponent<BoxCollider>().enabled = true;

		// Destroy is deferred to the end of the frame, so childCount does not shrink while this
		// loop walks the children.
		for ( int i = 0; i < grid[0].transform.childCount; i++ )
		{
			Destroy( grid[0].transform.GetChild( i ).gameObject );			
		}
		for ( int i = 0; i < grid[1].transform.childCount; i++ )
		{
			Destroy( grid[1].transform.GetChild( i ).gameObject );
		}

		GameTableStruct.HELPGUIDE_TABLE HelpGuideTable;
		// When no row exists for the target ending, both grids stay empty, the title is left
		// unchanged and bImmEnable keeps its previous value.
		if ( Managers.table.m_tbl_HelpGuide.TryGetValue( Managers.FamilyData.child.targetEndingid, out HelpGuideTable ) )
		{
			bImmEnable = true;
			bLeft = true;
			// Slots whose ability index is 0 are skipped. For example, three non-zero abilities
			// land left, right, left, and the conditions continue the alternation from there.
			AddAbilityItem( HelpGuideTable.byAbilityIndex01, HelpGuideTable.WAbilityvaluePlus01, HelpGuideTable.WAbilityvalueUnder01 );
			AddAbilityItem( HelpGuideTable.byAbilityIndex02, HelpGuideTable.WAbilityvaluePlus02, HelpGuideTable.WAbilityvalueUnder02 );
			AddAbilityItem( HelpGuideTable.byAbilityIndex03, HelpGuideTable.WAbilityvaluePlus03, HelpGuideTable.WAbilityvalueUnder03 );
			AddAbilityItem( HelpGuideTable.byAbilityIndex04, HelpGuideTable.WAbilityvaluePlus04, HelpGuideTable.WAbilityvalueUnder04 );
			AddAbilityItem( HelpGuideTable.byAbilityIndex05, HelpGuideTable.WAbilityvaluePlus05, HelpGuideTable.WAbilityvalueUnder05 );
			AddAbilityItem( HelpGuideTable.byAbilityIndex06, HelpGuideTable.WAbilityvaluePlus06, HelpGuideTable.WAbilityvalueUnder06 );
			AddAbilityItem( HelpGuideTable.byAbilityIndex07, HelpGuideTable.WAbilityvaluePlus07, HelpGuideTable.WAbilityvalueUnder07 );
			AddAbilityItem( HelpGuideTable.byAbilityIndex08, HelpGuideTable.WAbilityvaluePlus08, HelpGuideTable.WAbilityvalueUnder08 );
			AddAbilityItem( HelpGuideTable.byAbilityIndex09, HelpGuideTable.WAbilityvaluePlus09, HelpGuideTable.WAbilityvalueUnder09 );
			AddAbilityItem( HelpGuideTable.byAbilityIndex10, HelpGuideTable.WAbilityvaluePlus10, HelpGuideTable.WAbilityvalueUnder10 );
			AddConditionItem( HelpGuideTable.sConditionString01, HelpGuideTable.byConditiontype01, 0 );
			AddConditionItem( HelpGuideTable.sConditionString02, HelpGuideTable.byConditiontype02, 0 );
			AddConditionItem( HelpGuideTable.sConditionString03, HelpGuideTable.byConditiontype03, 0 );
			AddConditionItem( HelpGuideTable.sConditionString04, HelpGuideTable.byConditiontype04, 0 );
			// Only the fifth condition passes a required count; the other four pass 0.
			AddConditionItem( HelpGuideTable.sConditionString05, HelpGuideTable.byConditiontype05, ( int ) HelpGuideTable.dwConditionCount );
            
			labelTitle.text	= string.Format( StringDefine.Get( 163 ), HelpGuideTable.szName );
		}

		immEnding.GetComponent<BoxCollider>().enabled = true;
		grid[0].GetComponent<UIGrid>().repositionNow = true;
		grid[1].GetComponent<UIGrid>().repositionNow = true;
        
		// Preselects the first item of the left grid, so its help text is already open when the
		// panel appears.
		if ( grid[0].transform.childCount > 0 )
		{
			OnClickHelper( grid[0].transform.GetChild( 0 ).gameObject );
		}

		// Target ending 75 skips the quest check. For other endings, a quest row with
		// byJobClassType 4 or bActiveType 0 hides the guide, shows the no-guide text and disables
		// the immediate-ending collider. When Managers.bDevelop is set, these changes are undone.
		if ( Managers.FamilyData.child.targetEndingid != 75 )
		{
			GameTableStruct.QUESTCONDITION_TABLE QuestTable;
			if ( Managers.table.m_tbl_QuestCondition.TryGetValue( Managers.FamilyData.child.targetEndingid, out QuestTable ) )
			{
				if ( QuestTable.byJobClassType == 4 || QuestTable.bActiveType == 0 )
				{
					goGuide.SetActive( false );
					goNoGuide.SetActive( true );
					immEnding.GetComponent<BoxCollider>().enabled = false;

					if ( Managers.bDevelop )
					{
						goGuide.SetActive( true );
						goNoGuide.SetActive( false );
						immEnding.GetComponent<BoxCollider>().enabled = true;
						grid[0].GetComponent<UIGrid>().repositionNow = true;
						grid[1].GetComponent<UIGrid>().repositionNow = true;
					}
					return;
				}
				else
				{
					goGuide.SetActive( true );
					goNoGuide.SetActive( false );
				}
			}
		}
	}

	/// <summary>
	/// A type of 0 marks an empty slot. If the prefab lacks HopeGuideItem, the child stays in the
	/// grid with no click handler and without flipping bLeft or taking an index.
	/// </summary>
	private void AddConditionItem( string szDesc, byte byType, int nCount )
	{
		if ( byType == 0 ) return;
		GameObject parent;
		if ( bLeft )
			parent	= grid[0];
		else
			parent	= grid[1];

		GameObject go			= NGUITools.AddChild( parent, conditionItem );
		go.SetActive(true);
		HopeGuideItem Item		= go.GetComponent<HopeGuideItem>();
		if ( Item == null )
			return;
	
		Item.SetConditionData( byType, szDesc, nCount );
		bLeft					= !bLeft;
		Item.nHelper			= byType;
		Item.nBtIndex			= nBtIndex++;

		UIEventListener.Get( go ).onClick	= OnClickHelper;
	}

	/// <summary>
	/// Same flow as AddConditionItem, but uses the ability prefab, and index 0 marks an empty slot.
	/// </summary>
	private void AddAbilityItem( byte byIndex, ushort sValueUp, ushort sValueDown )
	{
		if ( byIndex == 0 ) return;
		GameObject parent;
		if ( bLeft )
			parent = grid[0];
		else
			parent = grid[1];

		GameObject go			= NGUITools.AddChild( parent, AbilityItem );
		go.SetActive( true );
		HopeGuideItem Item		= go.GetComponent<HopeGuideItem>();
		if ( Item == null )
			return;

		Item.SetAbilityData( byIndex, sValueUp, sValueDown );
		bLeft					= !bLeft;
		Item.nHelper			= byIndex;
		Item.nBtIndex			= nBtIndex++;

		UIEventListener.Get( go ).onClick	= OnClickHelper;
	}

	/// <summary>
	/// Clicking the selected item again closes its help text. Clicking another item selects it,
	/// moves the help text over the opposite column's parent and moves the goBtSelect highlight
	/// onto the item. The label is refreshed in both cases.
	/// </summary>
	private void OnClickHelper( GameObject obj )
	{
		HopeGuideItem Item = obj.GetComponent<HopeGuideItem>();
		if ( Item == null ) return;

		if ( nCurrBtIndex == Item.nBtIndex )
		{
			nCurrBtIndex = -1;
			goHelpText.SetActive( false );
		}
		else
		{
			nCurrBtIndex = Item.nBtIndex;
			// The column is identified by parent name, so the two grids need distinct names.
			if ( obj.transform.parent.name == grid[0].name )
				goHelpText.transform.localPosition = grid[1].transform.parent.position;
			else
				goHelpText.transform.localPosition = grid[0].transform.parent.position;

			goBtSelect.transform.position = obj.transform.position;
			goHelpText.SetActive( true );
		}

		GameTableStruct.HELPINFO_TABLE Info;
		bool bGet = Managers.table.m_tbl_HelpInfo.TryGetValue( Item.GetHelpInfoTableIndex(), out Info );
		if ( Info != null )
			labelhelpInfo.text = Info.szInfo;
		else
			labelhelpInfo.text = string.Empty;
	}

    private void OnClickNurture( GameObject obj )
    {
	    if ( Managers.Audio != null )
		    Managers.Audio.PushButtonSnd();

	    NGMessageBox.Inst.Open( ""	, StringDefine.Get(1100)
			    , NGMessageBox.eMessageBoxType.okeycancel, CounsultationCancel );
    }

	/// <summary>
	/// Returns true only when the real pet count is strictly above maxPetInvenSlot; a count equal
	/// to the limit passes.
	/// </summary>
	private bool IsPetCountMax()
	{
		if ( EntityMgr.Instance.playerInventory.GetRealPetCount() > Managers.FamilyData.maxPetInvenSlot )
			return true;
		return false;
	}

	private void OnClickEnding( GameObject obj )
	{
		if ( Managers.Audio != null )
			Managers.Audio.PushButtonSnd();

		NGMessageBox.Inst.Open( "", StringDefine.Get(15045)
			, NGMessageBox.eMessageBoxType.okeycancel, IMEEnding );
	}

	private void CautionMessage()
	{
		NGMessageBox.Inst.Open( "", StringDefine.Get(32302)
			, NGMessageBox.eMessageBoxType.okey, null );
	}

	private void CautionMessage1()
	{
		NGMessageBox.Inst.Open( "", StringDefine.Get(1224)
			, NGMessageBox.eMessageBoxType.okey, null );
	}

	/// <summary>
	/// Public and started through Invoke by name; choosing OK opens the ruby tab of the shop.
	/// </summary>
	public void CautionMessage2()
	{
		NGMessageBox.Inst.Open( "", StringDefine.Get(1059)
			, NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param) {
			if (param == NGMessageBox.eMessageBoxType.okey)
			{
					UIManager.Inst.ngShop.Show( NGShop.eShopTab.Ruby );
				}
		});
	}

	private void OnClickClose( GameObject obj )
	{
		if ( Managers.Audio != null )
			Managers.Audio.PushButtonSnd();

		Show( false );
	}

	/// <summary>
	/// Ignored while the no-guide text is showing. Otherwise it flips the help text and clears the
	/// selection, so the next item click reopens it.
	/// </summary>
	private void OnClickHelp( GameObject obj )
	{
		if ( goNoGuide.activeSelf )
			return;

		if ( goHelpText )
		{
			if ( nCurrBtIndex == -2 )
				return;
			goHelpText.SetActive( !goHelpText.activeSelf );

			nCurrBtIndex = -1;
		}
	}

	/// <summary>
	/// Returns false whenever ability 10 is null; otherwise returns true when the met-requirement
	/// count has changed since the last Show.
	/// </summary>
	public bool IsNew()
	{
		if ( Managers.FamilyData.child.ability.GetAbility( 10 ) == null )
			return false;
        
		return nCompleteCount != GetCompleteCount();
	}

	/// <summary>
	/// Sums at most fifteen checks: the ten ability slots and the five condition types. The
	/// condition calls go through ConditionCal, and only the fifth passes dwConditionCount.
	/// </summary>
	private int GetCompleteCount()
	{
		int nCount = 0;
		GameTableStruct.HELPGUIDE_TABLE HelpGuideTable;
		if ( Managers.table.m_tbl_HelpGuide.TryGetValue( Managers.FamilyData.child.targetEndingid, out HelpGuideTable ) )
		{
			nCount += IsCompleteAbility( HelpGuideTable.byAbilityIndex01, HelpGuideTable.WAbilityvaluePlus01, HelpGuideTable.WAbilityvalueUnder01 ) ? 1:0;
			nCount += IsCompleteAbility( HelpGuideTable.byAbilityIndex02, HelpGuideTable.WAbilityvaluePlus02, HelpGuideTable.WAbilityvalueUnder02 ) ? 1:0;
			nCount += IsCompleteAbility( HelpGuideTable.byAbilityIndex03, HelpGuideTable.WAbilityvaluePlus03, HelpGuideTable.WAbilityvalueUnder03 ) ? 1:0;
			nCount += IsCompleteAbility( HelpGuideTable.byAbilityIndex04, HelpGuideTable.WAbilityvaluePlus04, HelpGuideTable.WAbilityvalueUnder04 ) ? 1:0;
			nCount += IsCompleteAbility( HelpGuideTable.byAbilityIndex05, HelpGuideTable.WAbilityvaluePlus05, HelpGuideTable.WAbilityvalueUnder05 ) ? 1:0;
			nCount += IsCompleteAbility( HelpGuideTable.byAbilityIndex06, HelpGuideTable.WAbilityvaluePlus06, HelpGuideTable.WAbilityvalueUnder06 ) ? 1:0;
			nCount += IsCompleteAbility( HelpGuideTable.byAbilityIndex07, HelpGuideTable.WAbilityvaluePlus07, HelpGuideTable.WAbilityvalueUnder07 ) ? 1:0;
			nCount += IsCompleteAbility( HelpGuideTable.byAbilityIndex08, HelpGuideTable.WAbilityvaluePlus08, HelpGuideTable.WAbilityvalueUnder08 ) ? 1:0;
			nCount += IsCompleteAbility( HelpGuideTable.byAbilityIndex09, HelpGuideTable.WAbilityvaluePlus09, HelpGuideTable.WAbilityvalueUnder09 ) ? 1:0;
			nCount += IsCompleteAbility( HelpGuideTable.byAbilityIndex10, HelpGuideTable.WAbilityvaluePlus10, HelpGuideTable.WAbilityvalueUnder10 ) ? 1:0;
			nCount += Managers.FamilyData.ConditionFunc.ConditionCal( HelpGuideTable.byConditiontype01             ) ? 1:0;
			nCount += Managers.FamilyData.ConditionFunc.ConditionCal( HelpGuideTable.byConditiontype02             ) ? 1:0;
			nCount += Managers.FamilyData.ConditionFunc.ConditionCal( HelpGuideTable.byConditiontype03             ) ? 1:0;
			nCount += Managers.FamilyData.ConditionFunc.ConditionCal( HelpGuideTable.byConditiontype04             ) ? 1:0;
			nCount += Managers.FamilyData.ConditionFunc.ConditionCal( HelpGuideTable.byConditiontype05, ( int ) HelpGuideTable.dwConditionCount ) ? 1:0;
		}

		return nCount;
	}

	/// <summary>
	/// sValueUp is an inclusive lower bound and sValueDown an exclusive upper bound, with 0 meaning
	/// no bound. Examples: up 100 and down 0 with value 100 gives true; up 0 and down 50 with value
	/// 50 gives false; up 100 and down 200 with value 150 gives true. An index of 0 always gives
	/// false.
	/// </summary>
	private bool IsCompleteAbility( int nIndex, ushort sValueUp, ushort sValueDown )		
	{
		if ( nIndex == 0 )	return false;

		int nValue = 0;
		// Abilities flagged as dword are read as int; the others are narrowed to a signed 16-bit
		// short before the comparison.
		if ( Managers.FamilyData.child.ability.IsAbilityDword( nIndex ) )
			nValue	= ( int ) Managers.FamilyData.child.ability.GetAbility( nIndex );
		else
			nValue = ( short ) Managers.FamilyData.child.ability.GetAbility( nIndex );

		if ( sValueUp == 0 )
		{
			if ( sValueDown > nValue )
			{
				return true;
			}
		}
		else if ( sValueDown == 0 )
		{
			if ( sValueUp <= nValue )
			{
				return true;
			}
		}
		else
		{
			if ( sValueUp <= nValue && sValueDown > nValue )
			{
				return true;
			}
		}
		return false;
	}
    
	/// <summary>
	/// Runs only when the player chooses OK. It closes the panel, sends the leave and name-reuse
	/// packets, resets schedule, animation, flowers and sound, sends packet (96, 2), removes all
	/// entities, loads the PMO_Start scene, flags bCharacterLeave, requests a character load,
	/// clears month data and starts the fade.
	/// </summary>
	private void CounsultationCancel( NGMessageBox.eMessageBoxType param )
	{
		if ( Managers.Audio != null )
			Managers.Audio.PushButtonSnd();

		if ( param == NGMessageBox.eMessageBoxType.okey ) 
		{
			Show( false );
			Managers.Packet.sendPckCharacterLeave();
			Managers.Packet.SendReuseDaughterName();

			if ( UIManager.Inst.ngOption )
				UIManager.Inst.ngOption.ClearLastSchedlue();

			EntityMgr.Instance.GetEntityMySelf().AniRepeat = false;
			EnvHouseCommon.HouseFlowerChange( true );
			AudioManager.Instance.LoadSceneSndPublic();
			var packet = new sendPacket( ( byte ) 96, ( byte ) 2 );
			Managers.Packet.SendPck( packet.Data );
			EntityMgr.Instance.RemoveEntityAll();
			AssetBundleManager.Instance.LoadScene( "PMO_Start" );				
			Managers.FamilyData.bCharacterLeave = true;
			Managers.Packet.sendCharacterLoad();
			MonthData.Clear( ref Managers.FamilyData.child.monthData );
			UIManager.Inst.ngEventFade.SceneChangeStart();
		}
	}
	
	/// <summary>
	/// The checks run in order: pet inventory over its limit, then ruby cost above the balance,
	/// then a missing guide row. The first failing check shows its caution 0.2 seconds later
	/// through Invoke by method name, so renaming those methods breaks the call. The ending packet
	/// is sent only when all three checks pass.
	/// </summary>
	private void IMEEnding( NGMessageBox.eMessageBoxType param )
	{
		if ( Managers.Audio != null )
			Managers.Audio.PushButtonSnd();

		if ( param == NGMessageBox.eMessageBoxType.okey ) 
		{
			int ruby = TableHelper.GetUseRuby( 2 );
			if ( IsPetCountMax() )
			{
				Invoke( "CautionMessage1", 0.2f );
			}
			else if ( ruby > Managers.FamilyData.ruby  )
			{
				Invoke( "CautionMessage2", 0.2f );
			}
			else if ( bImmEnable == false )
			{
				Invoke( "CautionMessage", 0.2f );
			}
			else
			{
				Show( false );
				Managers.Packet.SendImeEnding();
			}
		}
	}	

}
