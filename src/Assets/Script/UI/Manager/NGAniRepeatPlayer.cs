/*
 * Lets the player pick an animation for each unlocked repeat slot, cycle the choices by tapping,
 * and send the set or a slot-extension request to the server. SetData must run first: it builds
 * the sorted choice list (0 for empty, then every animation table key from 1 to 255) and loads the
 * saved slots, after which Refresh redraws locks, names and the extend button. Apply and
 * SlotExtend take the server's answers. On success the first turns repeat on for the player's
 * entity and closes, and the second rereads the slot count from family data.
 */
using System.Collections.Generic;
using UnityEngine;

// 반복 동작 설정: 열린 칸마다 동작(ANIMATION_TABLE)을 골라 저장하면 딸이 차례로 반복한다. 칸은 늘릴 수 있다.
public class NGAniRepeatPlayer : MonoBehaviour
{
	public const int MAX_SLOT = 5;

	public GameObject[] goSlot = new GameObject[MAX_SLOT];
	public UILabel[] labelSlot = new UILabel[MAX_SLOT];
	public GameObject[] goLock = new GameObject[MAX_SLOT];
	public GameObject btnApply;
	public GameObject btnExtend;
	public GameObject btnClose;

	/// <summary>
	/// Chosen animation id per slot, kept as bytes because this array is what SendAniRepeatSet
	/// sends; that is why SetData leaves out ids above 255.
	/// </summary>
	byte[] bySlot = new byte[MAX_SLOT];
	/// <summary>
	/// Number of unlocked slots, clamped to 0..MAX_SLOT; slots at or past this index show a lock
	/// and ignore taps.
	/// </summary>
	int nSlotCount = 0;
	List<int> listAni = new List<int>();

	void Awake()
	{
		for (int i = 0; i < goSlot.Length; i++)
			UIEventListener.Get(goSlot[i]).onClick = OnClickSlot;

		UIEventListener.Get(btnApply).onClick = OnClickApply;
		UIEventListener.Get(btnExtend).onClick = OnClickExtend;
		UIEventListener.Get(btnClose).onClick = OnClickClose;
	}

	public void Show(bool bShow)
	{
		gameObject.SetActive(bShow);
		UIManager.Inst.ShowUI(UIManager.NGType.NGAniRepeatPlayer, bShow);
		UIManager.Inst.SetEscClose(UIManager.NGType.NGAniRepeatPlayer, bShow, EscClose);
	}

	void EscClose()
	{
		Show(false);
	}

	public void SetData(byte[] byAniRepeat, byte bySlotCount)
	{
		listAni.Clear();
		// Index 0 of the cycle is the empty choice, so tapping past the last animation wraps back
		// to a blank slot.
		listAni.Add(0);
		foreach (int nID in Managers.table.m_tbl_Animation.Keys)
		{
			if (nID > 0 && nID <= byte.MaxValue)
				listAni.Add(nID);
		}
		listAni.Sort();

		// Missing or short saved data leaves the remaining slots empty (0).
		for (int i = 0; i < MAX_SLOT; i++)
			bySlot[i] = (byAniRepeat != null && i < byAniRepeat.Length) ? byAniRepeat[i] : (byte)0;

		nSlotCount = Mathf.Clamp(bySlotCount, 0, MAX_SLOT);
		Refresh();
	}

	void Refresh()
	{
		for (int i = 0; i < MAX_SLOT; i++)
		{
			bool bOpen = i < nSlotCount;
			goLock[i].SetActive(!bOpen);

			GameTableStruct.ANIMATION_TABLE tbl;
			if (bOpen && bySlot[i] > 0 && Managers.table.m_tbl_Animation.TryGetValue(bySlot[i], out tbl))
				labelSlot[i].text = tbl.szName;
			else
				labelSlot[i].text = string.Empty;
		}

		// The extend button hides once all five slots are open.
		btnExtend.SetActive(nSlotCount < MAX_SLOT);
	}

	// 칸을 누르면 다음 동작으로 바꾼다 (0 은 빈 칸).
	void OnClickSlot(GameObject go)
	{
		int nSlot = System.Array.IndexOf(goSlot, go);
		if (nSlot < 0 || nSlot >= nSlotCount || listAni.Count == 0)
			return;

		Managers.Audio.PushButtonSnd();

		// An id not in the list gives IndexOf -1, so the next pick is index 0, the empty choice.
		// With the list [0, 3, 7], 3 sits at index 1, so the slot becomes 7, and 7 wraps back to
		// 0.
		int nPos = listAni.IndexOf(bySlot[nSlot]);
		bySlot[nSlot] = (byte)listAni[(nPos + 1) % listAni.Count];
		Refresh();
	}

	void OnClickApply(GameObject go)
	{
		Managers.Audio.PushButtonSnd();
		Managers.Packet.SendAniRepeatSet(bySlot);
	}

	void OnClickExtend(GameObject go)
	{
		Managers.Audio.PushButtonSnd();
		Managers.Packet.SendAniRepeatSlot();
	}

	void OnClickClose(GameObject go)
	{
		Managers.Audio.PushButtonSnd();
		Show(false);
	}

	// 저장 결과: 되면 반복을 켜고 닫는다.
	public void Apply(bool bSuccess)
	{
		if (!bSuccess)
			return;

		EntityMyself myself = EntityMgr.Instance.GetEntityMySelf();
		if (myself != null)
			myself.AniRepeat = true;

		Show(false);
	}

	// 칸 늘리기 결과
	public void SlotExtend(bool bSuccess)
	{
		if (!bSuccess)
			return;

		nSlotCount = Mathf.Clamp(Managers.FamilyData.child.byAniRepeatSlotCount, 0, MAX_SLOT);
		Refresh();
	}
}
