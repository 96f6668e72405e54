/*
 * Loads two festival reward tables from XML with TinyXmlReader and answers lookups on them.
 * ClayPMMBene keeps a list of reward levels, each with a score and a list of options, and finds a
 * level by index or by score. KfLastRewardTable splits each row into friend-count and ranking
 * bands and returns the first band that fits. Both load in Awake from the assigned TextAsset, so
 * their lists stay null until Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

public class ClayPMMBene : MonoBehaviour
{
	public	TextAsset	txt_PMMBeneTable	;
	private List<_FestivalRewardInfo>	lstPMMBone	;

	private void Awake()
	{
		LoadTable( txt_PMMBeneTable );
	}
	
	public _FestivalRewardInfo GetPMMBeneInfo( int index )
	{
		foreach( _FestivalRewardInfo info in lstPMMBone )
		{
			if( info.wIndex == index )
				return info;
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns the first entry, in load order, whose wScroe is strictly above score, or else the
	/// last entry; it returns null only when the list is empty. With scores 100, 200 and 300, a
	/// score of 150 gives the 200 entry, 100 also gives the 200 entry, and 400 gives the 300 entry.
	/// </summary>
	public _FestivalRewardInfo GetPMMBoneInfoPMOScore( int score )
	{
		_FestivalRewardInfo befor = null;
		foreach( _FestivalRewardInfo info in lstPMMBone )
		{
			befor = info;
			if( info.wScroe > score )
				return info;
		}
		
		return befor;
	}

	/// <summary>
	/// Clears each entry's options and then the list before parsing, so a reload replaces the table
	/// rather than adding to it. The list must already exist, as it does after Awake.
	/// </summary>
	public void ReLoad( TextAsset _TextAsset )
	{
		foreach( _FestivalRewardInfo info in lstPMMBone )
		{
			info.lstOptions.Clear();
		}
		
		
		lstPMMBone.Clear();
		
		LoadTable( _TextAsset );
	}

	public void LoadTable( TextAsset _TextAsset )
	{
		if( lstPMMBone == null )
			lstPMMBone = new List<_FestivalRewardInfo>();
		
		TinyXmlReader xReader = null;
		// On a Windows player the xml file beside the data folder is read even when an asset is
		// given. Elsewhere the asset is tried first, then the Android persistent-data copy, and
		// any other case leaves the list unchanged.
		if( Application.platform == RuntimePlatform.WindowsPlayer )
		{
			System.IO.StreamReader reader = new System.IO.StreamReader( Application.dataPath + "/../xml/PMMBene.xml" );			
			xReader = new TinyXmlReader( reader.ReadToEnd() );
		}
		else if( _TextAsset != null )
		{
			xReader = new TinyXmlReader(_TextAsset.text);
		}		
		else if( Application.platform == RuntimePlatform.Android )
		{
			System.IO.StreamReader reader = new System.IO.StreamReader( AssetBundleHelper.persistentDataPath + "/xml/PMMBene.xml" );			
			xReader = new TinyXmlReader( reader.ReadToEnd() );
		}
		else
		{
			return;
		}
		
		// These keep their values across options and entries, so an option with no type or value
		// attribute reuses the last one parsed.
		string str = string.Empty ;
		string optionName = string.Empty;
		int 	optionType = 0;
		int 	OptionValue = 0;
		
		while( xReader.Read() )
		{
			if( xReader.tagName == "Info"
				&& xReader.isOpeningTag )
			{
				_FestivalRewardInfo info = new _FestivalRewardInfo();
				str = xReader.GetAttribute("wIndex") ;							
				if( str != string.Empty )
					info.wIndex = int.Parse(str);			
				
				str = xReader.GetAttribute("wScroe") ;							
				if( str != string.Empty )
					info.wScroe = int.Parse(str);		

				// Options are numbered from 1 to 19, and parsing stops at the first missing
				// szName. An option whose type ends up as 0 is not added.
				for( int i = 1; i < 20; ++i )
				{
					str = xReader.GetAttribute("szName" + i.ToString() ) ;							
					if( str != string.Empty )
					{
						optionName = str ;     
					}
					else
						break;
					
					str = xReader.GetAttribute("byOpttyp" + i.ToString() ) ;							
					if( str != string.Empty )
						optionType = int.Parse(str);	
					
					str = xReader.GetAttribute("byOptVal" + i.ToString() ) ;				
					if( str != string.Empty )
						OptionValue = int.Parse(str);	
					
					if( optionType != 0 )
						info.lstOptions.Add( new _FestivalReward( optionName, optionType, OptionValue ) );					
				}
				
				lstPMMBone.Add( info );
			}
		}
	}
}

public class _LastRewardInfo
{
	public	int	wID;
	public	int	byFriendCount;
	public	int	byFriendRkMin;
	public	int	byFriendRkMax;
}


public class KfLastRewardTable : MonoBehaviour
{
	public	TextAsset	txt_LastReward	;
	private List<_LastRewardInfo>	lstLastReward	;
	
	private void Awake()
	{
		LoadTable( txt_LastReward );
	}
	
	
	/// <summary>
	/// A band matches when friendCount is at least byFriendCount and below byFriendCount + 5, and
	/// ranking lies between byFriendRkMin and byFriendRkMax inclusive. For example, byFriendCount
	/// 10 covers 10 to 14 friends.
	/// </summary>
	public _LastRewardInfo GetReward( int friendCount, int ranking )
	{
		foreach( _LastRewardInfo info in lstLastReward )
		{
			if( friendCount >= info.byFriendCount )
			{
				if( friendCount < (info.byFriendCount  + 5) )
				{
					if( ranking >= info.byFriendRkMin && ranking <= info.byFriendRkMax )
						return info;				
				}
			}
		}
		
		return null;
	}	

	/// <summary>
	/// Reads only from the asset, so with no asset nothing is loaded. Each Info row yields up to
	/// six bands that share the row's wID.
	/// </summary>
	public void LoadTable( TextAsset _TextAsset )
	{
		if( lstLastReward == null )
			lstLastReward = new List<_LastRewardInfo>();
		
		TinyXmlReader xReader = null;
		
		if( _TextAsset != null )
		{
			xReader = new TinyXmlReader(_TextAsset.text);
		}
		else
			return;
		
		string str = string.Empty ;
		
		// These carry over between rows. A row with no wID keeps the previous one (1 at first),
		// and a missing byFriendCountN repeats the previous count; a count of 0 skips that band.
		int wId = 1;
		int friendCount = 0;
		
		while( xReader.Read() )
		{
			if( xReader.tagName == "Info"
				&& xReader.isOpeningTag )
			{
				str = xReader.GetAttribute("wID");							
				if( str != string.Empty )
					wId = int.Parse(str);	
				
				for( int i = 1; i <= 6; ++i )
				{
					str = xReader.GetAttribute("byFriendCount" + i.ToString() );							
					if( str != string.Empty )
						friendCount = int.Parse(str);	

					if( friendCount == 0 )
						continue;
					
					_LastRewardInfo rewardInfo = new _LastRewardInfo();
					
					str = xReader.GetAttribute("byFriendRkMin" + i.ToString() );							
					if( str != string.Empty )
						rewardInfo.byFriendRkMin = int.Parse(str);	
					
					str = xReader.GetAttribute("byFriendRkMax" + i.ToString() );							
					if( str != string.Empty )
						rewardInfo.byFriendRkMax = int.Parse(str);	
					
					rewardInfo.wID = wId;
					rewardInfo.byFriendCount = friendCount;
					lstLastReward.Add( rewardInfo );
				}				
			}
		}
	}
}
