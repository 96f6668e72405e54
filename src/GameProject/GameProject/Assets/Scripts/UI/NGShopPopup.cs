/*
 * Runs a confirm popup for buying more inventory slots with ruby or gold. It also has a separate
 * notice panel that offers a stress change for ruby. Show stores the notice flag before activating
 * the object, and OnEnable reads that flag to pick the first mode. SetPopupMode is the one place
 * that swaps button visibility and label text. The click handlers move between modes, and
 * AddMaxInvenSlot either sends the purchase packet and closes, or switches to a refill prompt that
 * opens the shop. The gold price is cached on enable and shared by the gold labels and CheckGold.
 */
using UnityEngine;

public class NGShopPopup : MonoBehaviour 
{
	public static bool isLoading = false;

	private const byte CHANGE_STRESS_RUBY = 5;

	/// <summary>
	/// Each mode picks the buttons and texts SetPopupMode shows and what OnClickOK does; None has
	/// no OK case, so OK only plays the sound.
	/// </summary>
	public enum ePopupMode
	{
		Question = 0,
		Select,
		SelectRuby,
		SelectRubyRefill,
		SelectGold,
		SelectGoldRefill,
		MaxInven,
		FatNotice,

		None,
	}

	public UILabel labelTitle;
	public UILabel labelMessage;
	public UILabel labelRuby;
	public UIButton btnOK;
	public UIButton btnCancle;
	public UIButton btnUseRuby;
	public UIButton btnUseGold;
	public UIButton btnBack;
	public UIEventListener listenerOK;
	public UIEventListener listenerCancle;
	public UIEventListener listenerUseRuby;
	public UIEventListener listenerUseGold;
	public UIEventListener listenerBack;
	public UILabel labelBtnOK;
	public UILabel labelBtnCancle;
	public UILabel labelBtnUseRuby;
	public UILabel labelBtnUseGold;
	public UILabel labelBtnBack;

	public GameObject goMaxInven;

	public GameObject	goFatNotice;
	public UIEventListener	listenerFatOK;
	public UIEventListener	listenerFatRuby;

	/// <summary>
	/// Set to None after a purchase packet is sent, so the next OK click triggers nothing until a
	/// mode is set again.
	/// </summary>
	private ePopupMode popupMode = ePopupMode.None;

	/// <summary>
	/// Written by Show before activation and read in OnEnable, so it must be set before the object
	/// turns active.
	/// </summary>
	private bool	bFatNoticeMode = false;
	/// <summary>
	/// Price cached when the popup opens in slot mode; later slot changes are not reflected until
	/// the next enable.
	/// </summary>
	private int		nAddSlotGold	= 0;

	/// <summary>
	/// Runs on every activation, so reopening always restarts at Question (or FatNotice) and
	/// discards any earlier Select state.
	/// </summary>
	private void OnEnable()
	{
		if (bFatNoticeMode)
		{
			SetPopupMode(ePopupMode.FatNotice);
		}
		else
		{
			SetPopupMode(ePopupMode.Question);
			nAddSlotGold = GetAddSlotGold();
		}
	}

	/// <summary>
	/// Start runs once, after the first OnEnable, so handlers are wired only once; each null check
	/// lets a prefab leave out that button.
	/// </summary>
	private void Start()
	{
		if (listenerOK)
		{
			listenerOK.onClick = OnClickOK;
		}
		if (listenerCancle)
		{
			listenerCancle.onClick = OnClickCancle;
		}
		if (listenerUseRuby)
		{
			listenerUseRuby.onClick = OnClickUseRuby;
		}
		if (listenerUseGold)
		{
			listenerUseGold.onClick = OnClickUseGold;
		}
		if (listenerBack)
		{
			listenerBack.onClick = OnClickBack;
		}

		if (listenerFatOK)
		{
			listenerFatOK.onClick			= OnClickFatOK;
		}
		if (listenerFatRuby)
		{
			listenerFatRuby.onClick			= OnClickFatRuby;
		}

		if (labelBtnOK)
		{
			labelBtnOK.text = StringDefine.Get(14);
		}
		if (labelBtnCancle)
		{
			labelBtnCancle.text = StringDefine.Get(72);
		}
		if (labelBtnBack)
		{
			labelBtnBack.text = StringDefine.Get(155);
		}
	}

	/// <summary>
	/// The flag is assigned before SetActive because activating the object runs OnEnable at once,
	/// and OnEnable reads the flag; the slot panel and notice panel are then shown as opposites.
	/// </summary>
	public void Show(bool bActive, bool bFatNotice = false)
	{
		bFatNoticeMode = bFatNotice;

		gameObject.SetActive(bActive);

		if (goMaxInven)
		{
			goMaxInven.SetActive(!bFatNotice);
		}
		if (goFatNotice)
		{
			goFatNotice.SetActive(bFatNotice);
		}
	}
		
	private void OnClickOK(GameObject go)
	{
		Managers.Audio.PushButtonSnd();

		switch (popupMode)
		{
			case ePopupMode.Question :
				// At the slot cap the popup shows the MaxInven notice instead of buying; otherwise
				// OK from Question buys with ruby directly.
				if (IsMaxInven())
				{
					SetPopupMode(ePopupMode.MaxInven);
				}
				else
				{
					AddMaxInvenSlot(eAddInvenSlotType.Ruby);
				}
				break;

			case ePopupMode.SelectRuby :
				AddMaxInvenSlot(eAddInvenSlotType.Ruby);
				break;

			case ePopupMode.SelectGold :
				AddMaxInvenSlot(eAddInvenSlotType.Gold);
				break;

			case ePopupMode.MaxInven :
				gameObject.SetActive(false);
				break;

			// Closes the storage view if it is open, then opens the shop on the Ruby tab and hides
			// this popup.
			case ePopupMode.SelectRubyRefill :
			{
				if (UIManager.Inst.ngStorage.gameObject.activeSelf)
					UIManager.Inst.ngStorage.Show(false);
				UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
				gameObject.SetActive(false);
			}
			break;
			case ePopupMode.SelectGoldRefill :
			{
				if (UIManager.Inst.ngStorage.gameObject.activeSelf)
					UIManager.Inst.ngStorage.Show(false);
				UIManager.Inst.ngShop.Show(NGShop.eShopTab.Gold);
				gameObject.SetActive(false);
			}
			break;
		}
	}

	private void OnClickCancle(GameObject go)
	{
		Managers.Audio.PushButtonSnd();

		gameObject.SetActive(false);
	}

	private void OnClickUseRuby(GameObject go)
	{
		Managers.Audio.PushButtonSnd();

		SetPopupMode(ePopupMode.SelectRuby);
	}

	private void OnClickUseGold(GameObject go)
	{
		Managers.Audio.PushButtonSnd();

		SetPopupMode(ePopupMode.SelectGold);
	}

	private void OnClickBack(GameObject go)
	{
		Managers.Audio.PushButtonSnd();

		SetPopupMode(ePopupMode.Question);
	}

	/// <summary>
	/// Each case sets all five slot buttons and both labels itself, so the result does not depend
	/// on the previous mode; FatNotice leaves the buttons as they are.
	/// </summary>
	private void SetPopupMode(ePopupMode mode)
	{
		popupMode = mode;

		switch (popupMode)
		{
			case ePopupMode.Question :
				btnOK.gameObject.SetActive(true);
				btnCancle.gameObject.SetActive(true);
				btnUseRuby.gameObject.SetActive(false);
				btnUseGold.gameObject.SetActive(false);
				btnBack.gameObject.SetActive(false);
				labelTitle.text = StringDefine.Get(1097);
				labelMessage.text = StringDefine.Get(1091);
				// The ruby count shown here comes from a table lookup, not from the constant that
				// CheckRuby compares against.
				int nNeedRuby = TableHelper.GetUseRuby(6);
				labelRuby.text = string.Format("x{0}", nNeedRuby);
				break;

			case ePopupMode.Select :
				btnOK.gameObject.SetActive(false);
				btnCancle.gameObject.SetActive(false);
				btnUseRuby.gameObject.SetActive(true);
				btnUseGold.gameObject.SetActive(true);
				btnBack.gameObject.SetActive(true);
				labelTitle.text = string.Empty;
				labelMessage.text = string.Empty;
				labelBtnUseRuby.text = string.Format(StringDefine.Get(1094), NGStorage.ADD_INVEN_SLOT_RUBY);
				labelBtnUseGold.text = string.Format(StringDefine.Get(1093), nAddSlotGold);
				break;

			case ePopupMode.SelectRuby :
				btnOK.gameObject.SetActive(true);
				btnCancle.gameObject.SetActive(true);
				btnUseRuby.gameObject.SetActive(false);
				btnUseGold.gameObject.SetActive(false);
				btnBack.gameObject.SetActive(false);
				labelTitle.text = StringDefine.Get(1097);
				labelMessage.text = string.Format(StringDefine.Get(1068), NGStorage.ADD_INVEN_SLOT_RUBY);
				break;

			case ePopupMode.SelectGold :
				btnOK.gameObject.SetActive(true);
				btnCancle.gameObject.SetActive(true);
				btnUseRuby.gameObject.SetActive(false);
				btnUseGold.gameObject.SetActive(false);
				btnBack.gameObject.SetActive(false);
				labelTitle.text = StringDefine.Get(1097);
				labelMessage.text = string.Format(StringDefine.Get(1092), nAddSlotGold);
				break;

			case ePopupMode.SelectRubyRefill :
				btnOK.gameObject.SetActive(true);
				btnCancle.gameObject.SetActive(true);
				btnUseRuby.gameObject.SetActive(false);
				btnUseGold.gameObject.SetActive(false);
				btnBack.gameObject.SetActive(false);
				labelTitle.text = StringDefine.Get(1097);
				labelMessage.text = StringDefine.Get(1082);
				break;
			case ePopupMode.SelectGoldRefill :
				btnOK.gameObject.SetActive(true);
				btnCancle.gameObject.SetActive(true);
				btnUseRuby.gameObject.SetActive(false);
				btnUseGold.gameObject.SetActive(false);
				btnBack.gameObject.SetActive(false);
				labelTitle.text = StringDefine.Get(1097);
				labelMessage.text = StringDefine.Get(1084);
				break;

			case ePopupMode.MaxInven :
				btnOK.gameObject.SetActive(true);
				btnCancle.gameObject.SetActive(false);
				btnUseRuby.gameObject.SetActive(false);
				btnUseGold.gameObject.SetActive(false);
				btnBack.gameObject.SetActive(false);
				labelTitle.text = StringDefine.Get(1084);
				labelMessage.text = StringDefine.Get(1116);
				// With Cancel hidden, OK is moved to x = 0 while y and z are kept; no other mode
				// in this class moves it back.
				Vector3 v3BtnOKOriginalPos = btnOK.gameObject.transform.localPosition;
				btnOK.gameObject.transform.localPosition = new Vector3(0f, v3BtnOKOriginalPos.y, v3BtnOKOriginalPos.z);
				break;

			case ePopupMode.FatNotice :
				labelTitle.text		= string.Empty;
				labelMessage.text	= StringDefine.Get(1049) + "\n" + StringDefine.Get(15055);

				int		nUseRuby	= TableHelper.GetUseRuby(12);

				// The label is found by child name; if it is missing, the cost text is simply left
				// unchanged.
				Transform	tr_Label	= listenerFatRuby.transform.FindChild("Ruby_Label");
				if (tr_Label != null)
				{
					tr_Label.GetComponent<UILabel>().text	= string.Format("x{0}", nUseRuby);
				}
				break;
		}
	}

	public enum eAddInvenSlotType : int
	{
		Ruby = 1,
		Gold,
	}

	/// <summary>
	/// When the player has enough currency, the enum value is sent as a byte (Ruby 1, Gold 2) and
	/// the popup closes without waiting for a reply; otherwise it switches to the matching refill
	/// prompt.
	/// </summary>
	private void AddMaxInvenSlot(eAddInvenSlotType addType)
	{
		switch (addType)
		{
			case eAddInvenSlotType.Ruby :
				if (CheckRuby())
				{
					Managers.Packet.sendItemAddMaxInvenSlot((byte)addType);

					popupMode = ePopupMode.None;

					gameObject.SetActive(false);
				}
				else
				{
					SetPopupMode(ePopupMode.SelectRubyRefill);
				}
				break;

			case eAddInvenSlotType.Gold :
				if (CheckGold())
				{
					Managers.Packet.sendItemAddMaxInvenSlot((byte)addType);

					popupMode = ePopupMode.None;

					gameObject.SetActive(false);
				}
				else
				{
					SetPopupMode(ePopupMode.SelectGoldRefill);
				}
				break;
		}			
	}

	/// <summary>
	/// True once the current slot count equals or exceeds the cap, so any count at or above the cap
	/// blocks buying.
	/// </summary>
	private bool IsMaxInven()
	{
		if (Managers.FamilyData.maxInvenSlot >= Managers.FamilyData.MAX_INVEN_SLOT_COUNT)
		{
			return true;
		}

		return false;
	}

	private bool CheckRuby()
	{
		if (Managers.FamilyData.ruby >= NGStorage.ADD_INVEN_SLOT_RUBY)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Compares against the cached nAddSlotGold, so the check uses the same price the labels
	/// showed.
	/// </summary>
	private bool CheckGold()
	{
		if (Managers.FamilyData.gold >= nAddSlotGold)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Sums the prices of three consecutive slots, each 200 + (slot - 30) * 100. At maxInvenSlot 30
	/// this gives 200 + 300 + 400 = 900; at 32 it gives 400 + 500 + 600 = 1500; at 27 the terms are
	/// -100 + 0 + 100 = 0.
	/// </summary>
	private	int GetAddSlotGold()
	{
		int			nGold	= 0;

		nGold	= 200 + (Managers.FamilyData.maxInvenSlot - 30) * 100;
		nGold	+= 200 + (Managers.FamilyData.maxInvenSlot + 1 - 30)* 100;
		nGold	+= 200 + (Managers.FamilyData.maxInvenSlot + 2 - 30) * 100;

		return nGold;
	}

	/// <summary>
	/// Closes the notice without the button sound that the other handlers play.
	/// </summary>
	private void OnClickFatOK(GameObject go)
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Compares ruby against the cost in table entry 12. If short, a message box opens whose
	/// callback opens the Ruby shop tab. If enough, the request is sent only when the packet
	/// manager exists. The popup closes in both cases.
	/// </summary>
	private void OnClickFatRuby(GameObject go)
	{
		int		nUseRuby	= TableHelper.GetUseRuby(12);

		if (Managers.FamilyData.ruby < nUseRuby)			// 루비 부족
		{
			NGMessageBox.Inst.Open(string.Empty, StringDefine.Get(3027), NGMessageBox.eMessageBoxType.okey, (NGMessageBox.eMessageBoxType param) => {
				UIManager.Inst.ngShop.Show(NGShop.eShopTab.Ruby);
			});
		}
		else if (Managers.Packet)
		{
			Managers.Packet.SendChangeStress(74);
		}

		gameObject.SetActive(false);
	}
}
