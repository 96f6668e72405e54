/*
 * Switches the festival panel to the subject that matches the child's festival type. FestivalStart
 * hides all four subject panels and picks one: index 0 to 3 for BATTLE, PICTURE, DANCE and
 * COOKING. It then loads and initialises that panel, resets the player's height and opens the
 * Festival_start dialog. The event and battle-end calls forward to the chosen subject, so
 * FestivalStart must have run first.
 */
using UnityEngine;

public class NGFestival : MonoBehaviour
{
	[HideInInspector]
	public UIFestivalSubject uiFestivalSubject = null;
	public UIFestivalSubject[] uiFestivalSubjects = new UIFestivalSubject[4];


	public void Show( bool bShow )
	{
		// Returns early when the state already matches, so SetActive is not called again.
		if(gameObject.activeSelf == bShow) return;

		gameObject.SetActive( bShow );
		
		if(!bShow) return;
	}
	
	public void FestivalStart( revPck_BattleNewState data )
	{
		foreach (UIFestivalSubject uiSubject in uiFestivalSubjects)
			uiSubject.gameObject.SetActive(false);

		FestivalData.festivalType = (FestivalType)Managers.FamilyData.child.festivalType;

		switch ( FestivalData.festivalType )
		{
		case FestivalType.BATTLE:
			uiFestivalSubject = uiFestivalSubjects[ 0 ];
			if(data!=null)
			FestivalData.savedPck = data;
			UIManager.Inst.ngBuff.bIsArmor = true;
			UIManager.Inst.ngBuff.Refresh(   );
			break;
		case FestivalType.PICTURE:  uiFestivalSubject = uiFestivalSubjects[ 1 ]; break;
		case FestivalType.DANCE:    uiFestivalSubject = uiFestivalSubjects[ 2 ]; break;
		case FestivalType.COOKING:  uiFestivalSubject = uiFestivalSubjects[ 3 ]; break;
		}
		
		if ( uiFestivalSubject != null )
		{
			// isRival is true when the child's festival type equals the rival's type.
			uiFestivalSubject.isRival = Managers.FamilyData.child.festivalType == Managers.FamilyData.child.festivalTypeRival;
			uiFestivalSubject.gameObject.SetActive(true);
			uiFestivalSubject.Load();
			uiFestivalSubject.Init();
		}
		
		// 게임시작할때 높이 국한 .. 퀘스트창 등등에 의해 영향받음
		EntityMyself	eMy = EntityMgr.Instance.GetEntityMySelf();
		
		if ( eMy.entityGO )
			EntityMgr.Instance.SetEntityHeight( eMy.entityGO, CharacterScale.MaxHeight, eMy.eScaleState, eMy.nBreastType );
		
		Managers.uiDialog.SetDialog( "Festival_start" );
	}
	
	public bool funcFestivalEvent(string strid)
	{
		return uiFestivalSubject.FestivalEvent(strid);
	}
	
	public void ParserFestivalBattleEnd(byte result)
    {
		uiFestivalSubject.FestivalBattleEnd(result);
    }
}	
