/*
 * One row in the festival athlete list. Init blanks the labels, the face and picture sprites and
 * hides the win and lose markers. SetAthlete stores the athlete and fills the face, name and lose
 * marker. SetRankingData then reads scores from that stored athlete, so SetAthlete must be called
 * first. Ids under 10000 show FestivalData.myFaceTex, polling SetChildFace every 0.5 seconds until
 * that texture exists. Other ids use a face sprite.
 */
using UnityEngine;


public class AthleteItem : MonoBehaviour
{
	public UISprite spriteBG;
	
	public UILabel labelRank;
	public UISprite spriteFace;
	public UITexture textureFace;
	public UILabel labelName;
	
	public GameObject goWin;
	public GameObject goLose;
	
	public UILabel labelScore1;
	public UILabel labelScore2;
	public UILabel labelScore3;
	
	public UISprite spritePicture;

	private	Athlete	athlete;

	[HideInInspector]
	public byte nDead = 0;

	[HideInInspector]
	public int	bitLine = 0;

	public void Init()
	{
		if ( labelName )
			labelName.text = string.Empty;
		
		if ( spriteFace )
			spriteFace.spriteName = string.Empty;
		
		if ( goWin )
			goWin.SetActive(false);
		
		if ( goLose )
			goLose.SetActive(false);
		
		if ( labelRank )
			labelRank.text = string.Empty;
		
		if ( labelScore1 )
			labelScore1.text = string.Empty;
		
		if ( labelScore2 )
			labelScore2.text = string.Empty;
		
		if ( labelScore3 )
			labelScore3.text = string.Empty;
		
		if ( spritePicture )
			spritePicture.spriteName = string.Empty;
	}

	public void SetAthlete( Athlete athlete )
	{
		this.athlete = athlete;

		// 캐릭터 페이스
		if ( athlete.id < 10000 )
		{
			if ( spriteFace )
				spriteFace.spriteName = string.Empty;
			
			if ( textureFace )
			{
				if(FestivalData.myFaceTex == null)
					InvokeRepeating("SetChildFace", 0.5f, 0.5f);
				else
					textureFace.mainTexture = FestivalData.myFaceTex;
					
				// Any nonzero dead value greys the face to 64,64,64.
				if ( athlete.dead == 0 )
					textureFace.color = Color.white;
				else
					textureFace.color = UICommon.Color( 64, 64, 64, 255 );
			}
		}
		else
		{
			if ( spriteFace )
			{
				textureFace.mainTexture = null;
				
				spriteFace.spriteName = athlete.faceName;
				
				if ( athlete.dead == 0 )
					spriteFace.color = Color.white;
				else
					spriteFace.color = UICommon.Color( 64, 64, 64, 255 );
			}
		}
		
		if ( goLose )
			goLose.SetActive( ( athlete.dead == 0 ? false : true ) );
		
		if ( labelName )
			labelName.text = athlete.name;

		nDead = athlete.dead;
	}

	public void SetRankingData( FestivalType festivalType, int rank )
	{
		if ( labelRank )
			labelRank.text = rank.ToString();
		
		// BATTLE and any type not listed show only the rank.
		switch ( festivalType )
		{
		case FestivalType.BATTLE:
			break;
		case FestivalType.PICTURE:
			if ( labelScore1 )
				labelScore1.text = athlete.score.ToString();
			
			if ( spritePicture )
				spritePicture.spriteName = string.Format( "UI_harvest_art0{0}", athlete.picIndex );
			break;
		case FestivalType.DANCE:
			if ( labelScore1 )
				labelScore1.text = athlete.score1.ToString();
			
			if ( labelScore2 )
				labelScore2.text = athlete.score2.ToString();
			
			if ( labelScore3 )
				labelScore3.text = athlete.score.ToString();
			break;
		case FestivalType.COOKING:
			if ( labelScore1 )
				labelScore1.text = athlete.title;

			if ( labelScore2 )
				labelScore2.text = athlete.score.ToString();
			break;
		}
	}

	public void SetChildFace()
	{
		if(FestivalData.myFaceTex == null) return;
		
		if(textureFace != null)
			textureFace.mainTexture = FestivalData.myFaceTex;
		
		if ( labelName )
			labelName.text = Managers.FamilyData.child.name;
		
		if ( spriteFace )
			spriteFace.spriteName = string.Empty;

		// Polling stops only here, after the texture is applied. While myFaceTex is null, the
		// early return keeps the repeat running.
		CancelInvoke("SetChildFace");
	}
}
