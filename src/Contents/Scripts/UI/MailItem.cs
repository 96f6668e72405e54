/*
 * Shows one mail row. Set picks the reward icon and count from the letter's currency and item
 * fields, resolves the sender's face and gender from the friends list, builds the title from wType
 * through localized strings, and shows the remaining time. Letters with byNotice 1 show a view
 * button instead of a reward; OnRead opens those in the mail-send window and deletes letters of
 * list type 1 or 3. UpdateExpireTime counts dwExpireTime, in minutes, down by an hour per call and
 * reschedules itself until it reaches zero.
 */
using UnityEngine;
using GameTableStruct;

public class MailItem : MonoBehaviour
{
	[HideInInspector]
	public Letter letter;
    
    public GameObject goFace;
    public UITexture texImage;
    public UISprite spriteSystem;
    public UISprite spriteSex;
    public UILabel labelTitle;
    public UILabel labelTime;
    public UISprite sprItem;
    public UISprite sprGrade;
	public UILabel labelCount;
    public GameObject goView;

	/// <summary>
	/// List type given to Set; it is passed back on read and decides whether OnRead deletes the
	/// letter.
	/// </summary>
	byte type;
	
    public void Set(byte letterType, Letter letter)
    {
        type = letterType;
        this.letter = letter;
		string itemName = string.Empty;
        if (letter.byNotice == 1)
        {
			goView.SetActive( true );
			sprItem.gameObject.SetActive( false );
        }
        else
        {
			goView.SetActive( false );
			sprItem.gameObject.SetActive( true );
			// Grade and count are cleared first, so a currency reward shows no frame unless a
			// later branch sets one.
			sprGrade.spriteName = null;
			labelCount.text = string.Empty;
			// Later checks overwrite earlier ones, so the order decides the icon: tiara, then
			// money, then social, then ruby or else item. For example, a letter with both money
			// and ruby shows the ruby icon and the ruby amount. The item branch runs only when
			// ruby is zero.
			if( letter.dwTiara != 0 )
			{
				sprItem.spriteName = "5020001";
				labelCount.text = letter.dwTiara.ToString();
			}
			if( letter.dwMoney != 0 )
			{
				sprItem.spriteName = "5010001";
				labelCount.text = letter.dwMoney.ToString();
			}
			if( letter.dwSocial != 0 )
			{
				sprItem.spriteName = "MUI_Reward3B";
				labelCount.text = letter.dwSocial.ToString();
			}
			if( letter.dwRuby != 0 )
			{
				sprItem.spriteName = "5000000";
				labelCount.text = letter.dwRuby.ToString();
			}
			else if( letter.dwItem1 != 0 )
			{
                ITEM_TABLE tblItem = null;
				if (Managers.table.m_tbl_Item.TryGetValue(letter.dwItem1, out tblItem))
				{
					// itemName is used only by the wType 15 title.
					itemName = tblItem.szName;
					sprItem.spriteName = tblItem.dwIconNumber.ToString();
					if( letter.wItem1Count > 1 )
						labelCount.text = letter.wItem1Count.ToString();

					// Unlike the inventory slot, rate 5 has its own frame here. Other rates keep
					// the cleared grade sprite.
					switch( tblItem.bItemRate )
					{
					case 1:
						sprGrade.spriteName = "MUI_itemgrade00";
						break;
					case 2:
						sprGrade.spriteName = "MUI_itemgrade01";
						break;
					case 3:
						sprGrade.spriteName = "MUI_itemgrade02";
						break;
					case 4:
						sprGrade.spriteName = "MUI_itemgrade03";
						break;
					case 5:
						sprGrade.spriteName = "MUI_itemgrade04";
						break;
					}
				}
			}
        }
		// The sender is looked up by account in the friends dictionary. If that fails and the
		// family parent's name matches the sender name, the player's own data is used instead.
		FriendData friendData = null;
		if( Managers.FriendsData.dicFriendData.ContainsKey(letter.strSenderAccount) )
		{
			friendData = Managers.FriendsData.dicFriendData[letter.strSenderAccount];
		}
		else if( Managers.FamilyData.parent.name == letter.strSenderName )
		{
			friendData = Managers.FriendsData.myData;
		}
		// A sender account equal to string entry 30 gets no picture and no gender icon.
		if( letter.strSenderAccount == StringDefine.Get(30) )
		{
			texImage.mainTexture = null;
			spriteSex.spriteName = string.Empty;
		}
		else if( friendData != null )
		{
			goFace.SetActive( true );
			// Friends of type 2 always use the prefer-table icon, loaded from the asset bundle
			// under szIcon + "_png". If the row is missing or the load returns something that is
			// not a texture, the placeholder is used.
			if( friendData.friendType == 2 )
			{
				PREFER_TABLE tblPrefer = null;
				if( Managers.table.m_tbl_Prefer.TryGetValue( friendData.byPrefer, out tblPrefer ) )
				{
					AssetBundleManager.ObjectLoader.LoadObject( tblPrefer.szIcon + "_png", (param1, param2) =>
					                                           {
						Texture t = param1 as Texture;
						if( t != null )
						{
							texImage.mainTexture = t;
						}
						else
							texImage.mainTexture = KakaoManager.Instance.tempImg;
					}, tblPrefer.dwIndex );
				}
				else
				{
					texImage.mainTexture = KakaoManager.Instance.tempImg;
				}
			}
			else if( KakaoManager.Instance.dicProfileImg.ContainsKey(friendData.szUserID) )
			{
				texImage.mainTexture = KakaoManager.Instance.GetProfileImg(friendData.szUserID);
				// If the cached profile is only the placeholder, the prefer icon is loaded over
				// it. If that load fails, the placeholder stays.
				if( texImage.mainTexture == KakaoManager.Instance.tempImg )
				{
					PREFER_TABLE tblPrefer = null;
					if( Managers.table.m_tbl_Prefer.TryGetValue( friendData.byPrefer, out tblPrefer ) )
					{
						AssetBundleManager.ObjectLoader.LoadObject( tblPrefer.szIcon + "_png", (param1, param2) =>
						                                           {
							Texture t = param1 as Texture;
							if( t != null )
							{
								texImage.mainTexture = t;
							}
						}, tblPrefer.dwIndex );
					}
				}
			}
			else
			{
				texImage.mainTexture = KakaoManager.Instance.tempImg;
				// Not cached yet: the placeholder is shown now. The callback then repeats the same
				// placeholder check once the fetch completes.
				KakaoManager.Instance.GetProfileImg(friendData.szUserID, (param) =>
		    	{
					Texture2D img = KakaoManager.Instance.GetProfileImg(param);
					if( img != null )
					{
						if( img == KakaoManager.Instance.tempImg )
						{
							PREFER_TABLE tblPrefer = null;
							if( Managers.table.m_tbl_Prefer.TryGetValue( friendData.byPrefer, out tblPrefer ) )
							{
								AssetBundleManager.ObjectLoader.LoadObject( tblPrefer.szIcon + "_png", (param1, param2) =>
								                                           {
									Texture t = param1 as Texture;
									if( t != null )
									{
										texImage.mainTexture = t;
									}
								}, tblPrefer.dwIndex );
							}
						}
						else
							texImage.mainTexture = img;
					}
		    	});
			}
				// Gender icon from bySex as two digits; for example, 1 gives "MUI_rankfriend01".
				spriteSex.spriteName = string.Format("MUI_rankfriend{0:D2}", friendData.bySex);
		}

		string szContents = string.Empty;
		string szName = letter.strSenderName;
		KakaoProfile profile;
		// If the sender is also an app friend, their profile name is appended, as in "Name
		// (ProfileName)".
		if( KakaoManager.Instance.dicAppFriends.TryGetValue( letter.strSenderAccount, out profile ) )
			szName += " ("+profile.szKakaoProfileName+")";
		// Each wType selects its own localized title. Some titles insert the sender name, an
		// amount or the item name. Types 100 and 113 show the letter's own message.
		switch ( letter.wType )
		{
		case 1: szContents = string.Format(StringDefine.Get(4528), szName);		break;
		case 3: szContents = string.Format(StringDefine.Get(4521), Managers.FamilyData.szName, letter.dwMoney);		break;
		case 4: szContents = string.Format(StringDefine.Get(4523), szName, letter.dwRuby);		break;
		case 5: szContents = string.Format(StringDefine.Get(4522), szName, letter.dwTiara);		break;
		// Types 6 and 7 also store the composed text in strMsg, so OnRead passes it to the
		// mail-send window.
		case 6: szContents = string.Format(StringDefine.Get(4526), szName); letter.strMsg = szContents;		break;
		case 7: szContents = string.Format(StringDefine.Get(4527), szName); letter.strMsg = szContents;		break;
		case 12: szContents = string.Format(StringDefine.Get(4522), szName, letter.dwTiara);		break;
		case 15: szContents = string.Format(StringDefine.Get(4530), itemName); szContents = UICore.Postposition( szContents );		break;
		case 20: szContents = StringDefine.Get(20017);		break;
		case 21: szContents = StringDefine.Get(20083);		break;
		case 100:
			szContents = letter.strMsg;
			break;
		case 110: szContents = StringDefine.Get(20003);		break;
		case 111:
			// The first matching reward decides the title. If none match, the title stays empty.
			if( letter.dwTiara != 0 )
				szContents = StringDefine.Get(20004);
			else if( letter.dwItem1 == 6300005 )
				szContents = StringDefine.Get(20076);
			else if( letter.dwItem1 == 6400101 )
				szContents = StringDefine.Get(20007);
			else if( letter.dwRuby == 30 )
				szContents = StringDefine.Get(20077);
			else if( letter.dwItem1 == 7000008 )
				szContents = StringDefine.Get(20079);
			break;
		case 112: szContents = StringDefine.Get(20084);		break;
		case 113: szContents = letter.strMsg;	break;
		case 114: szContents = StringDefine.Get(20036);		break;
		case 115: szContents = StringDefine.Get(20086);		break;
		case 116: szContents = StringDefine.Get(20087);		break;
		case 118:
			szContents = string.Format(StringDefine.Get(1410), szName);
			break;
		case 119: szContents = StringDefine.Get(34003);		break;
		case 120: szContents = StringDefine.Get(34004);		break;
		case 121: szContents = StringDefine.Get(200111);		break;
		case 122: szContents = StringDefine.Get(200112);		break;
		case 123: szContents = StringDefine.Get(20085);		break;
		case 124: szContents = StringDefine.Get(2006001);		break;
		case 125: szContents = StringDefine.Get(2006002);		break;
		case 126: szContents = StringDefine.Get(2006004);		break;
		case 127: szContents = StringDefine.Get(2006003);		break;
		case 128: szContents = StringDefine.Get(15061);		break;
		case 129: szContents = StringDefine.Get(2007026);		break;
		case 130: szContents = StringDefine.Get(2007025);		break;
		case 131: szContents = StringDefine.Get(2006017);		break;
		case 132: szContents = StringDefine.Get(2006001); break;

		case 133: szContents = StringDefine.Get(3650); break;
		case 134: szContents = StringDefine.Get(3601); break;
		case 135: szContents = string.Format(StringDefine.Get(15062), letter.strMsg); break;

		case 137: szContents = StringDefine.Get(414); break;
		case 138: szContents = StringDefine.Get(302); break;

        // Unknown types show their raw number, as in "Type 42".
        default: szContents = "Type " + letter.wType; break;
        }
		// An empty message takes the title, so Read still receives text.
		if( letter.strMsg == string.Empty )
			letter.strMsg = szContents;
        labelTitle.text = szContents;

		labelTime.text = KakaoManager.szRemainTime( letter.dwExpireTime );
		// dwExpireTime is in minutes. For example, 1530 minutes is 1 day 1 hour and uses string 22
		// with days and hours. 90 minutes is 0 days and uses string 23 with 1 hour.
		System.TimeSpan ts = new System.TimeSpan( 0, letter.dwExpireTime, 0 );
		if( ts.Days > 0 ) labelTime.text = string.Format( StringDefine.Get(22), ts.Days, ts.Hours );
		else			labelTime.text = string.Format( StringDefine.Get(23), ts.Hours );
		// The first update waits for the leftover minutes of the current hour, in seconds. For
		// example, 1530 × 60 % 3600 = 1800 seconds, or 30 minutes. A whole number of hours gives a
		// delay of 0.
		Invoke( "UpdateExpireTime", letter.dwExpireTime*60%3600 );
    }

	public void OnRead()
	{
		// goView is active only for notice letters, so only those are opened in the mail-send
		// window.
		if( goView.activeSelf )
 		{
			UIManager.Inst.ngMailSend.Read( type, letter.dwID, letter.strSenderName, letter.strSenderAccount, letter.strMsg );

			if( letter.wType == 6 || letter.wType == 7 )
			{
				// Type 6 opens shop tab 11 and type 7 opens tab 10.
				UIManager.Inst.ngMailSend.ShowShop( (NGShop.eShopTab)(letter.wType==6 ? 11 : 10) );
			}
		}
		if( type == 1 || type == 3 )
			UIManager.Inst.ngMail.DeleteLetter( type, letter.dwID );
	}

	public void UpdateExpireTime()
	{
		// The clamp keeps the time at zero or above; for example, 30 minutes left becomes 0 rather
		// than -30.
		letter.dwExpireTime = Mathf.Clamp(letter.dwExpireTime-60, 0, letter.dwExpireTime );
		System.TimeSpan ts = new System.TimeSpan( 0, letter.dwExpireTime, 0 );
		if( ts.Days > 0 ) labelTime.text = string.Format( StringDefine.Get(22), ts.Days, ts.Hours );
		else			labelTime.text = string.Format( StringDefine.Get(23), ts.Hours );

		// At zero the hourly rescheduling stops, and the label keeps showing 0 hours.
		if( letter.dwExpireTime != 0 )
			Invoke( "UpdateExpireTime", 3600 );
	}
}
