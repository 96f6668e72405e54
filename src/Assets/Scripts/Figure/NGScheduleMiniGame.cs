/*
 * Runs the touch-to-collect reward step after a schedule ends. SetMiniGameData stores the schedule
 * row and a mode flag in static fields and resets the totals; it must be called before
 * AddScheduleMiniGame, which does nothing unless the flag is 1 and a row is stored. Each call to
 * AddScheduleMiniGame rolls money, spirit and two box drops, but it spawns touchable items for the
 * gains instead of keeping them. OnTouch adds an item's count to the totals, and
 * sendPckMiniGameResult reports the totals to the server.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 일정 진행 후 미니게임 UI 관리
/// </summary>
public class NGScheduleMiniGame : MonoBehaviour
{
	public ScheduleMiniGame baseScheduleMiniGame;

	/// <summary>
	/// Each box can drop at most once between SetMiniGameData calls; the flag stays false after a
	/// drop even if the item is never touched.
	/// </summary>
	private static bool		bBoxCount1 = true;
	private static bool		bBoxCount2 = true;

	private static GameTableStruct.SCHEDULE_TABLE	tbl;
	private static byte		byMiniGame;
	private static int		nMoney;
	private static int		nSpirit;
	private static int		nBoxCount1;
	private static int		nBoxCount2;


	private List<ScheduleMiniGame>	listScheduleMiniGame = new List<ScheduleMiniGame>();

	public void AddScheduleMiniGame()
	{
		if (byMiniGame != 1)
			return;
		if (tbl == null)
			return;
		if (!gameObject.activeSelf)
			gameObject.SetActive(true);

		bool blCheerBuf = NGBuff.HaveConcentrationBuff();
		int[] before = { nMoney, nSpirit, nBoxCount1, nBoxCount2 };
		// A box rolls only if the row defines it (nonzero dwbminig or dwaminig).
		if (bBoxCount2 && tbl.dwbminig != 0)
		{
			if (IsProbability(tbl.wbgetsize))
			{
				bBoxCount2 = false;
				nBoxCount2 = 1;
			}
		}

		if (bBoxCount1 && tbl.dwaminig != 0)
		{
			if (IsProbability(tbl.wagetsize))
			{
				bBoxCount1 = false;
				nBoxCount1 = 1;
			}
		}

		if (tbl.dwforceofspirit != 0)
		{
			if (IsProbability(tbl.wcgetsize))
				nSpirit ++;
		}

		// Two money rolls per call. Each adds woncereward * 10 when bygoldg is set and the roll
		// succeeds, and woncereward otherwise; e.g. reward 5 gives 10, 55 or 100.
		for (int i = 0; i < 2; i++)
		{
			if(tbl.bygoldg != 0 && IsProbability(tbl.wsuccesssize))
				nMoney += tbl.woncereward * 10;
			else
				nMoney += tbl.woncereward;
		}

		int[] after = { nMoney, nSpirit, nBoxCount1, nBoxCount2 };
		// Counters go back to their earlier values, so a gain counts only when its item is
		// touched; index 0 to 3 matches the OnTouch switch.
		nMoney = before[0]; nSpirit = before[1]; nBoxCount1 = before[2]; nBoxCount2 = before[3];
		for (int i = 0; i < after.Length; i++)
		{
			if (after[i] > before[i])
				AddTouchItem(i, after[i] - before[i], blCheerBuf);
		}
	}

	// 이번에 얻은 것을 터치할 수 있는 아이템으로 띄운다
	private void AddTouchItem(int index, int count, bool concentration)
	{
		GameObject go = NGUITools.AddChild(gameObject, baseScheduleMiniGame.gameObject);
		go.SetActive(true);
		ScheduleMiniGame item = go.GetComponent<ScheduleMiniGame>();
		item.Init(index, count, concentration);
		listScheduleMiniGame.Add(item);
	}

	/// <summary>
	/// 최대값에 들어가는지 검사
	/// </summary>
	/// <param name="numberMax">확률최대값</param>
	private bool IsProbability(int numberMax)
	{
		// Random.Range with ints never returns 10000, so the chance is (numberMax + 1) / 10000,
		// e.g. 5000 gives 50.01%.
		return (Random.Range(0, 10000) <= numberMax);
	}
		
	void Update()
	{
		for (int i = 0; i < listScheduleMiniGame.Count; i++)
		{
			if (!listScheduleMiniGame[i].gameObject.activeSelf)
			{
				Destroy(listScheduleMiniGame[i].gameObject);
				// Removes at most one finished item per frame; the break is needed because
				// RemoveAt shifts later entries down.
				listScheduleMiniGame.RemoveAt(i);
				break;
			}
		}
	}

	/// <summary>
	/// 서버로부터 받은 데이터 set
	/// </summary>
	public static void SetMiniGameData(GameTableStruct.SCHEDULE_TABLE _tbl, byte _byMiniGame)
	{
		tbl = _tbl;
		byMiniGame = _byMiniGame;

		nMoney = 0;
		nSpirit = 0;
		nBoxCount1 = 0;
		nBoxCount2 = 0;
		bBoxCount1 = true;
		bBoxCount2 = true;
	}

	public void sendPckMiniGameResult()
	{
		if (tbl == null)
			return;
		// Nothing is sent when no touch was credited.
		if (nMoney == 0 && nSpirit == 0 && nBoxCount1 == 0 && nBoxCount2 == 0)
			return;

		sendPck_ScheduleResultMiniGame pck = new sendPck_ScheduleResultMiniGame();

		pck.wMoney = (short)nMoney;
		pck.wFamilyPoint = 0;
		pck.byBoxCount1 = (byte)nBoxCount1;
		pck.byBoxCount2 = (byte)nBoxCount2;
		pck.byEggItemCount = (byte)nSpirit;

		if(Managers.Packet != null)
			Managers.Packet.sendScheduleMiniGameResult(pck);
	}

	public void OnTouch()
	{
		if (!UIButton.current)
			return;

		// Disabling the button keeps the same item from being counted twice.
		UIButton.current.enabled = false;

		ScheduleMiniGame _ScheduleMiniGame = UIButton.current.gameObject.GetComponent<ScheduleMiniGame>();
		if (_ScheduleMiniGame)
		{
			switch(_ScheduleMiniGame.index)
			{
				case 0:
					nMoney += _ScheduleMiniGame.count;
					break;
				case 1:
					nSpirit += _ScheduleMiniGame.count;
					break;
				case 2:
					nBoxCount1 += _ScheduleMiniGame.count;
					break;
				case 3:
					nBoxCount2 += _ScheduleMiniGame.count;
					break;
			}
		}
	}
}
