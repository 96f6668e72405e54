/*
 * Runs a pet panel with three modes, enchant, compose and option change, kept in state. The first
 * pet passed to SetSelectPetData becomes the source. In compose mode a later qualifying pet
 * becomes the material, while the other modes fill the material slot with an item display.
 * UpdateInfo and SetBottomLabel refresh the bottom icon, cost text and success rate from the pet
 * upgrade and compose tables. funcGoEnchant dispatches the action by state; enchant and compose
 * play effects and send their packet one second later through Invoke. Disabling the component
 * clears both slots.
 */
using UnityEngine;
using GameTableStruct;

public class NGPetEnchantPanel : MonoBehaviour 
{
	private const int ENCHANT_STONE_INDEX = 2005003;
	private const int OPTION_CHANGE_INDEX = 2000001;
	
	private const string ENCHANT_STONE_ICON = "2005003_01";
	private const string GOLD_ICON = "MUI_shopicon01";
	private const string OPTION_CHANGE_ICON = "2000001";
	
	[HideInInspector]
	public NGPet	ngPetSrc;
	private NGPet	ngPetMat;
	
	public UILabel		uiLabelSrcName;
	public UISprite		uiSpriteSrcIcon;
	public UILabel		uiLabelSrcLevel;
	public UILabel		uiLabelSrcEnchant;
	public UILabel		uiLabelSrcTooltip;
	
	public UILabel		uiLabelMatName;
	public UISprite		uiSpriteMatIcon;
	public UILabel		uiLabelMatLevel;
	public UILabel		uiLabelMatEnchant;
	public UILabel		uiLabelMatTooltip;
	
	public UILabel		uiLabelBottomInfo;
	public UISprite		uiSpriteBottomInfo;
	
	public GameObject	goMatInfo;
	
	public GameObject	goSuccessRate;
	public UILabel		uiLabelSuccessRate;
	public UILabel		uiLabelRubyCost;
	public UISprite		uiSpriteCheckMark;
	public UIEventListener	uiListenerRubyEnchant;
	
	public GameObject	fxEnchant_1;
	public GameObject	fxEnchant_2;
	
	public UIButton		uiButtonEnchant;
	
	/// <summary>
	/// Defaults to Enchant, so a panel that never calls ChangeEnchantState behaves as the enchant
	/// screen.
	/// </summary>
	private ePetMenu	state = ePetMenu.Enchant;
	
	/// <summary>
	/// Toggled by OnClickRubyEnchant; it selects upgrade type 2 in sendEnchant and is reset to
	/// false once the packet is sent.
	/// </summary>
	private bool	bRubyEnchant;
	/// <summary>
	/// Cached from the upgrade table row by SetSuccessRate; funcEnchant compares it against the
	/// player's rubies, so it is only as fresh as the last bottom label refresh.
	/// </summary>
	private byte	byRubyCost;
	
	/// <summary>
	/// Grade indicators; SetSrcGrade and SetMatGrade read exactly four entries and do nothing if
	/// the array is shorter.
	/// </summary>
	public GameObject[] srcGradeObjs = new GameObject[4];
	public GameObject[] matGradeObjs = new GameObject[4];
	
	#region CallBackFunctions
	
	void Awake()
	{
		// Wired in code rather than the inspector, so the ruby checkbox toggles bRubyEnchant as
		// soon as the object wakes.
		uiListenerRubyEnchant.onClick = OnClickRubyEnchant;
	}
	
	void OnDisable()
	{
		// Both slots are emptied whenever the panel is hidden, so reopening it starts with no
		// source pet selected.
		ClearPetData();
	}
	
	#endregion
	
	public void ClearPetData()
	{
		ClearSrcData();
		ClearMatData();
	}
	
	public void ChangeEnchantState( ePetMenu eState )
	{
		state = eState;
		// Enchant keeps the current material display; Compose empties the slot until a material
		// pet is picked; OptionChange shows the option change item in the slot.
		switch( state ) 
		{
		case ePetMenu.Enchant: break;
		case ePetMenu.Compose: SetEmptyMaterial(); break;
		case ePetMenu.OptionChange: SetOptionChange(); break;
		}
		
		UpdateInfo();
	}
	
	public void UpdateInfo()				
	{
		if( uiSpriteBottomInfo != null )
		{
			switch( state ) 
			{
			case ePetMenu.Enchant: uiSpriteBottomInfo.spriteName =	ENCHANT_STONE_ICON; break;
			case ePetMenu.Compose: uiSpriteBottomInfo.spriteName = GOLD_ICON; break;
			case ePetMenu.OptionChange: uiSpriteBottomInfo.spriteName = OPTION_CHANGE_ICON; break;
			}
		}
		
		SetBottomLabel();
	}
	
	/// <summary>
	/// In Enchant mode msg stays empty, so the bottom label is blanked and the success rate block
	/// is shown instead.
	/// </summary>
	void SetBottomLabel()
	{
		string msg = string.Empty;
		int money = 0;
		
		switch( state ) 
		{
		case ePetMenu.Enchant:

			SetSuccessRate();
			
			break;
		case ePetMenu.Compose: 
			
			money = GetComposeMoney();
			msg = string.Format( StringDefine.Get(1206), money );
			break;
		case ePetMenu.OptionChange: 
			
			EquipItem item = EntityMgr.Instance.playerInventory.GetSlotItem( OPTION_CHANGE_INDEX );
			if( item != null )	money = item.sItemCount;
			msg = string.Format( StringDefine.Get(1207), money );
			break;
		}
		
		if( uiLabelBottomInfo != null ) uiLabelBottomInfo.text = msg;
		
		// Only one of the material info and success rate groups is visible, chosen by state.
		if( goMatInfo ) goMatInfo.SetActive( state == ePetMenu.Compose );
		if( goSuccessRate ) goSuccessRate.SetActive( state == ePetMenu.Enchant );
	}
	
	void SetSuccessRate()
	{
		GameTableStruct.PETUPGRADE_TABLE pettable = null;
		if( ngPetSrc != null )
		{
			// Scans every row; if several match, the last one wins. The row sought is the next
			// level, for example a +3 pet looks up bUpgradeValue 4.
			foreach( GameTableStruct.PETUPGRADE_TABLE data in Managers.table.m_tbl_PetUpgrade.Values )
			{
				if( ngPetSrc.dwIndex == data.dwPetID && (ngPetSrc.nEnchant+1) == data.bUpgradeValue )
					pettable = data;
			}
		}
		
		// With no source pet or no matching row, the labels and byRubyCost keep their previous
		// values.
		if( pettable != null )
		{
			if( uiLabelSuccessRate != null )
			{
				// The second format argument is the row's sUpgradeString only while the ruby
				// option is on; otherwise 0 is passed.
				if( bRubyEnchant ) 
				{
					uiLabelSuccessRate.text = string.Format( StringDefine.Get(1229), pettable.bUpgradeProbability, pettable.sUpgradeString );
				}
				else 
				{
					uiLabelSuccessRate.text = string.Format( StringDefine.Get(1229), pettable.bUpgradeProbability, 0 );
				}
				
			}
			
			if( uiLabelRubyCost != null ) uiLabelRubyCost.text = string.Format( "x{0}", pettable.bRubyCount );
			
			byRubyCost = pettable.bRubyCount;
		}
	}
	
	void SetActiveButtons()
	{
		if( uiButtonEnchant != null )
		{
			switch( state ) 
			{
			case ePetMenu.Enchant: 
			{
				EquipItem stone = EntityMgr.Instance.playerInventory.FindItem_AtAllInven( ENCHANT_STONE_INDEX );
				if( stone == null ) UIManager.SetBtnEnable( uiButtonEnchant, false );
				else if( Managers.FamilyData.gold < GetEnchantCost() ) UIManager.SetBtnEnable( uiButtonEnchant, false );
				else UIManager.SetBtnEnable( uiButtonEnchant, true );
			}
				break;
			case ePetMenu.Compose: 
			{
				if( ngPetMat == null ) UIManager.SetBtnEnable( uiButtonEnchant, false );
				else if( Managers.FamilyData.gold < GetComposeMoney() ) UIManager.SetBtnEnable( uiButtonEnchant, false );
				else UIManager.SetBtnEnable( uiButtonEnchant, true );
			}
				break;
			case ePetMenu.OptionChange: 
			{
				EquipItem stone = EntityMgr.Instance.playerInventory.GetSlotItem( OPTION_CHANGE_INDEX );
				if( stone == null ) UIManager.SetBtnEnable( uiButtonEnchant, false );
				else UIManager.SetBtnEnable( uiButtonEnchant, true );
			}
				break;
			}
		}
	}
	
	/// <summary>
	/// Returns the first compose row pairing the source index with the material index, or 0 when
	/// either pet is missing or no row matches.
	/// </summary>
	int GetComposeMoney()
	{
		int money = 0;
		if( ngPetSrc != null )
		{
			if( ngPetMat != null )
			{
				foreach( PETCOMPOSE_TABLE data in Managers.table.m_tbl_PetCompose.Values )
				{
					if( data.dcomposepet1 == ngPetSrc.dwIndex && data.dcomposepet2 == ngPetMat.dwIndex )
					{
						return (int)data.dcomposemoney;
					}
				}
			}
		}
		
		return money;
	}
	
	/// <summary>
	/// Same row lookup as SetSuccessRate, reading wUpgradeMoney; 0 when there is no source pet or
	/// no row.
	/// </summary>
	int GetEnchantCost()
	{
		int money = 0;
		if( ngPetSrc != null )
		{
			foreach( GameTableStruct.PETUPGRADE_TABLE upgradeTable in Managers.table.m_tbl_PetUpgrade.Values )
			{
				if( ngPetSrc.dwIndex == upgradeTable.dwPetID && (ngPetSrc.nEnchant+1) == upgradeTable.bUpgradeValue )
					money = (int)upgradeTable.wUpgradeMoney;
			}
		}
		
		return money;
	}
	
	public void SetSelectPetData( NGPet ngPet )
	{
		// The first selection always becomes the source, and the material slot is reset for the
		// current mode. Later selections only reach the material slot if CheckMaterialPet accepts
		// them.
		if( ngPetSrc == null ) 
		{
			SetSrcPetData( ngPet );
			SetMaterialData( null );
		}
		else if( CheckMaterialPet( ngPet ) ) 
		{
			SetMaterialData( ngPet );
		}
		
		UpdateInfo();
	}

	/// <summary>
	/// Only Compose mode can accept a material, so in other modes later selections are ignored.
	/// Callers reach it only with ngPetSrc set, which the slot comparison relies on.
	/// </summary>
	bool CheckMaterialPet( NGPet ngPet )
	{
		bool bRet = false;
		
		if( ngPet == null )	return false;
		
		switch( state ) 
		{
		case ePetMenu.Compose:
			
			// Rejects the source pet itself, identified by its inventory slot.
			if( ngPet.wSlot == ngPetSrc.wSlot ) return false;
			
			bRet = CheckCompose( ngPet );
			
			break;
		}
		
		return bRet;
	}
	
	/// <summary>
	/// True when the compose table holds a row with the source index as dcomposepet1 and this pet's
	/// index as dcomposepet2; the order of the pair matters.
	/// </summary>
	bool CheckCompose( NGPet ngPet )
	{
		bool bRet = false;
		
		if( ngPet == null )	return false;
		
		if( ngPetSrc != null )
		{
			foreach( PETCOMPOSE_TABLE data in Managers.table.m_tbl_PetCompose.Values )
			{
				if( data.dcomposepet1 == ngPetSrc.dwIndex && data.dcomposepet2 == ngPet.dwIndex )
				{
					bRet = true;
					break;
				}
			}
		}
		
		return bRet;
	}
	
	void SetSrcPetData( NGPet ngPet )
	{
		ngPetSrc = ngPet;
		
		SetSrcName( ngPet.szName );
		SetSrcIcon( ngPet.dwIndex );
		SetSrcTooltip( ngPet.szTooltip );
		SetSrcLevel( ngPet.byLevel );
		SetSrcEnchant( ngPet.nEnchant );
		SetSrcGrade( ngPet.byGrade );
	}
	
	void ClearSrcData() 
	{
		ngPetSrc = null;
		
		SetSrcName( string.Empty );
		SetSrcIcon( 0 );
		SetSrcTooltip( string.Empty );
		SetSrcLevel( 1 );
		SetSrcEnchant( 0 );
		SetSrcGrade( 0 );
	}
	
	void SetSrcName( string szName )
	{
		if( uiLabelSrcName != null ) uiLabelSrcName.text = szName;
	}
	
	void SetSrcIcon( int index )
	{
		if( uiSpriteSrcIcon != null ) NGPetPanel.GetBigIcon( index, uiSpriteSrcIcon );
	}
	
	void SetSrcLevel( byte byLevel )
	{
		if( uiLabelSrcLevel != null ) 
		{
			if( byLevel == 0 ) uiLabelSrcLevel.text = string.Empty;
			else uiLabelSrcLevel.text = string.Format( "Lv.{0}", byLevel );
		}
	}
	
	void SetSrcEnchant( int nEnchant )
	{
		if( uiLabelSrcEnchant != null )
		{
			if( nEnchant == 0 ) uiLabelSrcEnchant.text = string.Empty;
			else uiLabelSrcEnchant.text = string.Format( "+{0}", nEnchant );
		}
	}
    
	void SetSrcTooltip( string szTooltip )
	{
		if( uiLabelSrcTooltip != null ) uiLabelSrcTooltip.text = szTooltip;
	}
	
	void SetSrcGrade( byte byGrade )
	{
		if( srcGradeObjs == null || srcGradeObjs.Length <= 3 ) return;
		
		for( int i=0; i<4; ++i)
		{
			// The byte is promoted to int before the subtraction, so grade 0 gives -1 and no
			// indicator is active. Grade 2 activates indices 0 and 1.
			if( srcGradeObjs[i] != null ) srcGradeObjs[i].SetActive( i <= ( byGrade - 1 ) ); 
		}
	}
	
	void SetMaterialData( NGPet ngPet )
	{
		// A null pet resets the material slot to the mode's default display instead of clearing
		// the source.
		if( ngPet == null )
		{
			if( state == ePetMenu.Enchant ) SetEnchantStone();
			else if( state == ePetMenu.Compose ) SetEmptyMaterial();
			else if( state == ePetMenu.OptionChange ) SetOptionChange();
			return;
		}
		
		// 합성
		if( state != ePetMenu.Compose ) return;
			
		// A material must be at least level 20, at least +5, and of the same grade as the source.
		// For example, a level 25 pet at +4 is refused. Refusals return silently and keep any
		// earlier material.
		if( ngPet.byLevel < 20 || ngPet.nEnchant < 5 || ngPet.byGrade != ngPetSrc.byGrade ) return;
		
		ngPetMat = ngPet;
		
		SetMatName( ngPet.szName );
		SetMatIcon( ngPet.dwIndex );
		SetMatTooltip( ngPet.szTooltip );
		SetMatLevel( ngPet.byLevel );
		SetMatEnchant( ngPet.nEnchant );
		SetMatGrade( ngPet.byGrade );
	}
	
	void ClearMatData()
	{
		ngPetMat = null;
		
		SetMatName( string.Empty );
		SetMatIcon( 0 );
		SetMatTooltip( string.Empty );
		SetMatLevel( 0 );
		SetMatEnchant( 0 );
		SetMatGrade( 0 );
	}
	
	/// <summary>
	/// Clears first so no stale pet fields remain, then shows the enchant stone as the material.
	/// Passing -1 for the grade hides every indicator.
	/// </summary>
	void SetEnchantStone()
	{
		ClearMatData();
		
		SetMatName( StringDefine.Get(1215) );
		ForceSetMatIcon( ENCHANT_STONE_ICON );
		SetMatTooltip( GetMaterialTooltip() );
		SetMatGrade( -1 );
		SetEnchantStoneText();
	}
	
	/// <summary>
	/// Public so the stone count can be refreshed from outside; it writes into the material enchant
	/// label and does nothing while the panel is inactive in the hierarchy.
	/// </summary>
	public void SetEnchantStoneText()
	{
		if(!this.gameObject.activeInHierarchy){
			return;
		}
		
		int stone_count = EntityMgr.Instance.playerInventory.GetItemCount_AtAllInven(ENCHANT_STONE_INDEX);
		
		uiLabelMatEnchant.text = string.Format( StringDefine.Get(1433), stone_count );
		
	}
	
	void SetEmptyMaterial()
	{
		ClearMatData();
	}
	
	void SetOptionChange()
	{
		ClearMatData();
		
		SetMatName( StringDefine.Get(234) );
		ForceSetMatIcon( OPTION_CHANGE_ICON );
		SetMatTooltip( GetMaterialTooltip() );
		SetMatGrade( -1 );
	}
	
	string GetMaterialTooltip()
	{
		string msg = string.Empty;
		
		switch( state ) 
		{
		// The enchant tooltip shows a quantity of 1 and the gold cost of the next level from
		// GetEnchantCost.
		case ePetMenu.Enchant: msg = string.Format( StringDefine.Get(1213), 1, GetEnchantCost() ); break;
		case ePetMenu.OptionChange: msg = string.Format( StringDefine.Get(1214), 1 ); break;
		}
		
		return msg;
	}
	
	void SetMatName( string szName )
	{
		if( uiLabelMatName != null ) uiLabelMatName.text = szName;
	}
	
	void SetMatIcon( int index )
	{
		if( uiSpriteMatIcon != null ) NGPetPanel.GetBigIcon( index, uiSpriteMatIcon );
	}
	
	/// <summary>
	/// Sets the sprite name directly from an item icon string, then hands the sprite to
	/// NGPetPanel.GetBigIconItem.
	/// </summary>
	void ForceSetMatIcon( string icon )
	{
		if( uiSpriteMatIcon != null ) uiSpriteMatIcon.spriteName = icon;
		NGPetPanel.GetBigIconItem( icon, uiSpriteMatIcon );
	}
	
	void SetMatLevel( byte byLevel )
	{
		if( uiLabelMatLevel != null ) 
		{
			if( byLevel == 0 ) uiLabelMatLevel.text = string.Empty;
			else uiLabelMatLevel.text = string.Format( "Lv.{0}", byLevel );
		}
	}
	
	void SetMatEnchant( int nEnchant )
	{
		if( uiLabelMatEnchant != null )
		{
			if( nEnchant == 0 ) uiLabelMatEnchant.text = string.Empty;
			else uiLabelMatEnchant.text = string.Format( "+{0}", nEnchant );
		}
	}
    
	void SetMatTooltip( string szTooltip )
	{
		if( uiLabelMatTooltip != null ) uiLabelMatTooltip.text = szTooltip;
	}
	
	void SetMatGrade( int grade )
	{
		if( matGradeObjs == null ) return;
		if( matGradeObjs.Length <= 3 ) return;
		
		for( int i=0; i<4; ++i)
		{
			// grade -1 makes the bound -2, so every indicator is turned off for item materials.
			if( matGradeObjs[i] != null ) matGradeObjs[i].SetActive( i <= ( grade - 1) ); 
		}
	}
	
	// 신석 합성/강화 확률
	public void OnClickRubyEnchant( GameObject go )
	{
		// Refreshing the bottom label right away updates the success rate text for the new ruby
		// setting.
		bRubyEnchant = !bRubyEnchant;
		
		if( uiSpriteCheckMark != null ) uiSpriteCheckMark.gameObject.SetActive( bRubyEnchant );
		
		SetBottomLabel();
	}
	
	public void funcGoEnchant()
	{
		switch( state ) 
		{
		case ePetMenu.Enchant: funcEnchant(); break;
		case ePetMenu.Compose: funcCompose(); break;
		case ePetMenu.OptionChange: funcOptionChange(); break;
		}
	}
	
	public void funcEnchant()
	{
		if( ngPetSrc == null ) return;
		
		EquipItem stone = EntityMgr.Instance.playerInventory.FindItem_AtAllInven( ENCHANT_STONE_INDEX );
		
		// Checks run in order: missing rubies when the ruby option is on, then a missing stone,
		// then too little gold. Only the first failure shows a message box, which offers the
		// matching shop tab.
		if( bRubyEnchant && Managers.FamilyData.ruby < byRubyCost )
		{
			NGMessageBox.Inst.Open( string.Empty, StringDefine.Get(1227), NGMessageBox.eMessageBoxType.okey, funcGoStoreRuby );
		}
		else if( stone == null ) 
		{
			NGMessageBox.Inst.Open( string.Empty, StringDefine.Get(1231), NGMessageBox.eMessageBoxType.okey, funcGoStore );
		}
		else if( Managers.FamilyData.gold < GetEnchantCost() ) 
		{
			NGMessageBox.Inst.Open( string.Empty, StringDefine.Get(1228), NGMessageBox.eMessageBoxType.okey, funcGoStoreGold );
		}
		else
		{
			// The send is queued for one second so the effect can play; while it is pending,
			// further clicks are ignored, which prevents a double send.
			if( IsInvoking( "sendEnchant" ) ) return;
			SetEffect();
			Managers.Audio.Play( "E_OpenImpect" );
			Invoke( "EffectOff", 1.0f );
			Invoke( "sendEnchant", 1.0f );
		}
	}
	
	void SetEffect()
	{
		if( fxEnchant_1 )
		{
			fxEnchant_1.SetActive( true );
			NGPetPanel.PlayAllTweeners( fxEnchant_1 );
		}	
		
		if( fxEnchant_2 )
		{
			fxEnchant_2.SetActive( true );
			NGPetPanel.PlayAllTweeners( fxEnchant_2 );
		}
	}
	
	void EffectOff()
	{
		if( fxEnchant_1 )
		{
			fxEnchant_1.SetActive( false );
			NGPetPanel.ResetAllTweeners( fxEnchant_1 );
		}
		
		if( fxEnchant_2 )
		{
			fxEnchant_2.SetActive( false );
			NGPetPanel.ResetAllTweeners( fxEnchant_2 );
		}
	}
	
	void sendEnchant()
	{
		if( ngPetSrc == null ) return;
		
		if( UIManager.Inst.ngPetPanel ) UIManager.Inst.ngPetPanel.SetResultSrcPet( ngPetSrc );
		if( Managers.Packet != null ) 
		{
			// Upgrade type 2 means the ruby option, 1 the plain upgrade. The checkbox is cleared
			// only after a packet manager exists and the packet is sent.
			Managers.Packet.sendItemPetUpgrade( ngPetSrc.byStorageType, ngPetSrc.wSlot, ( bRubyEnchant ? (byte)2 : (byte)1 )  );
			
			bRubyEnchant = false;
			if( uiSpriteCheckMark != null ) uiSpriteCheckMark.gameObject.SetActive( bRubyEnchant );
		}
	}
	
	/// <summary>
	/// Opens the consumption shop only when the box returns okey; other results do nothing.
	/// </summary>
	void funcGoStore( NGMessageBox.eMessageBoxType type )
	{
		if( type == NGMessageBox.eMessageBoxType.okey )
		{
			UIManager.Inst.ngShop.Show( NGShop.eShopTab.Consumption );
		}
	}
	
	void funcGoStoreRuby( NGMessageBox.eMessageBoxType type )
	{
		if( type == NGMessageBox.eMessageBoxType.okey )
		{
			UIManager.Inst.ngShop.Show( NGShop.eShopTab.Ruby );
		}
	}
	
	void funcGoStoreGold( NGMessageBox.eMessageBoxType type )
	{
		if( type == NGMessageBox.eMessageBoxType.okey )
		{
			UIManager.Inst.ngShop.Show( NGShop.eShopTab.Gold );
		}
	}
	
	public void funcCompose()
	{
		if( ngPetSrc == null ) return;
		
		// The gold check comes first. If gold suffices but no material has been chosen, nothing
		// happens.
		if( Managers.FamilyData.gold < GetComposeMoney() ) NGMessageBox.Inst.Open( string.Empty, StringDefine.Get(1228), NGMessageBox.eMessageBoxType.okey, funcGoStoreGold );
		else if( ngPetMat != null ) 
		{
			if( IsInvoking( "sendCompose" ) ) return;
			SetEffect();
			Managers.Audio.Play( "E_OpenImpect" );
			Invoke( "EffectOff", 1.0f );
			Invoke( "sendCompose", 1.0f );
		}
	}
	
	void sendCompose()
	{
		if( ngPetSrc == null ) return;
		
		if( UIManager.Inst.ngPetPanel ) UIManager.Inst.ngPetPanel.SetResultSrcPet( ngPetSrc );
		// Sends the source storage type and slot plus the material slot captured when the material
		// was accepted.
		if( Managers.Packet != null ) Managers.Packet.sendItemPetCompose( ngPetSrc.byStorageType, ngPetSrc.wSlot, ngPetMat.wSlot );
	}
	
	/// <summary>
	/// Public check that opens an ok/cancel prompt leading to the shop when the option change item
	/// is missing, and reports whether it exists.
	/// </summary>
	public bool IsOptionChange()
	{
		EquipItem stone = EntityMgr.Instance.playerInventory.GetSlotItem( OPTION_CHANGE_INDEX );
		if( stone == null ) 
		{
			NGMessageBox.Inst.Open( string.Empty, StringDefine.Get(149), NGMessageBox.eMessageBoxType.okeycancel, funcGoStore );
			return false;
		}
		
		return true;
	}
	
	void funcOptionChange()
	{
		if( ngPetSrc == null ) return;
		
		EquipItem stone = EntityMgr.Instance.playerInventory.GetSlotItem( OPTION_CHANGE_INDEX );
		if( stone != null )
		{
			// Sends the item's slot and id with the pet's storage type, slot and index; the final
			// argument is fixed at 0.
			Managers.Packet.sendItemChangeOption( stone.sSlot, stone.dwItemID, ngPetSrc.byStorageType, ngPetSrc.wSlot, ngPetSrc.dwIndex, 0 );
		}
	}
}
