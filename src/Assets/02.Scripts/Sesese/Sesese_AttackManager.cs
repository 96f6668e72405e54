/*
 * Plays the enemy's and the player's missile attacks over the 5x5 grid of board slots. Start
 * registers this manager on the shared Sesese_StateMobile instance and hides the target marker and
 * the ice sprite template. AttackUser picks a random empty slot, and a coroutine then marks it,
 * flies a missile to it and spawns the effect chosen by combo. Combo 1 freezes the slot by
 * switching its state to ice for three seconds. AttackEnemy fires a missile from the player's last
 * clicked slot to the enemy, and StopAni cancels whatever is still playing.
 */
using UnityEngine;
using System.Collections;

public class Sesese_AttackManager : MonoBehaviour
{
	public GameObject objEnemy;
	public UISpriteAnimation sprTarget;
	public GameObject fxEnemy_Missile;
	public UISprite fxAttack_IceSlot;
	public GameObject fxAttack_Oil;
	public GameObject fxAttack_Scratch;
	public GameObject fxAttack_Smoke;
	/// <summary>
	/// Holds only the latest missile from either direction; an earlier one is overwritten and is
	/// removed only by its own timed Destroy.
	/// </summary>
	GameObject missile;
	public GameObject fxUser_Missile;
	/// <summary>
	/// Latest combo effect instance, kept so StopAni can hide it.
	/// </summary>
	GameObject go;
	
	void Start()
	{
		Sesese_StateMobile.Inst.attackMng = this;
		
		NGUITools.SetActive(sprTarget.gameObject, false);
		NGUITools.SetActive(fxAttack_IceSlot.gameObject, false);
	}
	
	/// <summary>
	/// Random.Range(0, 5) gives 0 to 4 on each axis. The counter reaches 31 after the 31st check
	/// and breaks, so at most 31 cells are sampled; if none was empty, bt stays null and no attack
	/// starts.
	/// </summary>
	public void AttackUser(int combo)
	{
		Sesese_UICustomButton bt = null;
		int row, col;
		
		int nCheckCount = 0;
		do
		{
			col = Random.Range(0, 5);
			row = Random.Range(0, 5);
			
			// 비어있으면
			if (Sesese_StateMobile.Inst.game.btCube[col, row].nBtState == (int)Sesese_GameState.BlockState.empty)
				bt = Sesese_StateMobile.Inst.game.btCube[col, row];
			
			if (++nCheckCount > 30)
				break;
		}
		while(bt == null);
		       
		
		if(bt != null)
			StartCoroutine(AttackUser(combo, bt));
	}
	
	/// <summary>
	/// The missile tweens for 1 second and is destroyed at 1.2 seconds, and the two waits below add
	/// up to the same 1.2 seconds, so the marker and aim sound stop just as the missile disappears.
	/// </summary>
	IEnumerator AttackUser(int combo, Sesese_UICustomButton slot)
	{
		ClaySoundManager.Inst.Play("SE_Aim", true);
		NGUITools.SetActive(sprTarget.gameObject, true);
		// The marker sits 4 units above the slot and 20 units along negative z; the missile and
		// effects use the same -20 z offset.
		sprTarget.transform.position = slot.transform.position + (Vector3.up * 4 + Vector3.forward * -20);
		sprTarget.Reset();
		
		missile = Instantiate(fxEnemy_Missile) as GameObject;
		missile.transform.localPosition = objEnemy.transform.position + (Vector3.forward * -20);
		
		TweenPosition tw = TweenPosition.Begin(missile, 1f, slot.transform.position + (Vector3.forward * -20));
		tw.method = UITweener.Method.EaseInOut;
		Destroy (missile, 1.2f);
		
		// Only the root and its direct children get render queue 3011; deeper descendants keep
		// their own.
		missile.renderer.material.renderQueue = 3011;
		for (int i = 0; i < missile.transform.childCount; ++i)
		{
			Transform childTrans = missile.transform.GetChild(i);
			if(childTrans == null) continue;
			childTrans.renderer.material.renderQueue = 3011;
		}
		yield return new WaitForSeconds(0.4f);
		ClaySoundManager.Inst.Play("SE26");

		yield return new WaitForSeconds(0.8f);

        NGUITools.SetActive(sprTarget.gameObject, false);
        ClaySoundManager.Inst.Stop("SE_Aim");
		
		// Any combo other than 1 to 4 spawns no effect, leaving only the marker and missile.
		switch(combo)
		{
		case 1:
			ClaySoundManager.Inst.Play("SE_AttackIce");
			StartCoroutine(IceSlot(slot));
			break;
			
		case 2:
			ClaySoundManager.Inst.Play("SE_AttackOil");
			
			go = Instantiate(fxAttack_Oil) as GameObject;
			go.renderer.material.renderQueue = 3011;
			for (int i = 0; i < go.transform.childCount; ++i)
			{
				Transform childTrans = go.transform.GetChild(i);
				if(childTrans == null) continue;
				childTrans.renderer.material.renderQueue = 3011;
			}
			
			go.transform.localPosition = slot.transform.position + (Vector3.forward * -20);
			Destroy(go, 4f);
			break;
			
		case 3:
			// 스크래치
			ClaySoundManager.Inst.Play("SE_AttackScratch");
			
			go = Instantiate(fxAttack_Scratch) as GameObject;
			go.renderer.material.renderQueue = 3011;
			for (int i = 0; i < go.transform.childCount; ++i)
			{
				Transform childTrans = go.transform.GetChild(i);
				if(childTrans == null) continue;
				childTrans.renderer.material.renderQueue = 3011;
			}
			
			go.transform.localPosition = slot.transform.position + (Vector3.forward * -20);
			Destroy(go, 5f);
			break;
		
		case 4:
			ClaySoundManager.Inst.Play("SE_AttackGas");
			
			go = Instantiate(fxAttack_Smoke) as GameObject;
			go.renderer.material.renderQueue = 3011;
			for (int i = 0; i < go.transform.childCount; ++i)
			{
				Transform childTrans = go.transform.GetChild(i);
				if(childTrans == null) continue;
				childTrans.renderer.material.renderQueue = 3011;
			}
			
			go.transform.localPosition = slot.transform.position + (Vector3.forward * -20);
			Destroy(go, 6f);
			break;
		}
	}
	
	/// <summary>
	/// Waits one frame and freezes the slot only if it is still empty. After 3 seconds it restores
	/// empty only if the slot is still ice, so a state set during the freeze is kept.
	/// </summary>
	IEnumerator IceSlot(Sesese_UICustomButton slot)
	{
		yield return null;
		if (slot.nBtState == (int)Sesese_GameState.BlockState.empty)
		{
			slot.nBtState = (int)Sesese_GameState.BlockState.ice;
			UISprite iceSlot = Instantiate(fxAttack_IceSlot) as UISprite;
			iceSlot.transform.parent = Sesese_StateMobile.Inst.game.goGamePanel.transform;
			NGUITools.SetActive(iceSlot.gameObject, true);
			iceSlot.transform.position = slot.transform.position + (Vector3.forward * -20);
			iceSlot.transform.localScale = Vector3.one;
			DestroyObject(iceSlot.gameObject, 3f);
	
			yield return new WaitForSeconds(3f);

			if (slot.nBtState == (int)Sesese_GameState.BlockState.ice)
				slot.nBtState = (int)Sesese_GameState.BlockState.empty;
		}
	}
	
	public void AttackEnemy()
	{
		Sesese_LogPlayManager.Inst.fDelayTime += 2f;
		ClaySoundManager.Inst.Play("SE25");
		
		// 미사일 쏘고
		missile = Instantiate(fxUser_Missile) as GameObject;
		
		// nLastClickIndex is a row-major index over 5 columns: index 7 gives col 2 and row 1, read
		// as btCube[1, 2].
		int col = Sesese_StateMobile.Inst.nLastClickIndex % 5;
		int row = Sesese_StateMobile.Inst.nLastClickIndex / 5;
		missile.transform.localPosition = Sesese_StateMobile.Inst.game.btCube[row, col].transform.position + (Vector3.forward * -20);
		
		TweenPosition tw = TweenPosition.Begin(missile, 1f, objEnemy.transform.position);
		tw.method = UITweener.Method.EaseInOut;
		
		missile.renderer.material.renderQueue = 3011;
		for (int i = 0; i < missile.transform.childCount; ++i)
		{
			Transform childTrans = missile.transform.GetChild(i);
			if(childTrans == null) continue;
			childTrans.renderer.material.renderQueue = 3011;
		}
		
		Destroy(missile, 1f);
	}
	
	/// <summary>
	/// StopAllCoroutines also stops a pending IceSlot, so a slot frozen at that moment stays in the
	/// ice state because its revert never runs.
	/// </summary>
	public void StopAni()
	{
		StopAllCoroutines();
        ClaySoundManager.Inst.Stop("SE_Aim");
        NGUITools.SetActive(fxAttack_IceSlot.gameObject, false);
		NGUITools.SetActive(sprTarget.gameObject, false);
		if (missile != null)
			missile.SetActive(false);
        if (go != null)
            go.SetActive(false);
	}
}
