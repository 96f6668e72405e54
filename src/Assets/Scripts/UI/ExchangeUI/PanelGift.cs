/*
 * Shows a gift list panel. On Start it sets the title text and makes the close button hide the
 * panel. SetGiftGrid adds one GiftItem per friend record under the grid and then lays the grid
 * out.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelGift : MonoBehaviour {
	
	public UILabel labelTitle;
	public UIEventListener listenerClose;
	
	public GameObject giftItemObj;
	public UIGrid gridGift;
	
	public List<FriendData> listFriendData;
	// Use this for initialization
	void Start () {
		InitGift();
	}
	
	void InitGift()
	{
		labelTitle.text = StringDefine.Get(15008);
		
		listenerClose.onClick = OnClickClose;
	}
	
	void OnClickClose(GameObject o)
	{
		gameObject.SetActive(false);
	}
	
	public void SetGiftGrid(List<FriendData> fd)
	{
		listFriendData = fd;
		
		for(int i = 0; i < listFriendData.Count; i++)
		{
			FriendData friendData = listFriendData[i];
			
			GameObject giftObj = Instantiate(giftItemObj) as GameObject;
			giftObj.transform.parent = gridGift.transform;
			
			GiftItem gt = giftObj.GetComponent<GiftItem>();
			
			gt.SetData(friendData);
			
		}
		// Called once, after every item has been added, so the grid lays out the full set in one
		// pass.
		gridGift.Reposition();
	}
}
