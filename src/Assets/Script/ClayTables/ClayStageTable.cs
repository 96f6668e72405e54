/*
 * Loads stage settings from ClayStageTable XML into a list served by position. A Stage opening tag
 * starts a _ClayStageInfo with its defaults. Each PatternList and FeverPatternList tag inside it
 * adds one integer from its text content. The Stage closing tag appends the finished stage. Source
 * selection uses the same platform order as the other Clay tables.
 */
using UnityEngine;
using System.Collections.Generic;

public class _ClayStageInfo
{
	/// <summary>
	/// Defaults: stageIndex -1, play time 30, time speed 1 and fever time 16.
	/// </summary>
	public _ClayStageInfo()
	{
		stageIndex = -1;
		stagePlayTime = 30;
		fStageTimeSpeed = 1;
		fFeverTime = 16;
		lstPatternList = new List<int>();
		lstFeverPatternList = new List<int>();
	}

	public int stageIndex;
	public float stagePlayTime;
	public float fStageTimeSpeed;
	public float fFeverTime;
	public List<int> lstPatternList;
	public List<int> lstFeverPatternList;
}

public class ClayStageTable {
	
	List<_ClayStageInfo> lstStageInfo;

	public ClayStageTable()
	{
	}
	
    public _ClayStageInfo GetStageInfo(int index)
	{
		// The index is the position in document order, not stageIndex; negatives and positions
		// past the end return null.
		if(index < 0 || index >= lstStageInfo.Count) return null;
		return lstStageInfo[index] as _ClayStageInfo;
	}

    public void ReLoad(TextAsset _TextAsset)
    {
        // The old stages' pattern lists are cleared before the stages are dropped, so any caller
        // still holding a _ClayStageInfo sees empty lists afterwards.
        foreach (_ClayStageInfo Instance in lstStageInfo)
        {
            Instance.lstPatternList.Clear();
            Instance.lstFeverPatternList.Clear();
        }

        lstStageInfo.Clear();

        LoadTable(_TextAsset);
    }

	public void LoadTable(TextAsset _TextAsset)
	{
        if (lstStageInfo == null)
		    lstStageInfo = new List<_ClayStageInfo>();

		TinyXmlReader xmlReader = null;
		if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			System.IO.StreamReader sr = new System.IO.StreamReader(Application.dataPath + "/../xml/ClayStageTable.xml");
			xmlReader = new TinyXmlReader(sr.ReadToEnd());
		}
        else if (_TextAsset)
        {
            xmlReader = new TinyXmlReader(_TextAsset.text);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            System.IO.StreamReader sr = new System.IO.StreamReader(AssetBundleHelper.persistentDataPath + "/xml/ClayStageTable.xml");
            xmlReader = new TinyXmlReader(sr.ReadToEnd());
        }
        else
        {
            TextAsset doc = (TextAsset)Resources.Load("xml/ClayStageTable");
            xmlReader = new TinyXmlReader(doc.text);
        }

		_ClayStageInfo StageInfo = null;
        string strTemp = string.Empty;

		
		while (xmlReader.Read())
		{
			if(xmlReader.tagName == "Stage")
			{
				if(xmlReader.isOpeningTag)
				{
					StageInfo = new _ClayStageInfo();

					strTemp = xmlReader.GetAttribute("stageIndex");
                    if (strTemp != string.Empty) StageInfo.stageIndex = int.Parse(strTemp);

					strTemp = xmlReader.GetAttribute("stagePlayTime");
                    if (strTemp != string.Empty) StageInfo.stagePlayTime = float.Parse(strTemp, System.Globalization.CultureInfo.InvariantCulture);

					strTemp = xmlReader.GetAttribute("fStageTimeSpeed");
                    if (strTemp != string.Empty) StageInfo.fStageTimeSpeed = float.Parse(strTemp, System.Globalization.CultureInfo.InvariantCulture);

					strTemp = xmlReader.GetAttribute("fFeverTime");
					if(strTemp != string.Empty) StageInfo.fFeverTime = float.Parse( strTemp, System.Globalization.CultureInfo.InvariantCulture );
				}
				else
				{
					lstStageInfo.Add(StageInfo);
					StageInfo = null;
				}
			}
			
			if(xmlReader.tagName == "PatternList" && xmlReader.isOpeningTag)
			{
				// Each tag carries one index, e.g. <PatternList>3</PatternList> adds 3; several
				// tags build the list in document order, and they must sit inside a Stage.
				strTemp = xmlReader.content;
				if(strTemp != string.Empty) StageInfo.lstPatternList.Add( int.Parse( strTemp ) );
			}
			
			if(xmlReader.tagName == "FeverPatternList" && xmlReader.isOpeningTag)
			{
				strTemp = xmlReader.content;
				if(strTemp != string.Empty) StageInfo.lstFeverPatternList.Add( int.Parse( strTemp ) );
			}
		}
	}
}
