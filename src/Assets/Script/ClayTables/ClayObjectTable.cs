/*
 * Loads object definitions from ClayObjectTable XML into a list and serves them by position. The
 * source order matches the other Clay tables: on the Windows player, the loose file; otherwise the
 * given TextAsset; then, on Android, the persistent-data file; and last, Resources. Each opening
 * Object tag yields one _ObjectInfo appended in document order. GetObjectInfo's argument is
 * therefore the row's position, not its objectIndex attribute. ReLoad empties the list and loads
 * again from the given asset.
 */
using UnityEngine;
using System.Collections.Generic;

public class _ObjectInfo
{
	/// <summary>
	/// Values left when attributes are missing: objectIndex -1, and damage and combo-stop fields 0.
	/// </summary>
	public _ObjectInfo()
	{
		objectIndex = -1;
        nDamage = 0;
        nPassDamage = 0;
        bComboStop = 0;
        bPassComboStop = 0;
	}
	
	public int objectIndex;
	public string name;
	public string prefabName;
	public int hp;
    public int nDamage;
    public int nPassDamage;
	public int bComboStop;
    public int bPassComboStop;
	public int nBasicScore;
	public int nHitScore;
	public float fReactionTime;
	public int nPassScore;
	public string desc;	
	
};

public class ClayObjectTable {

	List<_ObjectInfo> lstObjectInfo;
	public ClayObjectTable()
	{
	}
	
	/// <summary>
	/// Out-of-range positions, including negatives, return null instead of throwing; with three
	/// rows, index 3 returns null.
	/// </summary>
	public _ObjectInfo GetObjectInfo(int index)
	{
		if(index < 0 || index >= lstObjectInfo.Count) return null;
		return lstObjectInfo[index] as _ObjectInfo;
	}

    public void ReLoad(TextAsset _TextAsset)
    {
        lstObjectInfo.Clear(); 
        LoadTable(_TextAsset);
    }

	public void LoadTable(TextAsset _TextAsset)
	{
        if (lstObjectInfo == null)
		    lstObjectInfo = new List<_ObjectInfo>();

        TinyXmlReader xmlReader = null;
		if (Application.platform == RuntimePlatform.WindowsPlayer)
		{
			System.IO.StreamReader sr = new System.IO.StreamReader(Application.dataPath + "/../xml/ClayObjectTable.xml");
			xmlReader = new TinyXmlReader(sr.ReadToEnd());
		}
        else if (_TextAsset != null)
        {
            xmlReader = new TinyXmlReader(_TextAsset.text);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            System.IO.StreamReader sr = new System.IO.StreamReader(AssetBundleHelper.persistentDataPath + "/xml/ClayObjectTable.xml");
            xmlReader = new TinyXmlReader(sr.ReadToEnd());
        }
        else
        {
            TextAsset doc = (TextAsset)Resources.Load("xml/ClayObjectTable");
            xmlReader = new TinyXmlReader(doc.text);
        }
		
		string strTemp = string.Empty;
		_ObjectInfo ObjectInfo;

		while (xmlReader.Read())
		{
			if(xmlReader.tagName == "Object" && xmlReader.isOpeningTag)
			{
				ObjectInfo = new _ObjectInfo();
				strTemp = xmlReader.GetAttribute("objectIndex");
				if(strTemp != string.Empty) ObjectInfo.objectIndex = int.Parse( strTemp );
				
				ObjectInfo.name = xmlReader.GetAttribute("name");
				// The prefab name comes from the attribute spelled with a leading underscore.
				ObjectInfo.prefabName = xmlReader.GetAttribute("_prefabName");
				
				strTemp = xmlReader.GetAttribute("hp");
				if(strTemp != string.Empty) ObjectInfo.hp = int.Parse( strTemp );

                strTemp = xmlReader.GetAttribute("nDamage");
                if (strTemp != string.Empty) ObjectInfo.nDamage = int.Parse(strTemp);
				
                strTemp = xmlReader.GetAttribute("nPassDamage");
                if (strTemp != string.Empty) ObjectInfo.nPassDamage = int.Parse(strTemp);
				
				strTemp = xmlReader.GetAttribute("bComboStop");
				// The combo-stop fields are ints parsed from the attribute text, so the document
				// has to hold numbers rather than true or false.
				if(strTemp != string.Empty) ObjectInfo.bComboStop = int.Parse( strTemp );
				
				strTemp = xmlReader.GetAttribute("bPassComboStop");
				if(strTemp != string.Empty) ObjectInfo.bPassComboStop = int.Parse( strTemp );
				
				strTemp = xmlReader.GetAttribute("nBasicScore");
				if(strTemp != string.Empty) ObjectInfo.nBasicScore = int.Parse( strTemp );

				strTemp = xmlReader.GetAttribute("nHitScore");
				if(strTemp != string.Empty) ObjectInfo.nHitScore = int.Parse( strTemp );
				
				strTemp = xmlReader.GetAttribute("fReactionTime");
				if(strTemp != string.Empty) ObjectInfo.fReactionTime = float.Parse( strTemp, System.Globalization.CultureInfo.InvariantCulture );
				
				strTemp = xmlReader.GetAttribute("nPassScore");
				if(strTemp != string.Empty) ObjectInfo.nPassScore = int.Parse( strTemp );
				
				ObjectInfo.desc = xmlReader.GetAttribute("desc");
				
				lstObjectInfo.Add(ObjectInfo);
			}
		}
	}
}
