/*
 * One popup serves both reading and writing mail. Read fills the sender from its arguments and the
 * recipient from the player's own account, and Write does the reverse. The mode stored in type
 * decides what Send does: in Read mode it switches the popup to Write mode, addressed to the
 * sender; in Write mode it sends the letter, which is free while dwMailCount is above zero and
 * otherwise needs a confirmed ruby cost. ShowShop reveals the shop button and moves Delete beside
 * it.
 */
using UnityEngine;

public class NGMailSend : MonoBehaviour 
{
	public UILabel			labelTitle;
	public UILabel			labelTo;
	public UILabel			labelFrom;
	public UILabel			labelSend;
	public UIEventListener	listenerClose;
	public UIEventListener	listenerSend;
	public UIEventListener	listenerShop;
	public UIEventListener	listenerDelete;
	public UIInput			inputMessage;
	
	private int mailID = -1;
	private string From_sid;
	private string To_sid;
	private string From_name;
	private string To_name;

	private eType type;
	private byte mailType;
	
	private static NGMailSend instance;
	/// <summary>
	/// Taken from UIManager.Inst.ngMailSend on first access; stays null until that field is set.
	/// </summary>
	public static NGMailSend Inst
	{
		get
		{
			if( instance == null )
			{
				if( UIManager.Inst.ngMailSend != null )
					instance = UIManager.Inst.ngMailSend;
			}
			return instance;
		}
	}
	
	NGShop.eShopTab ShopTab;

	private void Start()
	{
		InitMailSend();
	}
	
	private void InitMailSend()
	{
		listenerClose.onClick 	= OnClickClose;
		listenerSend.onClick	= OnClickSend;
		listenerShop.onClick	= OnClickShop;
		listenerDelete.onClick	= OnClickDelete;
		
		labelTitle.text			= StringDefine.Get( 38 );
	}
	
	void OnClickClose( GameObject o )
	{
		gameObject.SetActive(false);
	}
	
	void OnClickSend( GameObject o )
	{
		if( type == eType.Read )
		{
			// Substring(6) strips the six-character "From. " prefix that Read put on the label,
			// leaving the sender's name.
			Write( labelFrom.text.Substring(6), From_sid, string.Empty );
			return;
		}
		else
		{
			// Free sends use the mail counter. Otherwise a box shows the cost from GetUseRuby(15);
			// on OK the letter is sent if the ruby balance covers the cost, or else the ruby shop
			// opens. The popup is hidden before the box is answered.
			if ( Managers.FamilyData.dwMailCount > 0 )
			{
				Managers.Packet.sendSendLetter( To_sid, To_name, inputMessage.value );
				NGMessageBox.Inst.Open( "", string.Format( StringDefine.Get( 66 ), To_name ), NGMessageBox.eMessageBoxType.okey, null );

				//Achievement
				NGAchievement.EventButtonClick( AchievementUIType.Mail_Send );
			}
			else
			{
				int ruby = TableHelper.GetUseRuby( 15 );
				string sz = string.Format( StringDefine.Get( 67 ), ruby );
				NGMessageBox.Inst.Open( "",  sz
					, NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param) {
					
					if ( param == NGMessageBox.eMessageBoxType.okey )
					{
						if ( Managers.FamilyData.ruby >= ruby )
						{
							Managers.Packet.sendSendLetter( To_sid, To_name, inputMessage.value );
							NGMessageBox.Inst.Open( "", string.Format( StringDefine.Get( 66 ), To_name ), NGMessageBox.eMessageBoxType.okey, null );			
						}
						else
						{
							UIManager.Inst.ngShop.Show( NGShop.eShopTab.Ruby );				
						}
					}					
				});
			}
		}
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Stores the sender as the present's recipient, clears both shop callbacks and opens the tab
	/// chosen in ShowShop.
	/// </summary>
	public void OnClickShop( GameObject o )
	{
		Managers.FamilyData.szPresentAccount	= From_sid;
		Managers.FamilyData.szPresentUserName	= From_name;
		
		UIManager.Inst.ngShop.callbackShopClose = null;
		UIManager.Inst.ngShop.callbackStoreItemBuyUse = null;
		UIManager.Inst.ngShop.Show(ShopTab);
	}
	
	public void OnClickDelete( GameObject o )
	{
		// Uses mailType and mailID from the last Read; mailID is -1 if Read has never run.
		UIManager.Inst.ngMail.DeleteLetter( mailType, mailID );
		gameObject.SetActive(false);
	}
	
	public void EscClose()
	{
		OnClickClose( null );
	}
	
	/// <summary>
	/// Registers Esc handling for the popup, switches it to Write mode and hides the Delete and
	/// Shop buttons.
	/// </summary>
	public void Write( string strTo, string strToSid, string strText )
	{		
		UIManager.Inst.SetEscClose( UIManager.NGType.MailSend, true, EscClose );
		labelFrom.text			= "From. " + Managers.FamilyData.szName;
		From_name				= Managers.FamilyData.szName;
		From_sid				= Managers.FamilyData.Userid;
		labelTo.text			= "To. " + strTo;
		To_name					= strTo;
		To_sid					= strToSid;
		inputMessage.value		= strText;
		type					= eType.Write;
		
		labelTitle.text			= StringDefine.Get( 38 );
		labelSend.text			= StringDefine.Get( 36 );
		
		gameObject.SetActive(true);
		
		listenerDelete.gameObject.SetActive( false );
		listenerShop.gameObject.SetActive( false );
	}
	
	public void Read( byte mailType, int id, string strFrom, string strFromSid, string strText )
	{
		this.mailType			= mailType;
		mailID					= id;
		labelFrom.text			= "From. " + strFrom;
		From_name				= strFrom;
		From_sid				= strFromSid;
		labelTo.text			= "To. " + Managers.FamilyData.szName;
		To_name					= Managers.FamilyData.szName;
		To_sid					= Managers.FamilyData.Userid;
		inputMessage.value		= strText;
		type					= eType.Read;
		
		labelTitle.text			= StringDefine.Get( 39 );
		labelSend.text			= StringDefine.Get( 37 );
		
		gameObject.SetActive(true);
		
		// When shown alone, Delete sits at x 110; ShowShop moves it to x -50, beside the shop
		// button.
		listenerDelete.transform.localPosition = new Vector3( 110, -135, 0 );
		listenerDelete.gameObject.SetActive( true );
		listenerShop.gameObject.SetActive( false );
	}

	public void ShowShop( NGShop.eShopTab ShopTab )
	{
		this.ShopTab							= ShopTab;
		
		listenerDelete.transform.localPosition	= new Vector3( -50, -135, 0 );
		listenerDelete.gameObject.SetActive( true );
		listenerShop.gameObject.SetActive( true );
	}
	
	public enum eType
	{
		Write,
		Read,
	}
}
