/*
 * During Awake, it caches its UIToggle and registers itself (group, tab and item panel) with the
 * assigned PanelShop.
 */
using UnityEngine;

public class ShopToggleInfo : MonoBehaviour
{
	public NGShop.eGroupType groupType;

	public NGShop.eShopTab tabType;

	public PanelShopItem shopItem;

	[HideInInspector]
	public UIToggle toggle;

	public PanelShop panelShop;

	private void Awake()
	{
		this.toggle = base.gameObject.GetComponent<UIToggle>();
		this.panelShop.AddToggleInfo(this);
	}
}
