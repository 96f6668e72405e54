/*
 * Panel listing app friends who can be asked for pet help, one NGPetHelpItem row per friend under
 * uiGrid. SetHelpList supplies the accounts already asked, HelpRequestResult appends to that list,
 * and ActiveHelpList shows the panel, registers Esc to close it, and syncs the grid rows against
 * the list. Rows are named by family name, so reopening reuses existing rows instead of adding
 * duplicates.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGPetHelpList : MonoBehaviour {
	public UIGrid uiGrid;
	public GameObject ItemHelp;
	public UIEventListener listenerClose;

	List<PetHelpRequest> listPetHelpRequest;

	void Awake()
	{
		if (listenerClose)
			listenerClose.onClick = funcClose;
	}

	public void SetHelpList(List<PetHelpRequest> listPetHelp)
	{
		listPetHelpRequest = listPetHelp;
	}

	public void EscClose()
	{
		funcClose(null);
	}

	public void ActiveHelpList()
	{
		if (null == uiGrid)
			return;

		gameObject.SetActive(true);
		UIManager.Inst.SetEscClose(UIManager.NGType.PetHelpList, true, EscClose);

		using (var itr = Managers.FriendsData.dicAppFriendData.Values.GetEnumerator())
		{
			while (itr.MoveNext())
			{
				FriendData fd = itr.Current;

				if (null == fd) continue;

				// Rows are found by family name, so two friends sharing a name share one row.
				Transform tr = uiGrid.gameObject.transform.FindChild(fd.familyName);
				if (null != tr)
				{
					// An existing row is removed once its friend has been asked; new rows are made
					// only for friends not yet asked.
					if (IsHelped(fd.szUserID))
						NGUITools.Destroy(tr.gameObject);
				}
				else
				{
					// Friends whose family name equals string 1 get no row.
					if (0 == string.Compare(fd.familyName, StringDefine.Get(1)))
						continue;

					if (!IsHelped(fd.szUserID))
					{
						GameObject go = NGUITools.AddChild(uiGrid.gameObject, ItemHelp);

						if (go)
						{
							go.name = fd.familyName;

							NGPetHelpItem nghi = go.GetComponent<NGPetHelpItem>();
							if (null != nghi)
								nghi.SetData(fd);

							go.SetActive(true);
						}
					}
				}
			}
		}

		uiGrid.Reposition();
	}

	bool IsHelped(string szAccount)
	{
		if (null == listPetHelpRequest)
			return false;

		// Account IDs compare case-insensitively.
		szAccount = szAccount.ToLower();

		for (int i = 0; i < listPetHelpRequest.Count; ++i)
			if (listPetHelpRequest[i].szAccountID.ToLower() == szAccount)
				return true;

		return false;
	}

	public void HelpRequestResult(string szAccount)
	{
		PetHelpRequest phr = new PetHelpRequest();
		phr.byLen = (byte)Managers.StrLength(szAccount);
		phr.szAccountID = szAccount;
		// Adds to the list from SetHelpList, so the next ActiveHelpList drops that friend's row.
		listPetHelpRequest.Add(phr);
	}

	public void funcClose(GameObject go)
	{
		gameObject.SetActive(false);
		UIManager.Inst.SetEscClose(UIManager.NGType.PetHelpList, false, null);
	}
}
