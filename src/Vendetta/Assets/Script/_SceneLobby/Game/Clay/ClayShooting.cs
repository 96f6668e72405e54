using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClayShooting : MonoBehaviour
{
	public bool bDebugInfo;
	private int	nComboCount	= 0;
	public GameObject DamageObject;
	public Aimed	leftAimed;
	public Aimed	rightAimed;
	public Vector3	leftAimedPos;
	public Vector3	rightAimedPos;
	public ClayCharacter character;
	
	public float speed = 1.0f;
	private ClayShooter		clayShooter;
	public ClayBuffMgr		clayBuffMgr;
	private ClayBackGround	clayBackGround;
	public ClayGameSetting	gameSetting;
	List<Clay>				ShootClay = new List<Clay>();
	
	SpawnPool				PoolEffect;
	public float			fAimedSize	= 100;
	public bool				bLeftRefresh	= false;
	public bool				bRightRefresh	= false;

	public bool				bGamePlay		= false;
	public ClayReward		clayReward;
	NUIMain					nuiMain;
	NUIResult				nuiResult;
	
	void Awake()
	{
		fAimedSize	= 100;
		nuiMain = GetComponent<NUIMain>();
		nuiResult = GetComponent<NUIResult>();
		clayShooter = GetComponent<ClayShooter>();
		clayBuffMgr = GetComponent<ClayBuffMgr>();
		clayBackGround = GetComponent<ClayBackGround>();

		gameSetting = ClayPP_TableManager.Inst.GetGameSetting();

	}

	void Start ()
	{
		leftAimedPos	= leftAimed.transform.localPosition;
		rightAimedPos   = rightAimed.transform.localPosition;
		
		PoolEffect = PoolManager.Pools["Effect"];
		ClaySoundManager.Inst.Play("Background", 0.5f, true);
	}

	void Update ()
	{
		RefreshTarget(leftAimed);
		bLeftRefresh = false;
		
		RefreshTarget(rightAimed);
		bRightRefresh = false;
	}
	
	void OnWindow(int id)
	{
		GUI.skin.label.fontSize = 15;

		GUI.Box (new Rect (0, 0, 500, 500), string.Empty);
		GUI.Label (new Rect(20, 20, 300, 20), "Miss: " + gameSetting.hitScore[0]); 
		GUI.Label (new Rect(20, 40, 300, 20), "Normal: " + gameSetting.hitScore[1]); 
		GUI.Label (new Rect(20, 60, 300, 20), "Good: " + gameSetting.hitScore[2]); 
		GUI.Label (new Rect(20, 80, 300, 20), "Great: " + gameSetting.hitScore[3]); 
		GUI.Label (new Rect(20, 100, 300, 20), "Perfect: " + gameSetting.hitScore[4]); 
		GUI.Label (new Rect(20, 120, 300, 20), "fIncreaseSpecialGauge: " + gameSetting.fIncreaseSpecialGauge); 
		GUI.Label (new Rect(20, 140, 300, 20), "nMultiCount: " + gameSetting.nMultiCount); 
		GUI.Label (new Rect(20, 160, 300, 20), "fMultiply: " + gameSetting.fMultiply);
		GUI.Label (new Rect(20, 190, 300, 20), "rewordIndex : " + Managers.kingdomFestival.game[0].rewordIndex); 
		GUI.Label (new Rect(20, 210, 300, 20), "PlayTime Up(sec): " + Managers.kingdomFestival.optType5); 
		GUI.Label (new Rect(20, 230, 300, 20), "Combo %Up: " + Managers.kingdomFestival.optType6); 
		GUI.Label (new Rect(20, 250, 300, 20), "Perfect bonus Score %Up: " + Managers.kingdomFestival.optType7);
		GUI.Label (new Rect(20, 270, 300, 20), "SpecialTime Up(sec): " + Managers.kingdomFestival.optType8);
		
		if (GUI.Button(new Rect(20, 290, 150, 30), " Reward +"))
		{
			_FestivalRewardInfo val = GetComponent<ClayPMMBene>().GetPMMBeneInfo(Managers.kingdomFestival.game[0].rewordIndex + 1);
			if(val != null)
			{
				InitReward(Managers.kingdomFestival.game[0].rewordIndex + 1);
			}
			clayReward.SetRewardIcon();
			clayReward.ActivePerfect(true, false);
		}
		if (GUI.Button(new Rect(170, 290, 150, 30), " Reward -"))
		{
			if(Managers.kingdomFestival.game[0].rewordIndex -1 >= 1)
			{
				InitReward(Managers.kingdomFestival.game[0].rewordIndex - 1);
			}
			else
			{
				Managers.kingdomFestival.game[0].rewordIndex = 0;
				Managers.kingdomFestival.optType5 = 0;
				Managers.kingdomFestival.optType6 = 0;
				Managers.kingdomFestival.optType7 = 0;
				Managers.kingdomFestival.optType8 = 0;
				
			}
			clayReward.SetRewardIcon();
			clayReward.ActivePerfect(true, false);
		}
		
		
		float comboScore = ClayState.Inst.gameData.comboScore * ((float)Managers.kingdomFestival.optType6 * 0.01f);
		int comboSum = ClayState.Inst.gameData.comboScore + (int)comboScore;
		int score = ClayState.Inst.gameData.Score + comboSum;
		GUI.Label (new Rect(250, 20, 300, 20), "Combo: " + ClayState.Inst.gameData.comboScore);
		GUI.Label (new Rect(250, 40, 320, 20), "ComboBonus: " + comboScore);
		GUI.Label (new Rect(250, 60, 320, 20), "ComboSum: " + comboSum);
		GUI.Label (new Rect(250, 80, 300, 20), "Score: " + ClayState.Inst.gameData.Score);
		GUI.Label (new Rect(250, 100, 320, 20), "Total(Score+ComboSum): " + score);
		if (GUI.Button(new Rect(330, 120, 150, 100), "LoadXml5"))
		{
			ClayPP_TableManager.Inst.ReloadAll_Debug();
			ClayPMMBene bene = this.GetComponent<ClayPMMBene> ();
			bene.ReLoad (null);
			InitReward(Managers.kingdomFestival.game[0].rewordIndex);
			clayReward.SetRewardIcon ();
			clayReward.ActivePerfect (true, false);

			ClayGame g = this.GetComponent<ClayGame> ();
			g.GameReStart ();
		}
		if (GUI.Button(new Rect(330, 270, 150, 100), "Damage 1"))
		{
			Damage(1);
		}
		
		GUI.color = Color.white;
	}
	
	public void InitReward(int index)
	{
		_FestivalRewardInfo info = GetComponent<ClayPMMBene>().GetPMMBeneInfo(index);
		if(info != null)
		{
			Managers.kingdomFestival.game[0].rewordIndex = info.wIndex;
			Managers.kingdomFestival.optType5 = 0;
			Managers.kingdomFestival.optType6 = 0;
			Managers.kingdomFestival.optType7 = 0;
			Managers.kingdomFestival.optType8 = 0;
			
			foreach( _FestivalReward reward in info.lstOptions )
			{
				if(reward.byOptVal == 0)
					continue;
				
				if(reward.byOpttyp == 5)
				{
					Managers.kingdomFestival.optType5 = reward.byOptVal;
				}
				
				if(reward.byOpttyp == 6)
				{
					Managers.kingdomFestival.optType6 = reward.byOptVal;
				}
				
				if(reward.byOpttyp == 7)
				{
					Managers.kingdomFestival.optType7 = reward.byOptVal;
				}
				if(reward.byOpttyp == 8)
				{
					Managers.kingdomFestival.optType8 = reward.byOptVal;
				}
			}
			
		}
		
	}
	
	public void GameStart()
	{
		bGamePlay = true;
		nComboCount = 0;
		clayShooter.StartStage(0);
		clayBackGround.SetRandTex();
		
		if(!ClaySoundManager.Inst.IsPlay("Background"))
			ClaySoundManager.Inst.Play("Background", 0.5f, true);		// 배경 음악이 play 되고 있지 않으면 다시 실행

		clayReward.ActivePerfect(true, false);
	}

	public void GameStop()
	{
		bGamePlay = false;
		if(clayShooter.IsFever())
		{
			clayShooter.StopFever();
		}
		clayShooter.StopPigeon();
		
		leftAimed.target = null;
		rightAimed.target = null;
		clayBuffMgr.ClearBuff();
	}
	
	public void GameEndResult(bool bStageClear)
	{
		GameStop();
		nuiResult.bStageClear	= bStageClear;
		
		if(bStageClear)
		{
			if(!nuiResult.IsShow())
			{
				nuiResult.Show(true);
			}
		}
		else
		{
			nuiMain.GameText(true, "over", 1.0f);
			ClaySoundManager.Inst.Play("GameOver");
			if(!nuiResult.IsShow())
			{
				nuiResult.Show(true, 0f, 1.0f);
			}
		}
	}
	
	public int GetShootClayCount()
	{
		return ShootClay.Count;
	}
	
	public void Clear_ShootClay()
	{
		foreach(Clay clay in ShootClay)
		{
			clay.HideClay();
		}
		ShootClay.Clear();
	}
	
	public void AddLeftClay(Clay _clay)
	{
		if(_clay.enabled == false)
		{
			_clay.enabled = true;
			_clay.Shoot(_ClayShooter.LEFT_SHOOTER, this);
			ShootClay.Add(_clay);
			if(leftAimed.target == null)
			{
				RefreshTarget(leftAimed);
			}
			
			if( _clay.objInfo.prefabName == "Duck" ) _clay.transform.localRotation = Quaternion.Euler(0, 180, 0);
		}
	}
	
	public void AddRightClay(Clay _clay)
	{
		if(_clay.enabled == false)
		{
			_clay.enabled = true;
			_clay.Shoot(_ClayShooter.RIGHT_SHOOTER, this);
			ShootClay.Add(_clay);
			if(rightAimed.target == null)
			{
				RefreshTarget(rightAimed);
			}
		}
	}
	
	private IEnumerator FireLeftEffect()
	{
		ClaySoundManager.Inst.Play("ShutArrow");
		yield return null;
		Vector3 PlayerEffectPos      = new Vector3(-60.0f, -130.0f, -50.0f);
		Vector3 PlayerEffectDir      = (new Vector3(PlayerEffectPos.x - 1.0f, PlayerEffectPos.y + 1.0f, PlayerEffectPos.z) - PlayerEffectPos).normalized;
		Vector3 PlayerToAimedDir   = (new Vector3(leftAimed.transform.localPosition.x, leftAimed.transform.localPosition.y, PlayerEffectPos.z) - PlayerEffectPos).normalized;
		Transform trEffect                  = PoolEffect.Spawn(PoolEffect.prefabs["Fire"], PlayerEffectPos, Quaternion.Euler(0.0f, 0.0f, 0.0f));
		trEffect.localRotation = Quaternion.Euler(0, 180, 0)
			* Quaternion.AngleAxis(Mathf.Clamp(Vector3.Angle(PlayerEffectDir, PlayerToAimedDir), 0.0f, 30.0f),
					new Vector3(0.0f, 0.0f, (Vector3.Cross(PlayerEffectDir, PlayerToAimedDir).z < 0.0f ? 1 : -1)));
		tk2dSpriteAnimator com         = trEffect.GetComponent<tk2dSpriteAnimator>();
		
		com.Play("ArrowFx");

		
		yield return null;
		leftAimed.FireEffect();
		yield return null;
		if(character != null)
		{
			character.PlayLeftShoot();
		}
	}
	
	public void FireLeft(GameObject obj)
	{
		if(!bGamePlay)
			return;

		Coroutine coroutine = StartCoroutine(FireLeftEffect());
		bool isHit = false;
		Clay clay = leftAimed.target;
		float nLength = 101;
		eHit nHit = eHit.Miss;
	
		if(clay != null)
		{
			nLength = Mathf.Abs(leftAimed.transform.localPosition.x - clay.tf.localPosition.x);
			nHit = GetHit(nLength);
			if(nHit != eHit.Miss)
			{
				isHit = true;
				clay.Hit(nHit);
				if(clay.nHp == 0)
				{
					#if UNITY_EDITOR
					if(bDebugInfo)DebugConsole.Log(" Create Effect FireLeft nLength================ > "+ nLength, true);
					#endif
					
					bool bRemove = ShootClay.Remove(clay);
					#if UNITY_EDITOR
					if(bDebugInfo)DebugConsole.Log(" Create Effect FireLeft ShootClay Remove()=  "+ bRemove, true);
					#endif
					leftAimed.target = null;
					leftAimedPos.y = clay.transform.localPosition.y;
					leftAimed.transform.localPosition = leftAimedPos;
				}
				else
				{
					#if UNITY_EDITOR
					if(bDebugInfo)DebugConsole.Log(" Create hit FireLeft RefreshTarget()= "+ clay.nHp, true);
					#endif
				}	
			}
		}
		else
		{
			#if UNITY_EDITOR
			if(bDebugInfo)DebugConsole.Log(" Create NoTarget() FireLeft RefreshTarget()", true);
			#endif
			if(!isHit)
			{
				if(!IsFever())
				{
					ClayCombo(false);
				}
			}
			return;
		}

		for(int i = ShootClay.Count-1; i >= 0 ; i--)
		{
			clay = ShootClay[i];
			if(clay == leftAimed.target)
				continue;		
			
			if(clay.targetAimed != leftAimed)
				continue;

			nLength = Vector3.Distance(clay.transform.localPosition, leftAimed.transform.localPosition);
			nLength = Mathf.Abs(nLength);

			nHit = GetHit(nLength);
			if(nHit != eHit.Miss)
			{
				isHit = true;
				
				clay.Hit(nHit);
				if(clay.nHp == 0)
				{
					#if UNITY_EDITOR
					if(bDebugInfo)DebugConsole.Log("Forach nHp ==0 targetAimed leftAimed. Hit cx=  "+ i.ToString(), true);
					#endif
					ShootClay.RemoveAt(i);
				}
			}
		}

		if(!isHit)
		{
			if(!IsFever())
			{
				ClayCombo(false);
			}
		}
	}
	
	private IEnumerator FireRightEffect()
	{
		ClaySoundManager.Inst.Play("ShutArrow");
		yield return null;
		Vector3 PlayerEffectPos      = new Vector3(80.0f, -130.0f, -50.0f);
		Vector3 PlayerEffectDir      = (new Vector3(PlayerEffectPos.x + 1.0f, PlayerEffectPos.y + 1.0f, PlayerEffectPos.z) - PlayerEffectPos).normalized;
		Vector3 PlayerToAimedDir = (new Vector3(rightAimed.transform.localPosition.x, rightAimed.transform.localPosition.y, PlayerEffectPos.z) - PlayerEffectPos).normalized;
		Transform trEffect                 = PoolEffect.Spawn(PoolEffect.prefabs["Fire"], PlayerEffectPos, Quaternion.Euler(0.0f, 0.0f, 0.0f));
		trEffect.localRotation				    = Quaternion.AngleAxis(Mathf.Clamp(Vector3.Angle(PlayerEffectDir, PlayerToAimedDir), 0.0f, 30.0f),
				new Vector3(0.0f, 0.0f, (Vector3.Cross(PlayerEffectDir, PlayerToAimedDir).z > 0.0f ? 1 : -1)));
		tk2dSpriteAnimator com         = trEffect.GetComponent<tk2dSpriteAnimator>();
		
		com.Play("ArrowFx");
		
		yield return null;
		rightAimed.FireEffect();
		yield return null;
		if(character != null)
		{
			character.PlayRightShoot();
		}
	}
	
	public void FireRight(GameObject obj)
	{
		if(!bGamePlay)
			return;
		
		StartCoroutine(FireRightEffect());
		bool isHit = false;
		Clay clay = rightAimed.target;
		float nLength = 101;
		eHit nHit = eHit.Miss;
		
		if(clay != null)
		{
			nLength = Mathf.Abs(rightAimed.transform.localPosition.x - clay.tf.localPosition.x);
			nHit = GetHit(nLength);
			if(nHit != eHit.Miss)
			{
				isHit = true;
				
				clay.Hit(nHit);
				if(clay.nHp == 0)
				{
					#if UNITY_EDITOR
					if(bDebugInfo)DebugConsole.Log(" Create Effect FireRight nLength================ > "+ nLength, true);
					#endif
					
					bool bRemove = ShootClay.Remove(clay);
					#if UNITY_EDITOR
					if(bDebugInfo)DebugConsole.Log(" Create Effect FireRight ShootClay Remove()=  "+ bRemove, true);
					#endif
					rightAimed.target = null;
					rightAimedPos.y = clay.transform.localPosition.y;
					rightAimed.transform.localPosition = rightAimedPos;
				}
				else
				{
					#if UNITY_EDITOR
					if(bDebugInfo)DebugConsole.Log(" Create hit FireRight RefreshTarget()= "+ clay.nHp, true);
					#endif
				}
			}
		}
		else
		{
			#if UNITY_EDITOR
			if(bDebugInfo)DebugConsole.Log(" Create NoTarget() FireRight RefreshTarget()", true);
			#endif
			if(!isHit)
			{
				if(!IsFever())
				{
					ClayCombo(false);
				}
			}
			return;
		}
		
		for(int i = ShootClay.Count-1; i >= 0 ; i--)
		{
			clay = ShootClay[i];
			if(clay == rightAimed.target)
				continue;		

			if(clay.targetAimed != rightAimed)
				continue;

			nLength = Vector3.Distance(clay.transform.localPosition, rightAimed.transform.localPosition);
			nLength = Mathf.Abs(nLength);
			
			nHit = GetHit(nLength);
			if(nHit != eHit.Miss)
			{
				isHit = true;
				
				clay.Hit(nHit);
				if(clay.nHp == 0)
				{
					#if UNITY_EDITOR
					if(bDebugInfo)DebugConsole.Log("Forach nHp ==0 targetAimed leftAimed. Hit cx=  "+ i.ToString(), true);
					#endif
					ShootClay.RemoveAt(i);
				}
			}
		}
		
		if(!isHit)
		{
			if(!IsFever())
			{
				ClayCombo(false);
			}
		}
	}
	
	public void Dynamite()
	{
		#if UNITY_EDITOR				
		if(bDebugInfo)DebugConsole.Log("Use Dynamite  " , true);
		#endif
		if(ClayState.Inst.gameData.dynamiteCount <= 0)
		{
			return; 
		}
		ClayState.Inst.gameData.dynamiteCount--;
		
		Transform effect = null;
		effect = PoolEffect.Spawn(PoolEffect.prefabs["Fire"], new Vector3(0, 0, -60), Quaternion.identity);
		EffectDeSpawn com = effect.GetComponent<EffectDeSpawn>();
		com.Effect_Dynamite();
		
		foreach(Clay clay in ShootClay)
		{
			clay.Dynamite();
		}		
		ShootClay.Clear();

		leftAimed.target = null;
		rightAimed.target = null;
	}
	
	public void RefreshTarget(Aimed _Aimed)
	{
		float nLength = 1000.0f;
		Clay targetClay = null;
		float nYpos = 1000.0f;
		for(int i = ShootClay.Count-1; i >= 0 ; i--)
		{
			Clay clay = ShootClay[i];
			if(_Aimed == clay.targetAimed)
			{
				//바닥에 떨어진 상황에서또는 sleep 상태에서 Target 이 되지 않도록 처리
				float crossPointY = _Aimed.GetCrossPointY(clay);	
				if(crossPointY > -400.0f)
				{
					nYpos	= Mathf.Abs(_Aimed.transform.localPosition.x - clay.tf.localPosition.x);
				}
				else
				{
					continue;
				}
			}
			else
			{
				continue;
			}

			if(nLength > nYpos)
			{
				if(clay.tf.localPosition.y > -400.0f)
				{
					nLength		= nYpos;
					targetClay	= clay;				// - 현재 위치에서 가장 가까운 놈 찾기
				}
			}
		}

		if(targetClay != null) 
		{
			_Aimed.SetTarget(targetClay);
		}
		else
		{
			_Aimed.target = null;
		}
	}
	
	public void ReleaseClay(Clay _releaseClay)
	{	
		bool test = ShootClay.Remove(_releaseClay);
	}
	
	IEnumerator DamageEffect()
	{
		DamageObject.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		DamageObject.SetActive(false);
	}

	public void AddChance()
	{ 
		FeverChance +=  gameSetting.fIncreaseSpecialGauge;
	}
	
	public float FeverChance
	{
		get
		{
			return ClayState.Inst.gameData.feverChance;
		}
		set
		{
			if(!clayShooter.IsFever())
			{
				ClayState.Inst.gameData.feverChance = value;
				
				if(value < 0.0f)
				{
					ClayState.Inst.gameData.feverChance = 0.0f;
				}
				if(value >= 100.0f)
				{
					ClayState.Inst.gameData.feverChance = 100.0f;
					clayShooter.StartFever();
					#if UNITY_EDITOR				
					if(bDebugInfo)DebugConsole.Log("Start Fever Mode" , true);
					#endif
				}
				nuiMain.FeverUp();
			}
		}
	}

	public void Damage(int damage)
	{
		Hp -= damage;
		
		StartCoroutine(DamageEffect());
		ClaySoundManager.Inst.Play("Damage");
	}

	public int Hp
	{
		get
		{
			return ClayState.Inst.gameData.hp;
		}
		set
		{
			ClayState.Inst.gameData.hp = value;
			
			if(value <= 0)
			{
				ClayState.Inst.gameData.hp = 0;
				
				if(bGamePlay)
				{
					GameEndResult(false);
				}
				else 
				{ 
					#if UNITY_EDITOR
					if(bDebugInfo)DebugConsole.Log(" Cur Game was Stoped .."+bGamePlay , true);
					#endif
				}
			}
			
			if(value >= ClayState.Inst.gameData.maxHp)
			{
				ClayState.Inst.gameData.hp = ClayState.Inst.gameData.maxHp;
			}
			nuiMain.UpdateHp();
		}
	}
	
	public void ClayCombo(bool bCombo)
	{
		if(bCombo)
		{
			nComboCount++;
			nuiMain.SetCombo(nComboCount);
			if(nComboCount ==  gameSetting.nMultiCount)
			{
				clayReward.ActiveRewardEffect(_eMissionQuest.BROADDOG);
				ClayState.Inst.gameData.comboScore += (int)(nComboCount * gameSetting.fMultiply);
			}
			else if(nComboCount > gameSetting.nMultiCount)
			{
				ClayState.Inst.gameData.comboScore += (int)(nComboCount * gameSetting.fMultiply);
			}
		}
		else
		{
			clayReward.DeActiveRewardEffect(_eMissionQuest.BROADDOG);
			if(nComboCount != 0)
			{
				nComboCount = 0;
				nuiMain.SetCombo(nComboCount);
			}
		}
	}
	
	public void ClayHit(eHit _hit)
	{
		#if UNITY_EDITOR	
		if(bDebugInfo)DebugConsole.Log("Clay hit result is : " + "[" +(int)_hit+"]" + _hit.ToString(), true);
		#endif
	}
	
	public eHit GetHit(float _length)
	{
		eHit eHit = eHit.Miss;

		if(clayBuffMgr.smallAimed.IsActive())
		{
			if(_length <= fAimedSize)
			{
				eHit = eHit.Normal;
			}
			else
			{
				eHit = eHit.Miss;
			}
		}
		else if(_length <= fAimedSize * 0.25f)
		{
			eHit = eHit.Perfect;
		}
		else if(_length <= fAimedSize * 0.50f)
		{
			eHit = eHit.Great;
		}
		else if(_length <= fAimedSize * 0.75f)
		{
			eHit = eHit.Good;
		}
		else if(_length <= fAimedSize)
		{
			eHit = eHit.Normal;
		}
		else
		{
			eHit = eHit.Miss;
		}
		
		return eHit;
	}
	
	public bool IsFever()
	{
		return clayShooter.IsFever();
	}
	public void ClaySmallAimed(bool bStart)
	{

		if(bStart)
		{
			fAimedSize = 30;
			leftAimed.SetAimedScale(0.55f);
			rightAimed.SetAimedScale(0.55f);
		}
		else
		{
			fAimedSize = 100;
			leftAimed.SetAimedScale(1.0f);
			rightAimed.SetAimedScale(1.0f);
		}
	}
	
	public void ChangeTarget(bool Start)
	{
		if(Start)
		{
			Transform effect = PoolEffect.Spawn(PoolEffect.prefabs["AniGameFx"], leftAimed.transform.localPosition + new Vector3(0, 0, -10), Quaternion.identity);
			EffectDeSpawn com = effect.GetComponent<EffectDeSpawn>();
			com.Effect_MoveTarget(rightAimed.transform.position);
			
			effect = PoolEffect.Spawn(PoolEffect.prefabs["AniGameFx"], rightAimed.transform.localPosition + new Vector3(0, 0, -10), Quaternion.identity);
			com = effect.GetComponent<EffectDeSpawn>();
			com.Effect_MoveTarget(leftAimed.transform.position);
			
			leftAimed.SetColor(Color.red);
			rightAimed.SetColor(Color.red);
		}
		else
		{
			leftAimed.SetColor(Color.white);
			rightAimed.SetColor(Color.white);
		}
	}
	
	public bool AddBuff(eBuff _buff, GameObject targetObj)
	{
		return clayBuffMgr.AddBuff(_buff, targetObj);
	}
	
}
