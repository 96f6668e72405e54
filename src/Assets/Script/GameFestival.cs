/*
 * Starts the festival once the level has loaded. For a battle festival it creates a child
 * "GameBattle" object and replays the battle state stored in FestivalData.savedPck, because that
 * packet can arrive before the object exists.
 */
using UnityEngine;
using System.Collections.Generic;

// 수확제 상태: 축제 과목 창을 열고, 전투 과목이면 "GameBattle" 오브젝트에 전투를 붙인다.
public class GameFestival : MonoBehaviour
{
	public UIFestival uiFestival = new UIFestival();
	bool bStart = false;

	void Update()
	{
		// Start runs once, after level loading finishes.
		if (!bStart)
		{
			if (AssetBundleManager.Instance != null && AssetBundleManager.Instance.IsLoadingLevel)
				return;
			bStart = true;
			StartFestival();
		}

		foreach (Entity en in new List<Entity>(EntityMgr.Instance.Mgr.Values))
			en.Update();
	}

	void StartFestival()
	{
		FestivalData.festivalType = (FestivalType)Managers.FamilyData.child.festivalType;
		// Only one GameBattle object is created, even if StartFestival runs again.
		if (FestivalData.festivalType == FestivalType.BATTLE && GameObject.Find("GameBattle") == null)
		{
			GameObject go = new GameObject("GameBattle");
			go.transform.parent = transform;
			GameBattle battle = go.AddComponent<GameBattle>();
			if (FestivalData.savedPck != null)
				battle.ParserBattleNewState(FestivalData.savedPck);
		}

		if (UIManager.Inst.ngFestival != null)
		{
			UIManager.Inst.ngFestival.Show(true);
			UIManager.Inst.ngFestival.FestivalStart(FestivalData.savedPck);
		}
		if (UIManager.Inst.ngEventFade != null)
			UIManager.Inst.ngEventFade.SceneInfoEnd();
	}

	// 전투 과목 오브젝트가 생기기 전에 받은 전투 상태를 둔다.
	public void SaveBattleNewState(revPck_BattleNewState pck)
	{
		FestivalData.savedPck = pck;
	}
}
