/*
 * Owns the four buffs of the clay shooting game and their visual, sound and gameplay side effects.
 * Start creates one BuffBase per buff with this manager as owner. AddBuff decides whether an
 * incoming buff takes hold or only cancels an opposing one, OnActiveBuff and OnStopBuff apply and
 * undo each buff's effects, and ClearBuff resets all of them at once.
 */
using UnityEngine;

public class ClayBuffMgr : MonoBehaviour
{
	public tk2dSpriteAnimator aniShield;
	public tk2dSprite sprGameBg;
	public UISprite sprStop;
	
	public BuffBase shield;
	public BuffBase cure;
	public BuffBase flash;
	public BuffBase smallAimed;
	
	public ClayBuffIcon buffAniShield;
	public ClayBuffIcon buffAniCure;
	
	NUIMain nuiMain;
	ClayShooting clayShooting;
	
	protected SpawnPool PoolEffect;
	

	// Use this for initialization
	void Start ()
	{
		// Set here so the shield object is hidden only after the ShieldClear clip has finished.
		aniShield.AnimationCompleted = CompleteShieldAni;
		sprStop.alpha = 0f;
		shield = new BuffBase( eBuff.SHIELD, this );
		cure = new BuffBase( eBuff.CURE, this );
		flash = new BuffBase( eBuff.FLASH, this );
		smallAimed = new BuffBase( eBuff.SMALLAIMED, this );
		
		nuiMain = GetComponent<NUIMain>();
		clayShooting = GetComponent<ClayShooting>();
		
		PoolEffect = PoolManager.Pools[ "Effect" ];
	}
	
	void Update ()
	{
		// Only flash and smallAimed advance with frame time; shield and cure are not ticked here.
		flash.Update( Time.deltaTime );
		smallAimed.Update( Time.deltaTime );
	}
	
	public void OnActiveBuff( eBuff buff )
	{
		switch( buff )
		{
		case eBuff.SHIELD:
			buffAniShield.PlayAni( ClayBuffIcon.eClayBuffAni.ACTIVE );
			aniShield.gameObject.SetActive( true );
			aniShield.Play( "Shield" );
			ClaySoundManager.Inst.Play( "Buff_Shield" );
			break;
		case eBuff.CURE:
			buffAniCure.PlayAni( ClayBuffIcon.eClayBuffAni.ACTIVE );
			break;
		// Flash swaps the button mode and the targets, dims the background to dark grey over one
		// second, and switches to the penalty loop unless perfect-time music is playing.
		case eBuff.FLASH:
			nuiMain.ChangeButton = true;
			clayShooting.ChangeTarget( true );
			TweenColorEx.Begin( sprGameBg.gameObject, 1f, new Color( 0.28f, 0.28f, 0.28f, 1f ) );
			if( !ClaySoundManager.Inst.IsPlay( "Bg_PerfactTime" ) )
			{
				ClaySoundManager.Inst.Stop( "Background" );
				// Avoids restarting the penalty loop when the other debuff has already started it.
				if( !ClaySoundManager.Inst.IsPlay( "bg_Penalty" ) )
				{
					ClaySoundManager.Inst.Play( "bg_Penalty", true );
				}
			}
			ClaySoundManager.Inst.Play( "Buff_Change_Aimed" );
			break;
		case eBuff.SMALLAIMED:
			clayShooting.ClaySmallAimed( true );
			if( !ClaySoundManager.Inst.IsPlay( "Bg_PerfactTime" ) )
			{
				ClaySoundManager.Inst.Stop( "Background" );
				if( !ClaySoundManager.Inst.IsPlay( "bg_Penalty" ) )
				{
					ClaySoundManager.Inst.Play( "bg_Penalty", true );
				}
			}
			ClaySoundManager.Inst.Play( "Buff_Small_Aimed" );
			break;
		}
	}
	
	public void OnStopBuff( eBuff buff, bool bForce )
	{
		switch( buff )
		{
		case eBuff.SHIELD:
			buffAniShield.PlayAni( ClayBuffIcon.eClayBuffAni.DEACTIVE );
			aniShield.Play( "ShieldClear" );
			ClaySoundManager.Inst.Play( "Buff_Shield_Cancel" );
			break;
		case eBuff.CURE:
			buffAniCure.PlayAni( ClayBuffIcon.eClayBuffAni.DEACTIVE );
			Transform trans = PoolEffect.Spawn( PoolEffect.prefabs[ "AniGameFx" ], new Vector3( -8f, -200f, -500f ), Quaternion.identity );
			EffectDeSpawn effSp = trans.GetComponent<EffectDeSpawn>();
			effSp.Play( "Cure" );
			break;
		case eBuff.FLASH:
			nuiMain.ChangeButton = false;
			clayShooting.ChangeTarget( false );
			if( !clayShooting.IsFever() )
				TweenColorEx.Begin( sprGameBg.gameObject, 1f, Color.white );
			ClaySoundManager.Inst.Play( "Buff_Cancel" );
			// The normal background loop returns at half volume only when smallAimed is also over
			// and perfect-time music is not playing; the SMALLAIMED case mirrors this with flash.
			if( !smallAimed.IsActive() )
			{
				if( !ClaySoundManager.Inst.IsPlay( "Bg_PerfactTime" ) )
				{
					ClaySoundManager.Inst.StopLoop();
					ClaySoundManager.Inst.Play( "Background", 0.5f, true );
				}
			}
			break;
		case eBuff.SMALLAIMED:
			clayShooting.ClaySmallAimed( false );
			ClaySoundManager.Inst.Play( "Buff_Cancel" );
			if( !flash.IsActive() )
			{
				if( !ClaySoundManager.Inst.IsPlay( "Bg_PerfactTime" ) )
				{
					ClaySoundManager.Inst.StopLoop();
					ClaySoundManager.Inst.Play( "Background", 0.5f, true );
				}
			}
			break;
		}
		if( bForce )
		{
			ShowBuffMessage( "txtBuffCancel" );
		}
	}
	
	/// <summary>
	/// Returns true when the buff takes effect and false when it is spent cancelling an opposing
	/// buff. For example, FLASH while cure is active stops cure and returns false, so flash is
	/// never set. BOMB returns true only when no shield was active; an active shield is stopped
	/// instead.
	/// </summary>
	public bool AddBuff( eBuff buff, GameObject targetObj )
	{
		switch( buff )
		{
		case eBuff.SHIELD:
			if( targetObj != null ) {
				buffAniShield.targetPosition = targetObj.transform.localPosition;
			} else {
				buffAniShield.targetPosition = Vector3.zero;
			}
			shield.SetActive( true );
			return true;
			
		case eBuff.CURE:
			// Cure picked up while a debuff runs clears flash and smallAimed with an effect burst,
			// and cure itself is not kept.
			if( flash.IsActive() || smallAimed.IsActive() )
			{
				if( flash.IsActive() )
					flash.Stop();
				
				if( smallAimed.IsActive() )
					smallAimed.Stop();
				
				Transform trans = PoolEffect.Spawn( PoolEffect.prefabs[ "AniGameFx" ], new Vector3( 0f, -200f, -500f ), Quaternion.identity );
				EffectDeSpawn effSp = trans.GetComponent<EffectDeSpawn>();
				effSp.Play( "Cure" );
			}
			else
			{
				if( targetObj != null ) {
					buffAniCure.targetPosition = targetObj.transform.localPosition;
				} else {
					buffAniCure.targetPosition = Vector3.zero;
				}
				cure.SetActive( true );
				return true;
			}
			break;
		case eBuff.FLASH:
			if( cure.IsActive() )
			{
				cure.Stop();
			}
			else
			{
				flash.SetActive( true );
				return true;
			}
			break;
		case eBuff.SMALLAIMED:
			if( cure.IsActive() ) {
				cure.Stop();
			}
			else {
				smallAimed.SetActive( true );
				return true;
			}
			break;
		case eBuff.BOMB:
			if( shield.IsActive() )
			{
				shield.Stop();
			}
			else
			{
				return true;
			}
			break;
		}
		return false;
	}
	
	/// <summary>
	/// Resets all four buffs and undoes the flash and smallAimed effects directly, tweening the
	/// background to white even during fever.
	/// </summary>
	public void ClearBuff()
	{
		shield.Clear();
		buffAniShield.Clear();
		aniShield.gameObject.SetActive( false );
		cure.Clear();
		buffAniCure.Clear();
		flash.Clear();
		nuiMain.ChangeButton = false;
		clayShooting.ChangeTarget( false );
		TweenColorEx.Begin( sprGameBg.gameObject, 1f, Color.white );
		smallAimed.Clear();
		clayShooting.ClaySmallAimed( false );
	}
	
	void CompleteShieldAni( tk2dSpriteAnimator aniMator, tk2dSpriteAnimationClip clip )
	{
		if( clip.name == "ShieldClear" )
			aniShield.gameObject.SetActive( false );
	}
	
	/// <summary>
	/// Shows the named sprite at full opacity, then fades it to invisible over 1.5 seconds.
	/// </summary>
	public void ShowBuffMessage( string sprName )
	{
		sprStop.spriteName = sprName;
		sprStop.alpha = 1f;
		TweenAlpha.Begin( sprStop.gameObject, 1.5f, 0f );
	}
}
