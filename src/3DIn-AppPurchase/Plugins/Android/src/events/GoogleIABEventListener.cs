/*
 * Bridges the Google Play billing plugin's static events to the game server. Once billing is
 * reported as supported, the product ids from the pay table are queried. Each reported purchase,
 * whether fresh or still owned from before, is matched to a pay table row and sent to the server
 * as a purchase packet. Only the first owned purchase is handled per query, and each successful
 * consume starts a new query, so leftover purchases are worked through one per round. The
 * present-pay flags in Managers.FamilyData decide the action type, the recipient account and which
 * UI is shown.
 */
using UnityEngine;
using System.Collections.Generic;


public class GoogleIABEventListener : MonoBehaviour
{
	/// <summary>
	/// Subscribes to the manager's static events. Every handler added here must also be removed in
	/// OnDisable, or the static events keep calling this component after it is disabled or
	/// destroyed.
	/// </summary>
	void OnEnable()
	{
		// Listen to all events for illustration purposes
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

	}


	void OnDisable()
	{
    	// Remove all event handlers
    	GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
    	GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
    	GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
    	GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
    	GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
    	GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
    	GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
    	GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}


	/// <summary>
	/// Starts the first inventory query as soon as billing is reported available.
	/// </summary>
	void billingSupportedEvent()
	{
		quryInventory();
	}
	
	
	/// <summary>
	/// The failure handlers leave errors unreported, and nothing is retried.
	/// </summary>
	void billingNotSupportedEvent( string error )
	{
	}
	
	
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		if( Debug.isDebugBuild ) {
			Prime31.Utils.logObject( purchases );
			Prime31.Utils.logObject( skus );
		}

        // Only the first owned purchase is sent, because the break ends the loop. The next one is
        // picked up by the query started after a consume succeeds. An empty list sends nothing.
        foreach (GooglePurchase purchase in purchases)
        {
            reconsumePurchase( purchase );
            break;
        }
	}
	

	void queryInventoryFailedEvent( string error )
	{
	}


	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
	}
	
	
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		// Finds the first pay table row whose product id matches by linear search. If no row
		// matches, the purchase is dropped without sending anything.
		GameTableStruct.PAY_AOS_TABLE purchaseTable = null;
		foreach (GameTableStruct.PAY_AOS_TABLE paydt in Managers.table.m_tbl_Pay.Values)
		{
			if (paydt.sProductID == purchase.productId)
			{
				purchaseTable = paydt;
				break;
			}
		}

		if (purchaseTable != null)
		{
			sendPck_PurchaseData data = new sendPck_PurchaseData();

			data.dwIndex = purchaseTable.wPayID;
			// Length fields are narrowed to the packet's widths: a byte for the product id and
			// account, and a short for the order id, public key, JSON and signature.
			data.byProductIDLength = (byte)Managers.StrLength(purchase.productId);
			data.szProductID = purchase.productId;
			// Action type is 2 when the purchase is a present for another account, otherwise 1.
			data.byActionType = (Managers.FamilyData.bPresentPay) ? (byte)2 : (byte)1;
			data.byDeviceType = 1;
			// The order id must contain at least one '.'. Only the second segment is sent, so
			// "A.B.C" sends "B".
			string[] strArray = purchase.orderId.Split(new char[1]{'.'});
			
			data.wOrderIDLength = (short)Managers.StrLength(strArray[1]);
			data.szOrderID = strArray[1];
			data.dwPurchaseTime = (int)purchase.purchaseTime;
			data.wPublickeyLength = (short)Managers.StrLength(GoogleIAB.publickey);
			data.szPublickey = GoogleIAB.publickey;
			data.wOriginalJsonLength = (short)Managers.StrLength(purchase.originalJson);
			data.szOriginalJson = purchase.originalJson;
			data.wSignatureLength = (short)Managers.StrLength(purchase.signature);
			data.szSignature = purchase.signature;
			// Receipt and account default to empty with zero length. The account is filled in only
			// for a present purchase below.
			data.wBase64EncodedReceiptLength =  0;
			data.szBase64EncodedReceipt = string.Empty;
			data.byAccountLength = 0;
			data.szAccount = string.Empty;
			KakaoManager.Instance.ADBrixBuying(purchase.productId);
			if (Managers.FamilyData.bPresentPay)
			{
				// The cast applies to dPayCount before multiplying, so a count of 3 gives 30 for
				// the message.
				int Gem = (int)purchaseTable.dPayCount * 10;
				NGMessageBox.Inst.Open(StringDefine.Get(15008), 
					string.Format(StringDefine.Get(15003), Managers.FriendsData.GetFriendName(Managers.FamilyData.szPresentAccount), Gem.ToString()), 
					NGMessageBox.eMessageBoxType.okey, null);
				data.byAccountLength = (byte)Managers.StrLength(Managers.FamilyData.szPresentAccount);
				data.szAccount = Managers.FamilyData.szPresentAccount;
			}
			else if (Managers.FamilyData.bPresentTiaraPay)
			{
				Managers.FamilyData.bPresentTiaraPay = false;
				UIManager.Inst.ngStorage.Show(true);
			}
            
			Managers.Packet.SendPurchaseData(data, false);
		}
		else
		{
			return;
		}
	}
	
	
	void purchaseFailedEvent( string error )
	{
	}
	
	
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		quryInventory();
	}
	
	
	void consumePurchaseFailedEvent( string error )
	{
	}


	/// <summary>
	/// Collects each distinct product id from the pay table in enumeration order, so rows a, b, a
	/// give ["a", "b"]. It then asks the plugin for the inventory of those ids.
	/// </summary>
	private void quryInventory()
	{
		List<string> listSKU = new List<string>();
		foreach (GameTableStruct.PAY_AOS_TABLE paydt in Managers.table.m_tbl_Pay.Values)
		{
			if(!listSKU.Contains(paydt.sProductID))
				listSKU.Add(paydt.sProductID);
		}
        
		string[] skus = new string[listSKU.Count];
		for(int i = 0; i < skus.Length; i++)
			skus[i] = listSKU[i];

		GoogleIAB.queryInventory( skus );
	}

	/// <summary>
	/// Builds and sends the same packet as purchaseSucceededEvent, but for a purchase found by the
	/// inventory query. It includes the same present message and tiara flag reset, so both paths
	/// must be changed together.
	/// </summary>
	private void reconsumePurchase( GooglePurchase purchase )
	{
		GameTableStruct.PAY_AOS_TABLE purchaseTable = null;
		foreach (GameTableStruct.PAY_AOS_TABLE paydt in Managers.table.m_tbl_Pay.Values)
		{
			if (paydt.sProductID == purchase.productId)
			{
				purchaseTable = paydt;
				break;
			}
		}
		
		if (purchaseTable != null)
		{
			sendPck_PurchaseData data = new sendPck_PurchaseData();
			
			data.dwIndex = purchaseTable.wPayID;
			data.byProductIDLength = (byte)Managers.StrLength(purchase.productId);
			data.szProductID = purchase.productId;
			data.byActionType = (Managers.FamilyData.bPresentPay) ? (byte)2 : (byte)1;
			data.byDeviceType = 1;
			string[] strArray = purchase.orderId.Split(new char[1]{'.'});
			
			data.wOrderIDLength = (short)Managers.StrLength(strArray[1]);
			data.szOrderID = strArray[1];
			data.dwPurchaseTime = (int)purchase.purchaseTime;
			data.wPublickeyLength = (short)Managers.StrLength(GoogleIAB.publickey);
			data.szPublickey = GoogleIAB.publickey;
			data.wOriginalJsonLength = (short)Managers.StrLength(purchase.originalJson);
			data.szOriginalJson = purchase.originalJson;
			data.wSignatureLength = (short)Managers.StrLength(purchase.signature);
			data.szSignature = purchase.signature;
			data.wBase64EncodedReceiptLength =  0;
			data.szBase64EncodedReceipt = string.Empty;
			data.byAccountLength = 0;
			data.szAccount = string.Empty;
			KakaoManager.Instance.ADBrixBuying(purchase.productId);
			if (Managers.FamilyData.bPresentPay)
			{
				int Gem = (int)purchaseTable.dPayCount * 10;
				NGMessageBox.Inst.Open(StringDefine.Get(15008), 
				                       string.Format(StringDefine.Get(15003), Managers.FriendsData.GetFriendName(Managers.FamilyData.szPresentAccount), Gem.ToString()), 
				                       NGMessageBox.eMessageBoxType.okey, null);
				data.byAccountLength = (byte)Managers.StrLength(Managers.FamilyData.szPresentAccount);
				data.szAccount = Managers.FamilyData.szPresentAccount;
			}
			else if (Managers.FamilyData.bPresentTiaraPay)
			{
				Managers.FamilyData.bPresentTiaraPay = false;
				UIManager.Inst.ngStorage.Show(true);
			}
			
			Managers.Packet.SendPurchaseData(data, false);
		}
		else
		{
			return;
		}
	}

}
