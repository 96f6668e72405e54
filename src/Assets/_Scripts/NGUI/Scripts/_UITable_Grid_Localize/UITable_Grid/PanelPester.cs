/*
 * A popup that lists friends, one PesterItem per FriendData, under a titled header with a close
 * button that deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelPester : MonoBehaviour
{

	public UILabel labelTitle;
	public UIEventListener listenerClose;
	public GameObject pesterItemObj;
	public UIGrid gridPester;

	public List<FriendData> listFriendData;

	// Use this for initialization
	void Start ()
	{
		InitPester();
	}
	//초기화
	void InitPester()
	{
		labelTitle.text = StringDefine.Get(15009);
		listenerClose.onClick = OnClickClose;
	}

	void OnClickClose(GameObject o)
	{
		gameObject.SetActive(false);
	}

	public void SetPesterGrid(List<FriendData> fd)
	{
		// The caller's list is kept by reference, each entry gets a new item parented to the grid,
		// and Reposition lays them out at once.
		listFriendData = fd;
		for (int i = 0 ; i < listFriendData.Count ; i++)
		{
			FriendData fdData = listFriendData[i];
			GameObject obj = Instantiate(pesterItemObj) as GameObject;
			obj.transform.parent = gridPester.transform;
			PesterItem item = obj.GetComponent<PesterItem>();
			item.SetData(fdData);
		}
		gridPester.Reposition();
	}
}
