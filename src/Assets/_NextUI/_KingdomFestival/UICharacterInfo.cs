/*
 * Shows the child's four ability stats and, from them, the reward level and reward icons for the
 * two festival games. SetCharacterStat turns the stats into a base score plus a bonus for each
 * game and looks up a reward entry by score in ClayPMMBene. It fills reward buttons 0–3 for
 * PangPang and 4–7 for Sesese, and stores the tooltip text that the eight click handlers show.
 * InitPangPangReward and InitSeseseReward send the same lookup to Managers.kingdomFestival.
 * StartInit wires the buttons, and the level button follows whichever game UIKFRanking has
 * selected.
 */
using UnityEngine;

public class UICharacterInfo : MonoBehaviour 
{	
	public	UILabel[]				txt_Stat;
	public	UIButton[]				bt_Reward;
	public	UISprite[]				spr_Reward;
	/// <summary>
	/// Tooltip text for each of the eight reward buttons, using the same index as bt_Reward and
	/// spr_Reward.
	/// </summary>
	private	string[]				strRewardDescription = new string[8];
	
	public	UIButton				bt_Level;
	public	UILabel					txt_Level;
	
	public	CharacterCustomizingEx	characterCustomizingEx;
	public	UIKFToolTip				uiTooltip;
	
	public	ClayPMMBene				clayPMMBene;
	
	public	UIKFRanking				uiRanking;
	public	UIRewardLevelInfo		uiRewardLevelInfo;

	/// <summary>
	/// Holds the last stat sum and each game's bonus for OnLevel. Each level is the wIndex of the
	/// entry found by score, or 1 when no entry is found.
	/// </summary>
	int	basicScore;
	int	pangpang_AddScore;
	int	pangpang_Level;
	
	int	Sesese_AddScore;
	int	Sesese_Level;

	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// Binds the eight reward buttons and the level button, fills the stats from family data and
	/// starts the character model. It then hides the level button, which SetCharacterStat may have
	/// shown.
	/// </summary>
	public void StartInit()
	{
		EventDelegate.Set(bt_Reward[0].onClick, OnReward1);
		EventDelegate.Set(bt_Reward[1].onClick, OnReward2);
		EventDelegate.Set(bt_Reward[2].onClick, OnReward3);
		EventDelegate.Set(bt_Reward[3].onClick, OnReward4);
		EventDelegate.Set(bt_Reward[4].onClick, OnReward5);
		EventDelegate.Set(bt_Reward[5].onClick, OnReward6);
		EventDelegate.Set(bt_Reward[6].onClick, OnReward7);
		EventDelegate.Set(bt_Reward[7].onClick, OnReward8);
		
		
		EventDelegate.Set( bt_Level.onClick, OnLevel );
		

		SetMyCharacterInfo();	

		characterCustomizingEx.StartCreateCharacter();

		HideLevel();
	}
	
	public void SetMyCharacterInfo()
	{
		// Each ability is cast to short before display. Any exception while reading them is
		// swallowed, which leaves the stats and rewards as they were.
		try
		{
			short	warrior = (short)Managers.FamilyData.child.ability.GetAbility((int)ABILITY_TYPE.WARRIOR);
			short	magic = (short)Managers.FamilyData.child.ability.GetAbility((int)ABILITY_TYPE.MAGIC);
			short	social = (short)Managers.FamilyData.child.ability.GetAbility((int)ABILITY_TYPE.SOCIAL);
			short	housework = (short)Managers.FamilyData.child.ability.GetAbility((int)ABILITY_TYPE.HOUSEWORK);
			
			SetCharacterStat( warrior, magic, social, housework );
		}
		catch( System.Exception )
		{
			
		}
	}

	
	void OnChangeLevel()
	{
		// Treats the typed text as a wIndex. An empty field or an unknown index changes nothing,
		// and int.Parse throws on text that is not a number.
		if( UIInput.current.value.ToString().Length < 1 )
			return;
		
		int level = int.Parse(UIInput.current.value);
		
		_FestivalRewardInfo	festivalInfo = clayPMMBene.GetPMMBeneInfo( level );
		
		if( festivalInfo == null )
			return;
		
		
		// The entry's wScroe goes through the same score lookup used for the stats, both for
		// display and for the manager. With neither game selected, both games are updated and the
		// level button is left alone.
		if( uiRanking.GetSelectIndex() == (int)eKFGAME.PANGPANG )
		{
			SetPangPangRewardInfo( festivalInfo.wScroe );
			ShowLevel();
			
			InitPangPangReward( festivalInfo.wScroe );
		}
		else if( uiRanking.GetSelectIndex() == (int)eKFGAME.SESESE )
		{
			SetSeSeSeRewardInfo( festivalInfo.wScroe);	
			ShowLevel();
			
			InitSeseseReward( festivalInfo.wScroe );	
		}	
		else
		{
			SetPangPangRewardInfo( festivalInfo.wScroe );
			InitPangPangReward( festivalInfo.wScroe );
			SetSeSeSeRewardInfo( festivalInfo.wScroe);
			InitSeseseReward( festivalInfo.wScroe );
		}
	}
	
	public void SetCharacterStat( int nWarrior, int nMagic, int nSocial, int nHousework )
	{
		txt_Stat[0].text = string.Format("{0:N0}", nWarrior);
		txt_Stat[1].text = string.Format("{0:N0}", nMagic);
		txt_Stat[2].text = string.Format("{0:N0}", nSocial);
		txt_Stat[3].text = string.Format("{0:N0}", nHousework);

		// The base score is the plain sum, and each game adds half of two stats, each rounded on
		// its own. Mathf.RoundToInt rounds .5 to the even integer, so warrior 5 and magic 7 give 2
		// + 4 = 6 extra for PangPang.
		basicScore = nWarrior + nMagic + nSocial + nHousework;
		pangpang_AddScore = Mathf.RoundToInt( nWarrior * 0.5f ) + Mathf.RoundToInt( nMagic * 0.5f );
		Sesese_AddScore = Mathf.RoundToInt( nSocial * 0.5f ) + Mathf.RoundToInt( nHousework * 0.5f );
		
		SetPangPangRewardInfo(basicScore + pangpang_AddScore);
		SetSeSeSeRewardInfo(basicScore + Sesese_AddScore);	
		
		ShowLevel();
	}
	
	
	private void SetPangPangRewardInfo( int score )
	{
		// All four PangPang slots start disabled and hidden, so a lower level does not keep icons
		// from a higher one.
		bt_Reward[0].isEnabled = false;
		bt_Reward[1].isEnabled = false;
		bt_Reward[2].isEnabled = false;
		bt_Reward[3].isEnabled = false;
		spr_Reward[0].gameObject.SetActive(false);
		spr_Reward[1].gameObject.SetActive(false);
		spr_Reward[2].gameObject.SetActive(false);
		spr_Reward[3].gameObject.SetActive(false);
		
		_FestivalRewardInfo	festivalInfo = clayPMMBene.GetPMMBoneInfoPMOScore( score );
		if( festivalInfo != null )
		{
			pangpang_Level = festivalInfo.wIndex;
			
			foreach( _FestivalReward rew in festivalInfo.lstOptions )
			{
				// Options with value 0 show nothing. Types 5 to 8 each own a fixed slot from 0 to
				// 3, and the value picks the sprite; for example, type 6 with value 3 gives
				// iconCombo3.
				if( rew.byOptVal == 0 )
					continue;
				
				if( rew.byOpttyp == 5 )
				{
					strRewardDescription[0] = rew.szName + "\n" + string.Format( StringDefine.Get(174),rew.byOptVal );
					bt_Reward[0].isEnabled = true;
					spr_Reward[0].spriteName = "iconStage" + rew.byOptVal.ToString();
					spr_Reward[0].gameObject.SetActive(true);
				}
				
				if( rew.byOpttyp == 6 )
				{
					strRewardDescription[1] = rew.szName + "\n" + string.Format( StringDefine.Get(176),rew.byOptVal );
					bt_Reward[1].isEnabled = true;
					spr_Reward[1].spriteName = "iconCombo" + rew.byOptVal.ToString();
					spr_Reward[1].gameObject.SetActive(true);
				}
				
				if( rew.byOpttyp == 7 )
				{
					strRewardDescription[2] = rew.szName + "\n" + string.Format( StringDefine.Get(176), rew.byOptVal );
					bt_Reward[2].isEnabled = true;
					spr_Reward[2].spriteName = "iconPerfect" + rew.byOptVal.ToString();
					spr_Reward[2].gameObject.SetActive(true);
				}
				
				if( rew.byOpttyp == 8 )
				{
					strRewardDescription[3] = rew.szName + "\n" + string.Format( StringDefine.Get(174), rew.byOptVal );
					bt_Reward[3].isEnabled = true;
					spr_Reward[3].spriteName = "iconSpecial" + rew.byOptVal.ToString();
					spr_Reward[3].gameObject.SetActive(true);
				}
			}	
		}
		else
			pangpang_Level = 1;
	}
	
	private void SetSeSeSeRewardInfo( int score )
	{
		bt_Reward[5].isEnabled = false;
		bt_Reward[4].isEnabled = false;
		bt_Reward[6].isEnabled = false;
		bt_Reward[7].isEnabled = false;
		spr_Reward[4].gameObject.SetActive(false);
		spr_Reward[5].gameObject.SetActive(false);
		spr_Reward[6].gameObject.SetActive(false);
		spr_Reward[7].gameObject.SetActive(false);
		
		_FestivalRewardInfo	festivalInfo = clayPMMBene.GetPMMBoneInfoPMOScore( score );
		if( festivalInfo != null )
		{
			Sesese_Level = festivalInfo.wIndex;
			
			// Sesese slots fill in option order from slot 4, not by type. The first shown option
			// of type 1 to 4 takes slot 4, whatever its type.
			int	idx = 4;
			
			foreach( _FestivalReward rew in festivalInfo.lstOptions )
			{
				if( rew.byOptVal == 0 )
					continue;
				
				if( rew.byOpttyp == 2 )
				{
					strRewardDescription[idx] = rew.szName + "\n" + string.Format( StringDefine.Get(176),rew.byOptVal );
					bt_Reward[idx].isEnabled = true;
					spr_Reward[idx].spriteName = "seIcon_ProbUp_" + rew.byOptVal.ToString();
					spr_Reward[idx].gameObject.SetActive(true);
					idx++;
				}
				
				if( rew.byOpttyp == 1 )
				{
					strRewardDescription[idx] = rew.szName + "\n" + string.Format( StringDefine.Get(175), rew.byOptVal );
					bt_Reward[idx].isEnabled = true;
					spr_Reward[idx].spriteName = "seIcon_SlotAdd_" + rew.byOptVal.ToString();
					spr_Reward[idx].gameObject.SetActive(true);
					idx++;
				}
				
				if( rew.byOpttyp == 3 )
				{
					strRewardDescription[idx] = rew.szName + "\n" + string.Format( StringDefine.Get(174),rew.byOptVal );
					bt_Reward[idx].isEnabled = true;
					spr_Reward[idx].spriteName = "seIcon_PlayTime_" + rew.byOptVal.ToString();
					spr_Reward[idx].gameObject.SetActive(true);
					idx++;
				}
				
				if( rew.byOpttyp == 4 )
				{
					strRewardDescription[idx] = rew.szName + "\n" + string.Format( StringDefine.Get(176),rew.byOptVal );
					bt_Reward[idx].isEnabled = true;
					spr_Reward[idx].spriteName = "seIcon_ScoreAdd_" + rew.byOptVal.ToString();
					spr_Reward[idx].gameObject.SetActive(true);
					idx++;
				}
			}
		}
		else
			Sesese_Level = 1;
	}
	
	
	/// <summary>
	/// Shows the level of the selected game. With any other selection the button keeps its current
	/// state.
	/// </summary>
	public void ShowLevel()
	{
		if( uiRanking.GetSelectIndex() ==  (int)eKFGAME.PANGPANG )
		{
			bt_Level.gameObject.SetActive(true);
			txt_Level.text = pangpang_Level.ToString();
		}
		else if( uiRanking.GetSelectIndex() ==  (int)eKFGAME.SESESE )
		{
			bt_Level.gameObject.SetActive(true);
			txt_Level.text = Sesese_Level.ToString();
		}
	}
	
	
	public void HideLevel()
	{
		bt_Level.gameObject.SetActive(false);
	}
	
	
	void OnReward1()
	{
		uiTooltip.ShowToolTip( strRewardDescription[0] );
	}
	
	void OnReward2()
	{
		uiTooltip.ShowToolTip( strRewardDescription[1] );
	}
	
	void OnReward3()
	{
		uiTooltip.ShowToolTip( strRewardDescription[2] );
	}
	
	void OnReward4()
	{
		uiTooltip.ShowToolTip( strRewardDescription[3] );
	}
	
	void OnReward5()
	{
		uiTooltip.ShowToolTip( strRewardDescription[4] );
	}
	
	void OnReward6()
	{
		uiTooltip.ShowToolTip( strRewardDescription[5] );
	}
	
	void OnReward7()
	{
		uiTooltip.ShowToolTip( strRewardDescription[6] );
	}
	
	void OnReward8()
	{
		uiTooltip.ShowToolTip( strRewardDescription[7] );
	}
	
	/// <summary>
	/// Opens the level detail panel with the stored base score, bonus and level of the selected
	/// game. With neither game selected, the panel opens without new data.
	/// </summary>
	void OnLevel()
	{		
		uiRewardLevelInfo.Show( true );
		
		if( uiRanking.GetSelectIndex() ==  (int)eKFGAME.PANGPANG )
		{
			uiRewardLevelInfo.SetRewardLevelInfo( eKFGAME.PANGPANG, basicScore, pangpang_AddScore, pangpang_Level ); 
		}
		else if( uiRanking.GetSelectIndex() ==  (int)eKFGAME.SESESE )
		{
			uiRewardLevelInfo.SetRewardLevelInfo( eKFGAME.SESESE, basicScore, Sesese_AddScore, Sesese_Level ); 
		}
		
	}
	
	void OnDragStart()
	{
	}
	
	void OnDrag( Vector2 delta )
	{
	}

	void OnDragEnd()
	{
	}

	/// <summary>
	/// Records the score on game slot 0 before the lookup; if no entry is found, the index and
	/// option values stay as they were. Otherwise optType5 to optType8 are reset to 0 and then set
	/// from the entry, and a later option of the same type overwrites an earlier one.
	/// </summary>
	public void InitPangPangReward( int score )
	{		
		Managers.kingdomFestival.game[0].rewordScore = score;
		
		_FestivalRewardInfo	festivalInfo = clayPMMBene.GetPMMBoneInfoPMOScore( score );
		if( festivalInfo != null )
		{
			Managers.kingdomFestival.game[0].rewordIndex = festivalInfo.wIndex;
			
			Managers.kingdomFestival.optType5 = 0;
			Managers.kingdomFestival.optType6 = 0;
			Managers.kingdomFestival.optType7 = 0;
			Managers.kingdomFestival.optType8 = 0;			
			
			foreach( _FestivalReward rew in festivalInfo.lstOptions )
			{
				if( rew.byOptVal == 0 )
					continue;
				
				if( rew.byOpttyp == 5 )
				{
					Managers.kingdomFestival.optType5 = rew.byOptVal;
				}
				
				if( rew.byOpttyp == 6 )
				{
					Managers.kingdomFestival.optType6 = rew.byOptVal;
				}
				
				if( rew.byOpttyp == 7 )
				{
					Managers.kingdomFestival.optType7 = rew.byOptVal;
				}
				
				if( rew.byOpttyp == 8 )
				{
					Managers.kingdomFestival.optType8 = rew.byOptVal;
				}				
			}	
		}
		else
			return;
	}
	
	/// <summary>
	/// Works like InitPangPangReward, but for game slot 1 and option types 1 to 4.
	/// </summary>
	public void InitSeseseReward( int score )
	{
		Managers.kingdomFestival.game[1].rewordScore = score;
		
		_FestivalRewardInfo	festivalInfo = clayPMMBene.GetPMMBoneInfoPMOScore( score );
		if( festivalInfo != null )
		{
			Managers.kingdomFestival.game[1].rewordIndex = festivalInfo.wIndex;
			
			Managers.kingdomFestival.optType1 = 0;
			Managers.kingdomFestival.optType2 = 0;
			Managers.kingdomFestival.optType3 = 0;
			Managers.kingdomFestival.optType4 = 0;			
			
			foreach( _FestivalReward rew in festivalInfo.lstOptions )
			{
				if( rew.byOptVal == 0 )
					continue;
				
				if( rew.byOpttyp == 1 )
				{
					Managers.kingdomFestival.optType1 = rew.byOptVal;
				}
				
				if( rew.byOpttyp == 2 )
				{
					Managers.kingdomFestival.optType2 = rew.byOptVal;
				}
				
				if( rew.byOpttyp == 3 )
				{
					Managers.kingdomFestival.optType3 = rew.byOptVal;
				}
				
				if( rew.byOpttyp == 4 )
				{
					Managers.kingdomFestival.optType4 = rew.byOptVal;
				}				
			}	
		}
		else
			return;
	}
}
