/*
 * Feeds clay targets to ClayShooting on a timed schedule for one stage. Play loads the stage, sets
 * the shooting speed and picks a random pattern. Update then spawns each pattern object once its
 * delay has passed, queues it left or right, and chains random patterns until the stage time runs
 * out, after which ClayShooter is told the stage ended. currentStageInfo is static, so it is
 * shared with the fever shooter.
 */
using UnityEngine;

public class ClayPigeonShooter : MonoBehaviour
{
    public static _ClayStageInfo	currentStageInfo = null;
	public _PatternInfo 	currentPatternInfo;
	
	protected bool 			bShooting;
	protected float			fPlayTime;
	private float			fStagePlayTime;
	
	protected int			nIndex = -1;
	
	protected SpawnPool		PoolClays;
	
	
	protected ClayShooting clayShooting;
	private ClayShooter clayShooter;
	private RandQueue randReword;
	
	private bool bonusTime;

	public ClayReward clayReward;
	
	public virtual void Start()
	{
		bShooting = false;
		PoolClays = PoolManager.Pools["Clays"];
		clayShooting = GetComponent<ClayShooting>();
		clayShooter = GetComponent<ClayShooter>();
		currentStageInfo = ClayPP_TableManager.Inst.GetStageInfo(0);
		currentPatternInfo = ClayPP_TableManager.Inst.GetPatternInfo(0);
		
		randReword = new RandQueue();
		randReword.CreateRand(0, 100, 1000);
	}
	
	public virtual void Update()
	{
		if( bShooting ) {
			fPlayTime += Time.deltaTime;
			fStagePlayTime += Time.deltaTime;
			
			// Each object's time is a delay after the previous one: with times 0.5 and 0.3 and 0.6
			// seconds elapsed, the first fires leaving 0.1 and the second waits. Entries with
			// objectIndex 0 only consume their delay.
			while( nIndex < currentPatternInfo.lstObject.Count )
			{
				_PatternObj patternObj = currentPatternInfo.lstObject[nIndex];
				if( patternObj.time <= fPlayTime )
				{
					if( patternObj.objectIndex == 0 )
					{
						nIndex++;
						fPlayTime -= patternObj.time;
						continue;
					}
					
					if( patternObj.shootPostion == SHOOT_POSITION.LEFT )
					{
						clayShooting.AddLeftClay( GetClay( patternObj ) );
					}
					else if( patternObj.shootPostion == SHOOT_POSITION.RIGHT )
					{
						clayShooting.AddRightClay( GetClay( patternObj ) );
					}
					nIndex++;
					fPlayTime -= patternObj.time;
				}
				else
				{
					break;	
				}
			}
			
			if( currentPatternInfo.lstObject.Count <= nIndex )
			{
                currentPatternInfo = GetRandPatternInfo();
                nIndex = 0;
		    }
		    
			// With a positive optType5, the stage runs that much longer as bonus time with the
			// reward effect shown: stagePlayTime 30 and optType5 10 end the stage at 40 seconds.
			if( bonusTime )
			{
				if( fStagePlayTime > currentStageInfo.stagePlayTime + Managers.kingdomFestival.optType5 ) 
				{
					clayReward.DeActiveRewardEffect( 0 );
					bShooting = false;
					clayShooter.OnEndStage( currentStageInfo.stageIndex );
				}
			}
			else
			{
				if( fStagePlayTime > currentStageInfo.stagePlayTime )
				{
					if( Managers.kingdomFestival.optType5 > 0 )
					{
						bonusTime = true;
						clayReward.ActiveRewardEffect( 0 );
					}
					else
					{
						bShooting = false;
						clayShooter.OnEndStage( currentStageInfo.stageIndex );
					}
				}
			}
		}
	}
	
	
	protected Clay GetClay( _PatternObj patternObj )
	{
		Transform	trans = null;
		
		_ObjectInfo objectInfo;
		// An objType on the pattern entry overrides its objectIndex when the object and prefab are
		// chosen.
		if( patternObj.objType != null )
		{
			objectInfo = ClayPP_TableManager.Inst.GetObjectinfo( patternObj.objType.ObjectIndex );
			
			trans = PoolClays.Spawn( PoolClays.prefabs[objectInfo.prefabName] );
		}
		else
		{
			objectInfo = ClayPP_TableManager.Inst.GetObjectinfo( patternObj.objectIndex );
			trans = PoolClays.Spawn( PoolClays.prefabs[objectInfo.prefabName] );
		}

		Clay clay = trans.GetComponent<Clay>();
		clay.SetObjectInfo( objectInfo, patternObj );
		clay.enabled = false;
		return clay;
	}
	
	public virtual void Play( int _StageIndex )
	{
		bShooting = true;

        currentStageInfo = ClayPP_TableManager.Inst.GetStageInfo(_StageIndex);

		clayShooting.speed = currentStageInfo.fStageTimeSpeed;
		
		currentPatternInfo = GetRandPatternInfo();
		nIndex = 0;
		fPlayTime = 0;
		fStagePlayTime = 0;
		bonusTime = false;
	}
	
	public void Stop()
	{
		bShooting = false;
	}
	
	public void Resume()
	{
		bShooting = true;
	}
	
	public bool IsShoot { get; set; }
	
	/// <summary>
	/// Picks uniformly from the stage's pattern list; Random.Range with ints excludes the upper
	/// bound, so each index drawn is valid for a non-empty list.
	/// </summary>
	protected virtual _PatternInfo GetRandPatternInfo()
	{
		int nRand = currentStageInfo.lstPatternList[Random.Range( 0, currentStageInfo.lstPatternList.Count ) ];
		return ClayPP_TableManager.Inst.GetPatternInfo(nRand);
	}
	
	public void GetNextStage()
	{
	}
	
	private void OnDestory()
	{
		currentStageInfo = null;
	}
}
