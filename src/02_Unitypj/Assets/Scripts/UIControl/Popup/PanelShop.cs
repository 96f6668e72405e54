/*
 * Runs the shop popup header and tab switching. Awake wires the buttons. Each activation shows
 * gold and ruby and starts one-second timers for the tiara and bag labels. In a friend room it
 * also turns off the purchase buttons and hides storage. ShopToggleInfo objects register through
 * AddToggleInfo, building toggle groups and a tab-to-panel map. SetTab then shows only the chosen
 * tab's panel and the toggles of that tab's group. Closing returns to the event tab when the shop
 * was used from there.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelShop : MonoBehaviour
{
	public UILabel labelGold;
	public UILabel labelRuby;

	public UILabel labelTiarraCount;
	public UILabel labelTiarra;

	public UILabel labelBag;

	public UIEventListener listenerClose;

	public UIEventListener listenerGold;
	public UIEventListener listenerRuby;

	public UIEventListener listenerTiarra;

	public UIEventListener listenerBag;

	public UIEventListener listenerStorage;

	private NGShop.eShopTab curOpenTab;

	/// <summary>
	/// Set by SetTab(Event) and cleared when the shop finally closes; it makes close go back to the
	/// event tab.
	/// </summary>
	private bool isOpenEventTab = false;
	public bool IsOpenEventTab
	{
		get { return isOpenEventTab; }
		set { isOpenEventTab = value; } 
	}

	public NGShop.eShopTab GetCurOpenTab()
	{
		return curOpenTab;
	}

	public void SetCurOpenTab(NGShop.eShopTab tab)
	{
		curOpenTab = tab;
	}

	/// <summary>
	/// Toggles grouped by group type; SetTab shows one group and hides the rest.
	/// </summary>
	private Dictionary<NGShop.eGroupType, List<ShopToggleInfo>>  groupDic = new Dictionary<NGShop.eGroupType, List<ShopToggleInfo>>();
	/// <summary>
	/// First panel registered for each tab; SetTab uses it to pick the active panel and its group
	/// type.
	/// </summary>
	private Dictionary<NGShop.eShopTab, PanelShopItem> shopItemList = new Dictionary<NGShop.eShopTab, PanelShopItem> ();

	void Awake ()
	{
		InitPanelShop ();
	}

	void InitPanelShop ()
	{	
		listenerClose.onClick = OnClickClose;
		listenerGold.onClick = OnClickGold;
		listenerRuby.onClick = OnClickRuby;
		listenerTiarra.onClick = OnClickTiarra;
		listenerBag.onClick = OnClickBag;
		listenerStorage.onClick = OnClickStorage;
	}

	void OnEnable()
	{
		UpdateInfo();
	}

	private void OnClickClose(GameObject o)
	{
		Managers.Audio.PushButtonSnd();

		//< #4555: 이벤트 탭에서 상점 팝업을 닫을 경우 이벤트 탭으로 돌아가게
		if ( IsOpenEventTab )
		{
			// For example, opening Event, switching to Gold, then closing shows Event again;
			// closing from Event clears the flag and hides the shop.
			if ( curOpenTab != NGShop.eShopTab.Event )
			{
				UIManager.Inst.ngShop.Show(NGShop.eShopTab.Event);
				return;
			}
		}

		if ( IsOpenEventTab )
		{
			IsOpenEventTab = false;
		}
		UIManager.Inst.ngShop.Show(false);
	}

	private void OnClickGold(GameObject go)
	{
		Managers.Audio.PushButtonSnd();

		// Currency tabs switch only while the procedure state is named "GameRoom"; elsewhere the
		// click only plays the sound.
		if (Managers.Procedure.CurrentState.name != "GameRoom")
		{
			return;
		}
		SetTab(NGShop.eShopTab.Gold);
	}

	private void OnClickRuby(GameObject go)
	{
		Managers.Audio.PushButtonSnd();

		if (Managers.Procedure.CurrentState.name != "GameRoom")
		{
			return;
		}
		SetTab(NGShop.eShopTab.Ruby);
	}

	private void OnClickTiarra(GameObject go)
	{
		Managers.Audio.PushButtonSnd();

		if (Managers.Procedure.CurrentState.name != "GameRoom")
		{
			return;
		}
		SetTab(NGShop.eShopTab.Tiara);
	}

	void OnClickBag(GameObject go)
	{
		// While a purchase is in progress the click is ignored, before the sound plays.
		if (UIManager.Inst.ngShop.CheckShopBuying())
		{
			return;
		}
		Managers.Audio.PushButtonSnd();

		UIManager.Inst.LoadShopPopup(true);
	}

	void OnClickStorage(GameObject go)
	{
		// The shop is hidden only when no close callback is registered; storage opens in either
		// case.
		if (UIManager.Inst.ngShop.callbackShopClose == null)
			UIManager.Inst.ngShop.Show(false);

		UIManager.Inst.ngStorage.Show(true);
	}

	public void AddToggleInfo(ShopToggleInfo info)
	{
		if(groupDic.ContainsKey(info.groupType) == true){
			
			// The same info is never added twice to a group; with no braces, this if guards only
			// the Add below.
			if(groupDic[info.groupType].Contains(info) == false)
				
			groupDic[info.groupType].Add(info);
		}else{
			
			groupDic.Add(info.groupType, new List<ShopToggleInfo>(){info});
		}
		
		// A later info for an already registered tab does not replace its panel.
		if(shopItemList.ContainsKey(info.tabType) == false){
			
			shopItemList.Add(info.tabType, info.shopItem);
		}
	}
	
	public void UpdateInfo()
	{
		// N0 adds group separators with no decimals, e.g. 1234567 becomes "1,234,567" under an
		// English culture.
		labelGold.text = string.Format("{0:N0}", Managers.FamilyData.gold);
		labelRuby.text = string.Format("{0:N0}", Managers.FamilyData.ruby);

		// Cancelling first keeps repeated activations from stacking timers; each timer runs at
		// once and then every second.
		CancelInvoke("UpdateTiarra");
		InvokeRepeating("UpdateTiarra", 0.0f, 1.0f);

		CancelInvoke("UpdateBag");
		InvokeRepeating("UpdateBag", 0.0f, 1.0f);
		
		// #2318 : Friend Room -> Market -> Shop Exit 시 Delegate Error 발생
		// : 조건문으로 랑데뷰 룸에 들어가 있을 때는 상점 관련된 버튼 제거
		if (Managers.FriendRoomData.bIsFrienRoom == true)
		{
			listenerGold.gameObject.GetComponent<BoxCollider>().enabled = false;
			listenerRuby.gameObject.GetComponent<BoxCollider>().enabled = false;
			
			listenerTiarra.gameObject.GetComponent<BoxCollider>().enabled = false;
			
			listenerBag.gameObject.GetComponent<BoxCollider>().enabled = false;
			listenerStorage.gameObject.SetActive(false);
		}
		else
		{
			listenerGold.gameObject.GetComponent<BoxCollider>().enabled = true;
			listenerRuby.gameObject.GetComponent<BoxCollider>().enabled = true;
			
			listenerTiarra.gameObject.GetComponent<BoxCollider>().enabled = true;
			
			listenerBag.gameObject.GetComponent<BoxCollider>().enabled = true;
			listenerStorage.gameObject.SetActive(true);
		}
	}

	private void UpdateTiarra()
	{
		NGStatus.UpdateActingPower(labelTiarraCount, labelTiarra);
	}

	private void UpdateBag()
	{
		// Shows the item count over maxInvenSlot + 1, e.g. 12 items with maxInvenSlot 29 gives
		// "12/30".
		labelBag.text = string.Format("{0}/{1}", EntityMgr.Instance.playerInventory.InvenList.Count , (Managers.FamilyData.maxInvenSlot + 1));
	}

	public void curSetTab()
	{
		// Only records Dress as the current tab; no panel or toggle changes.
		this.curOpenTab = NGShop.eShopTab.Dress;	
	}

	public void SetTab(NGShop.eShopTab tab)
	{
		
		this.curOpenTab = tab;
		if(tab == NGShop.eShopTab.Event)
		{
			isOpenEventTab = true;
		}
		// The group comes from the tab's registered panel and defaults to Normal; GiftRuby and
		// GiftTiara always use the Gift group.
		NGShop.eGroupType type = NGShop.eGroupType.Normal;

		if(shopItemList.ContainsKey(tab))
			type = shopItemList[tab].gropType;
		
		if(tab == NGShop.eShopTab.GiftRuby || tab == NGShop.eShopTab.GiftTiara)
			type = NGShop.eGroupType.Gift;
		
		// Only the tab's panel is active; if no panel is registered for the tab, all panels are
		// hidden.
		foreach(var kv in shopItemList){
			
			if(kv.Key == tab)
				kv.Value.gameObject.SetActive(true);
			else
				kv.Value.gameObject.SetActive(false);
		}

		// Toggles in the chosen group are shown with only this tab's toggle on; toggles of every
		// other group are turned off and hidden.
		foreach(var key in groupDic.Keys)
		{
			if(key == type)
			{
				List<ShopToggleInfo> report = groupDic[key];
				
				foreach(ShopToggleInfo r in report){
					
					if(r.tabType == tab){
						
						r.toggle.value = true;
					}else{
						
						r.toggle.value = false;
					}
					
					r.gameObject.SetActive(true);
				}
			}
			else
			{
				List<ShopToggleInfo> report = groupDic[key];
				
				foreach(ShopToggleInfo r in report){
					
					r.toggle.value = false;
					r.gameObject.SetActive(false);
				}
			}
		}
	}
}
