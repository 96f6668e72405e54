/*
 * Builds one shop tab's scrollable grid of ShopItem entries. Start picks store-table rows by
 * panelType. Most tabs pass a number to GetStoreTabType, LimitedEvent uses the event list, and
 * Custom loads nothing, so its content comes from SetTapList. UpdateItem then makes one item per
 * row. On activation prices are refreshed, except in LimitedEvent, which sends a store-open
 * request instead. SetTapList and ReloadTabel destroy the active grid children and rebuild.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelShopItem : MonoBehaviour
{
	/// <summary>
	/// Group type that PanelShop.SetTab reads to decide which toggle group goes with this panel.
	/// </summary>
	public NGShop.eGroupType gropType;
	public NGShop.eShopTab panelType;

	public UIGrid grid;// 그리드
	public GameObject gridItemObj;//그리드 내용물(상점 내용물)

	private UIPanel _panel; //현재 패널
	private UIScrollView _dragPanel;
	private float _gridLen; //그리드 길이

	private int _gridItemsLen; //정직한 그리드 넓이베이스
	private int _gridItemsCount; //내용물 개수

	public float itemSize;
	public float firstPos;
	public float secondPos;

	/// <summary>
	/// Rows this panel shows; items holds the matching ShopItem components in the same order.
	/// </summary>
	private List<GameTableStruct.STORE_TABLE> tapList = new List<GameTableStruct.STORE_TABLE>();
	private List<ShopItem> items = new List<ShopItem>();

	bool Horisontal = true; //수평으로

	void Awake()
	{
		_panel = gameObject.GetComponent<UIPanel>();
		_dragPanel = gameObject.GetComponent<UIScrollView>();
	}

	void Start()
	{
		switch (panelType)
		{
		case NGShop.eShopTab.Dress:
			{
				tapList.AddRange(TableHelper.GetStoreTabType(2));
			}
			break;
		case NGShop.eShopTab.Furniture:
			{
				tapList.AddRange(TableHelper.GetStoreTabType(5));
			}
			break;
		case NGShop.eShopTab.Consumption:
			{
				tapList.AddRange(TableHelper.GetStoreTabType(4));
			}
			break;
		case NGShop.eShopTab.Gold:
			{
				tapList.AddRange(TableHelper.GetStoreTabType(8));
			}
			break;
		case NGShop.eShopTab.Tiara:
			{
				tapList.AddRange(TableHelper.GetStoreTabType(7));
			}
			break;
		case NGShop.eShopTab.Ruby:
			{
				tapList.AddRange(TableHelper.GetStoreTabType(9));
			}
			break;
		case NGShop.eShopTab.Cook:
			{
				tapList.AddRange(TableHelper.GetStoreTabType(11));
			}
			break;
		case NGShop.eShopTab.NormalQuest:
			{
				tapList.AddRange(TableHelper.GetStoreTabType(12));
			}
			break;
		case NGShop.eShopTab.Event:
			{
				tapList.AddRange(TableHelper.GetStoreTabType(13));
			}
			break;
		
		//기프티콘 리스트
		case NGShop.eShopTab.Gift:
			{
				tapList.AddRange(TableHelper.GetStoreTabType(16));
			}
			break;

		case NGShop.eShopTab.LimitedEvent:
			{
				tapList.AddRange(TableHelper.GetStoreEvent());
			}
			break;
		case NGShop.eShopTab.Custom:
			// Returns before UpdateItem, so a Custom panel stays empty until SetTapList supplies
			// rows.
			return;
		}

		UpdateItem();
	}
	
	void UpdateItem()
	{
		for (int i = 0; i < tapList.Count; ++i)
		{
			// #2631 : MainScene Scroll Dispear

			GameObject obj = Instantiate(gridItemObj) as GameObject;

			// Name is the two-digit index and six-digit item index, e.g. i = 3 and item 1501 give
			// "03 001501".
			obj.name = string.Format("{0:D2}", i) + string.Format(" {0:D6}", tapList[i].dwItemIndex);
			obj.transform.parent = grid.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.SetActive(true);

			int _maxPerLine = 0;
			int _index = 0;

			Transform _trObj = obj.transform;

			if (grid.maxPerLine > 0)
			{
				_index = i / grid.maxPerLine;
				_maxPerLine = i % grid.maxPerLine;
			}
			else
			{
				_index = i;
				_maxPerLine = 0;
			}

			// Horizonal mode
			float trZ = _trObj.localPosition.z;
			if (grid.arrangement == UIGrid.Arrangement.Horizontal)
				_trObj.localPosition = new Vector3(grid.cellWidth * _index, -grid.cellHeight * _maxPerLine, trZ);
			else
				_trObj.localPosition = new Vector3(grid.cellWidth * _maxPerLine, -grid.cellHeight * _index, trZ);

			ShopItem shopItem = obj.GetComponent<ShopItem>();
			shopItem.SetItem(tapList[i]);

			items.Add(shopItem);
		}

		// Reposition lays the grid out again after all items are added.
		grid.Reposition();
	}
	
	void OnEnable()
	{
		// The LimitedEvent panel only sends the store-open request; price refresh and reposition
		// are skipped for it.
		if ( panelType == NGShop.eShopTab.LimitedEvent)
		{
			if ( gameObject.activeSelf )
			{
				Managers.Packet.sendStoreTranOpen();
				return;
			}
		}

		for(int i=0; i < this.items.Count; i++)
		{
			this.items[i].UpdateGoldPrice();
		}
		
		grid.Reposition();
	}

	public void SetTapList (List<GameTableStruct.STORE_TABLE> tapList, UIEventListener.VoidDelegate onClick)
	{
		// Walks backward because DestroyImmediate removes the child at once and shifts later
		// indices; inactive children are kept.
		for(int i = grid.transform.childCount - 1; i >= 0; i--)
		{
			if (grid.transform.GetChild(i).gameObject.activeSelf)
				DestroyImmediate(grid.transform.GetChild(i).gameObject);
		}

		this.tapList.Clear();
		this.items.Clear();
		this.tapList.AddRange(tapList);

		UpdateItem();

		UIScrollView scr = gameObject.GetComponent<UIScrollView>();
		if (scr != null)
		{
			// A single item sets the horizontal drag amount to 0.5; more items start at 0.
			scr.SetDragAmount(tapList.Count == 1 ? 0.5f : 0.0f, 0.0f, false);
		}

		// Assigns, not adds, the handler, so each active item has only this onClick.
		for(int i=0; i < grid.transform.childCount; ++i)
		{
			Transform tr = grid.transform.GetChild(i);
			
			if (tr.gameObject.activeSelf)
				UIEventListener.Get(tr.gameObject).onClick = onClick;
		}
	}

	public void SetTapListRandom (List<GameTableStruct.STORE_TABLE> tapList, UIEventListener.VoidDelegate onClick, GameObject obj)
	{
		SetTapList(tapList, onClick);
		// Adds with +=, so each call puts one more copy of the handler on obj.
		UIEventListener.Get(obj).onClick += onClick;
	}

	public void ReloadTabel()
	{
		for(int i = grid.transform.childCount-1; i >= 0 ; i--)
		{
			if (grid.transform.GetChild(i).gameObject.activeSelf)
				DestroyImmediate(grid.transform.GetChild(i).gameObject);
		}

		tapList.Clear();
		items.Clear();

		// Rebuilds from the table for panelType by running Start again; a Custom panel is left
		// empty.
		Start();
	}

	public void OnWaitingForReady()
	{
		NGMessageBox.Inst.Open(StringDefine.Get(3500), StringDefine.Get(187), NGMessageBox.eMessageBoxType.okey);
	}
}
