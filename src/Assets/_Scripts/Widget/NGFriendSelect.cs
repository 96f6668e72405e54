/*
 * Builds a friend picker from the app-friend dictionary and lets at most one row be checked as the
 * assistor. InitFriend sorts friends by grade and lays out, in order, those not yet in the
 * helped-schedule list and then those already in it. It reuses child rows named "Friend<i>" or
 * clones the ngFriend template. funcSelect and TutorialSelect set the checkboxes, then set
 * bAssistor on every friend whose family name matches the checked row, ignoring case. Profile
 * images loaded during InitFriend are released by ProfileCheckUnload when this object is
 * destroyed.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class NGFriendSelect : MonoBehaviour
{
	/// <summary>
	/// Shown only when the friend dictionary is empty, and hidden again on disable.
	/// </summary>
	public GameObject noFriendObj;
	[HideInInspector]
	public List<GameObject> listFriendObject = new List<GameObject> ();

	void OnDisable()
	{
		if (noFriendObj)
			noFriendObj.SetActive (false);
	}

	/// <summary>
	/// Returns b minus a, so a higher byGrade sorts first. For example, with a=3 and b=5 the result
	/// is 2, which puts a after b.
	/// </summary>
	int CompareGradeSort (FriendData a, FriendData b)
	{
		return b.byGrade - a.byGrade;
	}

	public void InitFriend ()
	{
		int i = 0;

		// Copies the values into a list so the sort does not touch the dictionary.
		List<FriendData> sorted = Managers.FriendsData.dicAppFriendData.Values.ToList ();
		sorted.Sort (CompareGradeSort);

		bool isHelped = false;

		foreach (var item in sorted) {
			if (item == null)
				continue;
			// First pass skips any friend whose ID appears in listScheduleHelped, compared in
			// lowercase.
			isHelped = false;
			for (int n = 0; n < Managers.FriendsData.listScheduleHelped.Count; n ++)
			{
				if( Managers.FriendsData.listScheduleHelped[n].fname.ToLower() == item.szUserID.ToLower () )
				{
					isHelped = true;
					break;
				}

			}

			if( isHelped )
				continue;
			

			if (item.image == null)
				item.image = KakaoManager.Instance.GetProfileImg (item.szUserID);
			// i carries over into the second pass, so helped friends take slots after the others.
			// With 3 unhelped and 2 helped friends, rows 0-2 hold the unhelped ones and rows 3-4
			// the helped ones.
			CreateFriendObject (i, item);
			i++;
		}

		foreach (var item in sorted) {
			if (item == null)
				continue;
			for (int n = 0; n < Managers.FriendsData.listScheduleHelped.Count; n ++)
			{
				if( Managers.FriendsData.listScheduleHelped[n].fname.ToLower() == item.szUserID.ToLower () )
				{
					if (item.image == null)
						item.image = KakaoManager.Instance.GetProfileImg (item.szUserID);
					CreateFriendObject (i, item);
					i++;
					
					// The break places a friend once, even if their ID appears in the helped list
					// more than once.
					break;
				}

			}
		}



		// Emptiness is judged on the dictionary count, not on how many rows were created.
		if (Managers.FriendsData.dicAppFriendData.Count == 0) {
			if (noFriendObj) {
				noFriendObj.SetActive (true);
			}
		} else {
			if (noFriendObj)
				noFriendObj.SetActive (false);
		}
	}

	void CreateFriendObject (int index, FriendData data)
	{
		GameObject obj;
		bool BFind = false;
		Transform found = this.gameObject.transform.FindChild ("Friend" + index.ToString ());
		if (found != null) {
			obj = found.gameObject;
			BFind = true;
		} else {
			obj = Instantiate (UIManager.Inst.ngFriend.gameObject) as GameObject;
		}
		if (obj) {
			obj.name = "Friend" + index.ToString ();
			if (!BFind) {
				obj.transform.parent = this.gameObject.transform;
				// Only new clones are offset: x by 280, and y by 160 - 115*index. Slot 0 gets 160
				// and slot 2 gets -70. Reused rows keep their position.
				obj.transform.position += new Vector3 (280.0f, (float)(160 - 115 * index), 0.0f);
				listFriendObject.Add (obj);
			}
			obj.SetActive (true);

			NGFriend bone = obj.GetComponent<NGFriend> ();
			if (bone != null && data != null) {
				bone.InitFriendData (data);
				bone.SetParentPanel (this.gameObject);
			}
		}
	}

	void OnDestroy()
	{
		ProfileCheckUnload ();
	}

	/// <summary>
	/// Drops each friend's image reference and its cached copy in KakaoManager before calling
	/// WWWUnload.
	/// </summary>
	public void ProfileCheckUnload ()
	{
		foreach (var item in Managers.FriendsData.dicAppFriendData.Values) {
			if (item == null) {
				continue;
			}
			item.image = null;
			KakaoManager.Instance.DelProfileImg (item.szUserID);
		}
	
		KakaoManager.Instance.WWWUnload (10);
	}

	/// <summary>
	/// go is the clicked row. That row's checkbox is toggled and every other row is unchecked.
	/// </summary>
	public void funcSelect (GameObject go)
	{
		string searchName = string.Empty;

		for (int n = 0; n < listFriendObject.Count; n ++) {
			if (listFriendObject[n] != null) {
				NGFriend obj = listFriendObject[n].GetComponent<NGFriend>();
				
				if( obj != null)
				{


				if (listFriendObject[n] == go) {

					obj.ActiveCheckBox (!obj.bChecked);
					if (obj.bChecked) {
						searchName = obj.szFamilyName;
					}
				} else {
					obj.ActiveCheckBox (false);
				
				}

				}

			}
		}

		// Every friend sharing the checked family name, in lowercase, becomes an assistor; all
		// others are reset.
		searchName = searchName.ToLower ();
		
		foreach (var data in Managers.FriendsData.dicAppFriendData.Values) {
			if( data != null)
			{
			if( data.familyName.ToLower() == searchName ) 
			{
				data.bAssistor = true;
			} 
			else 
			{
				data.bAssistor = false;
			}
			}
		}
		
	}
	
	/// <summary>
	/// Checks the first row without a toggle and marks assistors the same way as funcSelect. Does
	/// nothing when no rows exist.
	/// </summary>
	public void TutorialSelect ()
	{
		if (listFriendObject.Count < 1)
			return;

		string searchName = string.Empty;
		NGFriend obj = listFriendObject [0].GetComponent<NGFriend > ();

		obj.ActiveCheckBox (true);
		searchName = obj.szFamilyName.ToLower();
		
		foreach (var data in Managers.FriendsData.dicAppFriendData.Values) {
			if( data != null)
			{
			if( data.familyName.ToLower() == searchName ) 
			{
				data.bAssistor = true;
			} 
			else 
			{
				data.bAssistor = false;
			}
			}
		}
		
	}


}
