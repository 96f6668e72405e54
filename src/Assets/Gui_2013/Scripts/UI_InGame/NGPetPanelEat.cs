/*
 * Drives one pet's feeding panel. SetState maps the pet's ePetState to which of the eat button,
 * status icon and three-button menu are shown, replacing a Menu request with the saved state, and
 * it caches the pet and its NGPetSNG for later clicks. The eat button and the icon open
 * SetMenuState, whose buttons send food or ruby packets, open the help list, or rebuild the panel
 * through SetState. Update runs two timers: a countdown on timeSpan, and a one-second slider fill
 * after FriendCheckEffect. Init must run first for the countdown to move.
 */
using UnityEngine;
using System;

public class NGPetPanelEat : MonoBehaviour {
	/// <summary>
	/// Length in seconds of the friend-check slider fill; Update moves the slider from 0 to 1 over
	/// this time.
	/// </summary>
	const float EFFECT_TIME = 1.0f;
	const int PET_FOOD_INDEX_1 = 2005004;
	const int PET_FOOD_INDEX_2 = 2005005;
	const int MAX_PET_LEVEL = 20;

	public GameObject 	objIcon;
	public GameObject	objButton;
	public UIButton		uiButtonEat;
	public UISprite		uiSpriteBg;
	public UISprite		uiSpriteIcon;
	
	public UITexture	uiTextureFriend;
	public UISprite		uiSpriteFriendGender;
	public UISprite		uiSpriteBestFriend;
	public UISlider		uiSliderExp;
	
	/// <summary>
	/// Three menu slots shared by both SetMenuState layouts; each call rewrites their labels,
	/// enabled state and click handlers.
	/// </summary>
	public UIButton[]	listButtons		= new UIButton[3];
	public UILabel[]	listLabelText	= new UILabel[3];
	public UILabel		uiLabelRemain;
	
	/// <summary>
	/// Last state applied by SetState, after a Menu request has been replaced by the saved state;
	/// the click handlers branch on it.
	/// </summary>
	private ePetState	eatState		= ePetState.Eat;
	private NGPet		petCurSelect;
	private NGPetSNG	petCurSNG;
	
	
	/// <summary>
	/// Step added on each countdown tick. Init sets it to minus one second; before that it is zero,
	/// so timeSpan does not change.
	/// </summary>
	private System.TimeSpan addTimeSpan;
	/// <summary>
	/// Remaining time shown in uiLabelRemain; it is copied from the NGPetSNG in the Ing state and
	/// counted down while positive.
	/// </summary>
	public	System.TimeSpan timeSpan;
	
	private float	fDelta;
	private float	fDeltaEffect;
	private	bool	bFriendCheckEffect;
	
	
	private Color ING_COLOR			= new Color( (float)151/255, (float)151/255, (float)255/255, (float)255/255);
	private Color COMPLETE_COLOR	= new Color( (float)240/255, (float)180/255, (float)75/255, (float)255/255 );
	private Color FRIENDHELP_COLOR	= new Color( (float)151/255, (float)151/255, (float)255/255, (float)255/255);
	private Color DEFAULT_COLOR		= Color.white;
	
	void Start () {
		UIEventListener.Get(objIcon).onClick = onClickIcon;
	}
	
	public void Init(bool eatBt = false)
	{
		addTimeSpan = new System.TimeSpan(0,0,-1);
		
		// The panel and eat button are shown only when eatBt is true, and the menu and icon are
		// hidden. The cached pet is cleared, so SetState(state, petSNG) does nothing until the
		// three-argument overload sets a pet again.
		gameObject.SetActive(eatBt);
		uiButtonEat.gameObject.SetActive(eatBt);
		objButton.SetActive(false);
		objIcon.SetActive(false);
		petCurSelect = null;
		petCurSNG = null;
	}
	
	void Update () {
		// Ticks once per accumulated second while time remains. fDelta is reset to zero rather
		// than reduced, so each tick waits just over a second.
		if(0 < timeSpan.TotalSeconds)
		{
			fDelta += Time.deltaTime;
			if(1.0f < fDelta)
			{
				AddSecond();
				fDelta = 0;
			}	
		}
		
		// The slider fills for EFFECT_TIME seconds; then FriendCheckEffectEnd hides it.
		if(bFriendCheckEffect)
		{
			fDeltaEffect += Time.deltaTime;
			SliderEffect(fDeltaEffect, EFFECT_TIME);
			if(EFFECT_TIME < fDeltaEffect)
			{
				fDeltaEffect = 0;
				bFriendCheckEffect = false;
				FriendCheckEffectEnd();
			}
		}
	}
	
	void AddSecond()
	{
		timeSpan = timeSpan.Add(addTimeSpan);
		if(null != uiLabelRemain)
		{
			// Shows only hours and minutes, e.g. 1:05:30 displays as 01:05.
			uiLabelRemain.text = string.Format("{0:00}:{1:00}", timeSpan.Hours, timeSpan.Minutes);
		}
	}
	
	public void SetState(ePetState state, NGPetSNG petSNG)
	{
		// Reuses the cached pet; with none cached (after Init), the null check in the other
		// overload makes this a no-op.
		SetState(state, petCurSelect, petSNG);
	}
	
	public void SetState(ePetState state, NGPet petSelect, NGPetSNG petSNG)
	{
		if(null == petSelect || null == petSNG)
			return;
		
		// A pet of type None hides the whole panel and leaves the cached state as it was.
		if(ePetType.None == petSelect.petType)
		{
			gameObject.SetActive(false);
			return;		
		}			
		eatState = state;
		petCurSelect = petSelect;
		petCurSNG = petSNG;
		
		petSelect.SetEatMark(1, petSNG.sPetSlot);
		
		// The friend picture and remaining-time label are hidden first; only the FriendHelp and
		// Ing branches show them again.
		uiTextureFriend.gameObject.SetActive(false);
		uiLabelRemain.gameObject.SetActive(false);
		
		// A Menu request restores the state saved in the NGPetSNG. If savedState is itself Menu,
		// no branch below matches and the panel keeps its earlier layout.
		if(ePetState.Menu == state)
		{
			state = petSNG.savedState;
			eatState = state;
		}
		
		if(ePetState.Ing == state)
		{
			gameObject.SetActive(true);
			objIcon.SetActive(true);
			uiButtonEat.gameObject.SetActive(false);
			objButton.SetActive(false);
			// SetBackground runs before SetIcon, so the background copies the icon's visibility as
			// it was before this call.
			SetBackground(state);
			SetIcon(state);
			timeSpan = petSNG.timeSpan;
			uiLabelRemain.gameObject.SetActive(true);
			uiLabelRemain.text = string.Format("{0:00}:{1:00}", timeSpan.Hours, timeSpan.Minutes);
		}
		else if(ePetState.Eat == state)
		{
			// Eat and Hungry share one layout: only the eat button is shown.
			gameObject.SetActive(true);
			uiButtonEat.gameObject.SetActive(true);
			objButton.SetActive(false);
			objIcon.SetActive(false);
		}
		else if(ePetState.Hungry == state)
		{
			gameObject.SetActive(true);
			uiButtonEat.gameObject.SetActive(true);
			objButton.SetActive(false);
			objIcon.SetActive(false);
		}
		else if(ePetState.Complete == state)
		{
			gameObject.SetActive(true);
			objIcon.SetActive(true);
			uiButtonEat.gameObject.SetActive(false);
			objButton.SetActive(false);
			SetBackground(state);
			SetIcon(state); 
		}
		else if(ePetState.FriendHelp == state)
		{
			gameObject.SetActive(true);
			objIcon.SetActive(true);
			uiButtonEat.gameObject.SetActive(false);
			objButton.SetActive(false);
			SetBackground(state);
			SetIcon(state);
			
			// Copies the friend picture, gender sprite and best-friend marker from the NGPetSNG's
			// own widgets.
			SetFriendTexture();
		}
	}
	
	
	public void SetFriendTexture()
	{
		if(null == petCurSNG)
			return;
			
		uiTextureFriend.gameObject.SetActive(true);
		uiTextureFriend.mainTexture = petCurSNG.uiTextureFriend.mainTexture;
		uiSpriteFriendGender.spriteName = petCurSNG.uiSpriteFriendGender.spriteName;	
		uiSpriteBestFriend.gameObject.SetActive(petCurSNG.uiSpriteBestFriend.gameObject.activeSelf);
		uiSpriteBestFriend.spriteName = petCurSNG.uiSpriteBestFriend.spriteName;	
	}
		
	public void OnClickEat()
	{
		// With no pet selected, a message box is shown instead of the menu.
		if(null == petCurSelect)
		{
    		NGMessageBox.Inst.Open
			(
				StringDefine.Get(3500), 
				StringDefine.Get(1239), 
					NGMessageBox.eMessageBoxType.okey
			);
			return;		   
		}
		
		// Only the Eat and Hungry states open the food menu; in other states the button does
		// nothing.
		if(ePetState.Eat == eatState || ePetState.Hungry == eatState)
		{
			SetMenuState(1);
			return;
		}
	}
	
	private void onClickIcon(GameObject obj)
	{
		// An icon click depends on the state. Ing opens menu layout 0. Complete requests the
		// finished food for the pet's slot at zero cost. FriendHelp sends a help check.
		if(ePetState.Ing == eatState)
		{
			// close
			SetMenuState(0);
		}
		else if(ePetState.Complete == eatState)
		{	
			// get
			if(null != petCurSNG)
			{
				Managers.Packet.SendPetFoodGet((byte)petCurSNG.sPetSlot, 0);
			}
		}
		else if(ePetState.FriendHelp == eatState)
		{
			// A click while the slider effect is still playing sends nothing.
			if(bFriendCheckEffect)
				return;
				
			if(null != petCurSNG)
			{
				petCurSNG.SendPetHelpCheck();
			}
		}
	}
	
	// friend check effect
	public void FriendCheckEffect()
	{
		// Starts the slider fill: hides the friend picture, shows the slider and restarts the
		// timer that Update reads.
		if(uiTextureFriend)
			uiTextureFriend.gameObject.SetActive(false);
		
		if(uiSliderExp)
			uiSliderExp.gameObject.SetActive(true);
			
		bFriendCheckEffect = true;
		fDeltaEffect = 0;
	}
	
	private void FriendCheckEffectEnd()
	{
		if(uiSliderExp)
			uiSliderExp.gameObject.SetActive(false);
	}
	
	private void SliderEffect(float value, float max)
	{
		if(uiSliderExp)
		{
			// Uses the fraction of elapsed time, e.g. 0.25 s of 1.0 gives 0.25. Clamping keeps an
			// overshoot in the last frame at a full bar.
			uiSliderExp.value = Mathf.Clamp(value/max, 0, 1) ;
		}
	}
	
	
	public void SetMenuState(int sel)
	{
		// Both layouts hide the icon and eat button and show the three-button row.
		objIcon.SetActive(false);
		uiButtonEat.gameObject.SetActive(false);
		objButton.SetActive(true);
		
		// Layout 0, opened from the Ing icon: slot 0 is hidden, slot 1 opens the ruby payment and
		// slot 2 goes back.
		if(sel == 0 )
		{
			if(null != listLabelText[0])
				listLabelText[0].text = StringDefine.Get(1414);
			if(null != listLabelText[1])
				listLabelText[1].text = StringDefine.Get(1415);
			if(null != listLabelText[2])
				listLabelText[2].text = StringDefine.Get(72);
			
			UIEventListener.Get(listButtons[0].gameObject).onClick	= funcMenu_1;
			UIEventListener.Get(listButtons[1].gameObject).onClick	= funcMenu_2;
			UIEventListener.Get(listButtons[2].gameObject).onClick	= funcMenu_3;
			
			if(null != listButtons[0])
			{
				listButtons[0].isEnabled = true;
				listButtons[0].gameObject.SetActive(false);
			}
			if(null != listButtons[1])
			{
				listButtons[1].isEnabled = true;
			}
			if(null != listButtons[2])
			{
				listButtons[2].isEnabled = true;
			}
		}
		else if(sel == 1)
		{
			// Layout 1, opened from the eat button: slots 0 and 1 feed one of two food items and
			// show the owned count; slot 2 goes back.
			int pet_food_1 = EntityMgr.Instance.playerInventory.GetItemCount_AtAllInven(PET_FOOD_INDEX_1);
			if(null != listLabelText[0])
				listLabelText[0].text = string.Format( StringDefine.Get(1418), pet_food_1 );
			
			int pet_food_2 = EntityMgr.Instance.playerInventory.GetItemCount_AtAllInven(PET_FOOD_INDEX_2);
			if(null != listLabelText[1])
				listLabelText[1].text = string.Format( StringDefine.Get(1419), pet_food_2 );
			
			if(null != listLabelText[2])
				listLabelText[2].text = StringDefine.Get(72);
			
				
			if(null != listButtons[0])
			{
				// A food button is usable only when at least one of that item is owned and the pet
				// is below MAX_PET_LEVEL. For example, 3 items at level 20 leaves it disabled.
				listButtons[0].isEnabled = 0 < pet_food_1 && petCurSelect.byLevel < MAX_PET_LEVEL;
				listButtons[0].gameObject.SetActive(true);
			}			
			if(null != listButtons[1])
			{
				listButtons[1].isEnabled = 0 < pet_food_2 && petCurSelect.byLevel < MAX_PET_LEVEL;
			}
			if(null != listButtons[2])
			{
				listButtons[2].isEnabled = true;
			}
			
			UIEventListener.Get(listButtons[0].gameObject).onClick	= funcFood_1;
			UIEventListener.Get(listButtons[1].gameObject).onClick	= funcFood_2;
			UIEventListener.Get(listButtons[2].gameObject).onClick	= funcMenu_3;			
		}
	}
	
	private void funcMenu_1(GameObject go)
	{
		// Opens the shared help list if the UI manager has one.
		if(null != UIManager.Inst.ngPetHelpList)
		{
			UIManager.Inst.ngPetHelpList.ActiveHelpList();
		}
			
	}
	
	
	private void funcMenu_2(GameObject go)
	{
		
		// Fallback price, used when the pet container or this pet's NGPetSNG cannot be found.
		int nRuby = 5;
	
		if(null != EntityMgr.Instance.petContainer)
		{
			NGPetSNG temp = EntityMgr.Instance.petContainer.GetPetSNG(petCurSelect.wSlot);
			if(null != temp)
			{
				System.TimeSpan useTime = temp.timeSpan;
				int oneRubyPerMin = TableHelper.GetUseRuby(16);
				// The cast applies to TotalSeconds, so this is integer division: one block per
				// started 40 minutes. For example, 5000 s gives 5000/2400 = 2, plus 1 = 3 blocks,
				// then times the table price.
				nRuby = (int)useTime.TotalSeconds/(60 * 40) + 1;
				nRuby = oneRubyPerMin * nRuby;
			}
		}
		
		
		// With too few rubies, the player is offered the ruby shop tab. Otherwise a confirmation
		// shows the price and, on OK, requests the food for the pet's slot, paying nRuby.
		if(Managers.FamilyData.ruby < nRuby)
    	{
			NGMessageBox.Inst.Open
			(
				StringDefine.Get(3500), 
				StringDefine.Get(1082), 
					NGMessageBox.eMessageBoxType.okeycancel,
					(type)=>
					{
						if(NGMessageBox.eMessageBoxType.okey == type)
						{
							UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
						}
					}
			);
		}		
		else
		{
		
			NGMessageBox.Inst.Open
			(
				StringDefine.Get(1415), 
				string.Format(StringDefine.Get(1423),nRuby), 
					NGMessageBox.eMessageBoxType.okeycancel,
					(type)=>
					{
						if(NGMessageBox.eMessageBoxType.okey == type)
						{
							if(null != petCurSelect)
							{
								Managers.Packet.SendPetFoodGet((byte)petCurSelect.wSlot, nRuby);	
							}
						}
					}
			);
		}
	}
	
	private void funcMenu_3(GameObject go)
	{
		// 돌아가기
		SetState(eatState, petCurSelect, petCurSNG);
	}
	
	private void funcFood_1(GameObject go)
	{
		// Finds where the food item is stored; nothing is sent if the item is missing or has no
		// slot type.
		eSlotType type = eSlotType.noneType;
		EquipItem item = EntityMgr.Instance.playerInventory.FindItem_AtAllInven(PET_FOOD_INDEX_1, out type);
	
		if(null == item) return;
		if(eSlotType.noneType == type) return;
		
		if(0 < item.sItemCount)
		{
			if(null != Managers.Packet)
			{
				// The last byte is 0 when the item is in the inventory and 1 for any other slot
				// type.
				Managers.Packet.SendAddPetFood((byte)item.sSlot, PET_FOOD_INDEX_1,
						  						(byte)petCurSelect.wSlot, (byte)(eSlotType.inventoryType == type ? 0 : 1) );	
			}
			
			// The pet's NGPetSNG is switched to Eat locally right after sending, without waiting
			// for a reply.
			funcFood();
		}
		
		
	}
	
	private void funcFood_2(GameObject go)
	{
		eSlotType type = eSlotType.noneType;
		EquipItem item = EntityMgr.Instance.playerInventory.FindItem_AtAllInven(PET_FOOD_INDEX_2, out type);
	
		if(null == item) return;
		if(eSlotType.noneType == type) return;
		
		if(0 < item.sItemCount)
		{
			if(null != Managers.Packet)
			{
				Managers.Packet.SendAddPetFood((byte)item.sSlot, PET_FOOD_INDEX_2,
						  						(byte)petCurSelect.wSlot, (byte)(eSlotType.inventoryType == type ? 0 : 1) );	
			}
			
			funcFood();
		}
	}
	
	
	private void funcFood()
	{
		// Looks up this pet's container entry by slot and sets its NGPetSNG to Eat; a missing
		// container, entry or component is skipped.
		if(EntityMgr.Instance.petContainer != null)
		{
			PetContainerInfo cachePetInfo = EntityMgr.Instance.petContainer.GetPetInfo(petCurSelect.wSlot);
			if( cachePetInfo != null)
			{
				if(cachePetInfo.ngPetSNG)
				{
					cachePetInfo.ngPetSNG.SetState(ePetState.Eat);
				}	
			}
		}
	}
	
	
	void SetIcon(ePetState state)
	{
		// Picks the icon sprite per state; for Ing it depends on whether a friend's room is being
		// viewed.
		string iconName = string.Empty;
		switch(state)
		{
		case ePetState.Hungry:
			iconName = "MUI_helpicon12";
			break;
		case ePetState.Ing:		
			iconName = Managers.FriendRoomData.bIsFrienRoom ? "MUI_helpicon15" : "MUI_helpicon13";
			break;
		case ePetState.Eat:		
			iconName = "MUI_helpicon13";
			break;
		case ePetState.Complete:		
			iconName = "MUI_helpicon14";
			break;
		}
		
		if(null != uiSpriteIcon)
		{
			// The Eat state hides the icon. Every other state shows it, and every state except
			// Menu takes the sprite chosen above.
			if(ePetState.Eat == state)
				uiSpriteIcon.gameObject.SetActive(false);
			else
				uiSpriteIcon.gameObject.SetActive(true);
			
			if(ePetState.Menu == state)
				uiSpriteIcon.gameObject.SetActive(true);
			else
				uiSpriteIcon.spriteName = iconName;
		}
	}
	
	
	void SetBackground(ePetState state)
	{
		if(null != uiSpriteBg)
		{
			// The background is shown exactly when the icon is active and is tinted by state. Menu
			// keeps the current tint, and Ing and Eat share a colour.
			uiSpriteBg.gameObject.SetActive(uiSpriteIcon.gameObject.activeSelf);
			if(uiSpriteBg.gameObject.activeSelf)
			{
				Color color;
				switch(state)
				{
				default:				color = DEFAULT_COLOR;		break;
				case ePetState.FriendHelp:	color = FRIENDHELP_COLOR;	break;
				case ePetState.Ing: case ePetState.Eat:				color = ING_COLOR;			break;
				case ePetState.Complete:	color = COMPLETE_COLOR;		break;
				case ePetState.Menu:		color = uiSpriteBg.color;	break;
				}
				uiSpriteBg.color = color;
			}
		}
	}
}
