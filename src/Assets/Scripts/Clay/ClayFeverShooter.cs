/*
 * Fever-mode variant of the pattern shooter: it draws patterns from the current stage's fever list
 * and keeps firing them until stopped, with no stage timer and no skipping of objectIndex 0
 * entries.
 */
using UnityEngine;

public class ClayFeverShooter : ClayPigeonShooter {

	// Use this for initialization
	public override void Start () {
		bShooting = false;
		PoolClays = PoolManager.Pools["Clays"];
		clayShooting = GetComponent<ClayShooting>();
	}
	
	/// <summary>
	/// The stage index is ignored; the static currentStageInfo left by the last normal Play is
	/// used.
	/// </summary>
	public override void Play(int _StageIndex)
	{
		bShooting = true;
		
		currentPatternInfo = GetRandPatternInfo();
		nIndex = 0;
		fPlayTime = 0;
	}
	
	public override void Update () {
		if( bShooting ) {
			fPlayTime += Time.deltaTime;
			
			while( nIndex < currentPatternInfo.lstObject.Count )
			{
				_PatternObj patternObj = currentPatternInfo.lstObject[nIndex];
				if( patternObj.time <= fPlayTime )
				{
					if( patternObj.shootPostion == SHOOT_POSITION.LEFT )
					{
						clayShooting.AddLeftClay( GetClay( patternObj ) );
					}
					else if( patternObj.shootPostion == SHOOT_POSITION.RIGHT )
					{
						clayShooting.AddRightClay( GetClay( patternObj ) );
					}
					nIndex++;
					// Times are gaps from the previous object, so the elapsed value is reduced
					// rather than reset.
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
		}
	}
	
	protected override _PatternInfo GetRandPatternInfo()
	{
		int nRand = currentStageInfo.lstFeverPatternList[Random.Range( 0, currentStageInfo.lstFeverPatternList.Count ) ];
		return ClayPP_TableManager.Inst.GetPatternInfo( nRand );
	}
}
