/*
 * Fills one ranking row from a FriendData record and handles taps on it. SetData decides whether
 * the row is the local user's, then sets the background, loads a picture, builds the name label
 * and fills in grade, gender, score and rank visuals. SetRanking can later overwrite the rank
 * display and the object name. A static field shared by all rows remembers the last tapped
 * background, so the highlighted sprite moves from row to row. Tapping another user's row asks for
 * confirmation and then sends a visit request.
 */
using UnityEngine;

public class RankingItem : MonoBehaviour
{
	public UILabel labelRanking;

	public UILabel labelGrade;

	public UILabel labelFamilyName;

	public UILabel labelXP;

	public UILabel labelXPAccure;

	public UITexture texImage;

	public UISprite sprBackground;

	public UISprite sprGender;

	public UISprite sprRankingBG;

	public UISprite sprFamilyGrade;

	public UIEventListener listenerFriendRoom;

	public FriendData friendData;

	private bool isMyData;

	private UIButton btnBackground;

	/// <summary>
	/// Shared by every RankingItem. Holds the background button of the most recently tapped row, so
	/// its sprite can be reset when another row is tapped.
	/// </summary>
	private static UIButton btnSelectedItem;

	public bool IsMyData
	{
		get
		{
			return this.isMyData;
		}
	}

	private void Awake()
	{
		this.listenerFriendRoom.onClick = new UIEventListener.VoidDelegate(this.OnClickFriendRoom);
		this.btnBackground = base.GetComponent<UIButton>();
	}

	private void OnClickFriendInvite(GameObject go)
	{
		Managers.Audio.PushButtonSnd();
		// The family name fills {0} of the prompt. The invite is sent only when the box returns
		// okey.
		NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(20062), this.friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
		{
			if (param != NGMessageBox.eMessageBoxType.okey)
			{
				return;
			}
			Managers.Packet.SendFriendInvite(this.friendData.szUserID, this.friendData.familyName);
		});
	}

	private void OnClickFriendRoom(GameObject o)
	{
		Managers.Audio.PushButtonSnd();
		// The local user's row plays the button sound and ignores the tap.
		if (this.isMyData)
		{
			return;
		}
		// The previous row is reset before this row claims the highlight. The null checks cover
		// two cases: no earlier selection, and a row object without a UIButton.
		if (RankingItem.btnSelectedItem != null)
		{
			RankingItem.btnSelectedItem.normalSprite = "Mui_rankarea02";
		}
		RankingItem.btnSelectedItem = this.btnBackground;
		if (RankingItem.btnSelectedItem != null)
		{
			RankingItem.btnSelectedItem.normalSprite = "Mui_rankarea01";
		}
		NGMessageBox.Inst.Open(string.Empty, string.Format(StringDefine.Get(15000), this.friendData.familyName), NGMessageBox.eMessageBoxType.okeycancel, delegate(NGMessageBox.eMessageBoxType param)
		{
			if (param != NGMessageBox.eMessageBoxType.okey)
			{
				return;
			}
			// szVisitButtonID records whose room is being visited before the visit packet is sent.
			NGFriendInfo.szVisitButtonID = this.friendData.szUserID;
			Managers.Packet.sendFriendVisit(this.friendData.szUserID);
		});
	}

	public void SetData(FriendData fd)
	{
		this.friendData = fd;
		// Ownership is decided by comparing user IDs. The local row gets the plain name "Item" and
		// the rankarea01 background.
		this.isMyData = (Managers.FamilyData.Userid == this.friendData.szUserID);
		if (this.isMyData)
		{
			base.gameObject.name = "Item";
			this.sprBackground.spriteName = "Mui_rankarea01";
		}
		else
		{
			// D7 pads the rank to seven digits, so rank 42 gives "Item 0000042".
			base.gameObject.name = string.Format("Item {0:D7}", this.friendData.nTotalRank);
			this.sprBackground.spriteName = "Mui_rankarea02";
		}
		// friendType comes from the app-friends dictionary, not from fd. A user missing from that
		// dictionary keeps 0 and falls through to the preference-icon branch.
		byte friendType = 0;
		FriendData appFriend = null;
		if (Managers.FriendsData.dicAppFriendData.TryGetValue(this.friendData.szUserID, out appFriend))
		{
			friendType = appFriend.friendType;
		}
		// Type-1 friends and the local user get a profile picture. Everyone else gets the icon
		// from the preference table.
		if (friendType == 1 || this.isMyData)
		{
			if (KakaoManager.Instance.dicProfileImg.ContainsKey(this.friendData.szUserID))
			{
				this.texImage.mainTexture = KakaoManager.Instance.GetProfileImg(this.friendData.szUserID);
				// If the cached image is the placeholder, the preference icon is loaded instead.
				// The icon replaces the picture only if the loaded object is a Texture.
				if (this.texImage.mainTexture == KakaoManager.Instance.tempImg)
				{
					GameTableStruct.PREFER_TABLE preferTable = null;
					if (Managers.table.m_tbl_Prefer.TryGetValue((int)this.friendData.byPrefer, out preferTable))
					{
						AssetBundleManager.ObjectLoader.LoadObject(preferTable.szIcon + "_png", delegate(object param1, object param2)
						{
							Texture texture = param1 as Texture;
							if (texture != null)
							{
								this.texImage.mainTexture = texture;
							}
						}, preferTable.dwIndex);
					}
				}
			}
			else
			{
				// Uncached picture: the placeholder shows first. On callback the row uses the
				// fetched image, or the preference icon if the fetch still returned the
				// placeholder.
				this.texImage.mainTexture = KakaoManager.Instance.tempImg;
				KakaoManager.Instance.GetProfileImg(this.friendData.szUserID, delegate(string param)
				{
					Texture2D profileImg = KakaoManager.Instance.GetProfileImg(param);
					if (profileImg != null)
					{
						if (profileImg == KakaoManager.Instance.tempImg)
						{
							GameTableStruct.PREFER_TABLE preferTable = null;
							if (Managers.table.m_tbl_Prefer.TryGetValue((int)this.friendData.byPrefer, out preferTable))
							{
								AssetBundleManager.ObjectLoader.LoadObject(preferTable.szIcon + "_png", delegate(object param1, object param2)
								{
									Texture texture = param1 as Texture;
									if (texture != null)
									{
										this.texImage.mainTexture = texture;
									}
								}, preferTable.dwIndex);
							}
						}
						else
						{
							this.texImage.mainTexture = profileImg;
						}
					}
				});
			}
		}
		else
		{
			GameTableStruct.PREFER_TABLE preferTable = null;
			if (Managers.table.m_tbl_Prefer.TryGetValue((int)this.friendData.byPrefer, out preferTable))
			{
				AssetBundleManager.ObjectLoader.LoadObject(preferTable.szIcon + "_png", delegate(object param1, object param2)
				{
					Texture texture = param1 as Texture;
					if (texture != null)
					{
						this.texImage.mainTexture = texture;
					}
					else
					{
						// The placeholder is used when the icon does not load as a Texture, and
						// also when the preference index has no table entry.
						this.texImage.mainTexture = KakaoManager.Instance.tempImg;
					}
				}, preferTable.dwIndex);
			}
			else
			{
				this.texImage.mainTexture = KakaoManager.Instance.tempImg;
			}
		}
		this.labelFamilyName.text = this.friendData.familyName;
		// A type-1 friend with a non-empty profile name gets it in brackets, so family "A" with
		// profile "B" reads "A(B)". Otherwise only the local row appends the local profile name.
		if (this.friendData.friendType == 1 && !string.IsNullOrEmpty(this.friendData.szKakaoProfileName))
		{
			this.labelFamilyName.text += string.Format("({0})", this.friendData.szKakaoProfileName);
		}
		else if (this.isMyData)
		{
			this.labelFamilyName.text += string.Format("({0})", Managers.mProfile.szKakaoProfileName);
		}
		this.labelGrade.text = Managers.FriendsData.GetStringGrade(this.friendData.byGrade);
		// Grade and sex are zero-padded to two digits to build sprite names. For example, grade 3
		// gives MUI_markfamily03.
		this.sprFamilyGrade.spriteName = string.Format("MUI_markfamily{0:D2}", this.friendData.byGrade);
		this.sprGender.spriteName = string.Format("MUI_rankfriend{0:D2}", this.friendData.bySex);
		this.labelXP.text = string.Format("{0:N0}", this.friendData.dwWeeklyScore);
		this.labelXPAccure.text = string.Format(StringDefine.Get(199), this.friendData.dwAccrueScore);
		// Ranks 1 to 3 get their own sprite and no text. Higher ranks use sprite 04 with the
		// number. A rank below 1 uses sprite 04 with "-".
		if (this.friendData.nTotalRank > 0 && this.friendData.nTotalRank < 4)
		{
			this.sprRankingBG.spriteName = string.Format("MUI_f_rankmark{0:D2}", this.friendData.nTotalRank);
			this.labelRanking.text = null;
		}
		else
		{
			this.sprRankingBG.spriteName = "MUI_f_rankmark04";
			if (this.friendData.nTotalRank < 1)
			{
				this.labelRanking.text = "-";
			}
			else
			{
				this.labelRanking.text = this.friendData.nTotalRank.ToString();
			}
		}
	}

	public void SetRanking(int rank)
	{
		// A weekly score of 0 shows "-" whatever rank is passed. With a nonzero score, any rank
		// under 4 is formatted into the sprite name, so rank 2 gives MUI_f_rankmark02.
		if (this.friendData.dwWeeklyScore == 0u)
		{
			this.sprRankingBG.spriteName = "MUI_f_rankmark04";
			this.labelRanking.text = "-";
		}
		else if (rank < 4)
		{
			this.sprRankingBG.spriteName = string.Format("MUI_f_rankmark{0:D2}", rank);
			this.labelRanking.text = null;
		}
		else
		{
			this.sprRankingBG.spriteName = "MUI_f_rankmark04";
			this.labelRanking.text = rank.ToString();
		}
		// Only rows whose name is not exactly "Item" (that is, not the local row) are renamed,
		// using the same seven-digit padding as SetData.
		if (string.Compare(base.gameObject.name, "Item") != 0)
		{
			base.gameObject.name = string.Format("Item {0:D7}", rank);
		}
	}
}
