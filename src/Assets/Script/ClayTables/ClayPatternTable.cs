/*
 * Parses ClayPatternTable XML into object-type pools and spawn patterns. ObjectType tags build
 * _ObjectType lists keyed by typeIndex. Each Pattern opening tag starts a _PatternInfo, the Object
 * tags inside it append _PatternObj entries, and its closing tag stores the pattern by
 * patternIndex. An Object that names an objectType shares the _ObjectType found at that moment, so
 * types must appear in the document before the objects that use them. Source selection follows the
 * same platform order as the other Clay tables.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class _ObjectType
{
    public int typeIndex;
    public List<int> lstObjectType;

    public _ObjectType()
    {
        lstObjectType = new List<int>();
    }

    /// <summary>
    /// Picks one entry at random on each read. Random.Range with int bounds excludes the upper
    /// bound, so with three entries it returns element 0, 1 or 2. An empty list throws.
    /// </summary>
    public int ObjectIndex
    {
        get
        {
            return lstObjectType[Random.Range(0, lstObjectType.Count)];
        }
    }
}

public class _PatternObj
{
	/// <summary>
	/// Unless the Object tag overrides them, pos starts at (700, -250, -50), and nSpeedX, nPowerY
	/// and nGravity at 800, 1000 and 1200.
	/// </summary>
	public _PatternObj()
	{
		rewordType = 0;
		objectIndex = -1;
		objType = null;
		timeSpeed = 1;
		// Set works here because pos is a field, not a property, so the struct is changed in
		// place.
		pos.Set(700, -250, -50);
        nSpeedX = 800;
        nPowerY = 1000;
        nGravity = 1200;
	}
	
	public float time;
	public int rewordType;
	public int objectIndex;
    public _ObjectType objType;
	public int shootPostion;
	public float timeSpeed;
	public Vector3 pos;
    public int nSpeedX;
    public int nPowerY;
    public int nGravity;
}

public class _PatternInfo
{
	public _PatternInfo()
	{
		patternIndex = -1;
		name = string.Empty;
		lstObject = new List<_PatternObj>();
	}
	public int patternIndex;
	public string name;
	public List<_PatternObj> lstObject;
};

public class ClayPatternTable {
	Hashtable mapPatternInfo;
    Hashtable mapTypeInfo;
	
	public ClayPatternTable()
	{
	}
	
	public _PatternInfo GetPatternInfo(int index)
	{
		if(mapPatternInfo.ContainsKey(index))
			return mapPatternInfo[index] as _PatternInfo;
		
		return null;
	}
	
	public void ReLoad(TextAsset _TextAsset)
	{
		// Both maps are emptied so a reloaded document can reuse the same keys without Add
		// throwing.
		mapTypeInfo.Clear();
		mapPatternInfo.Clear();
		LoadTable(_TextAsset);
	}
	
	public void LoadTable(TextAsset _TextAsset)
	{
        if (mapTypeInfo == null)
            mapTypeInfo = new Hashtable();

        if (mapPatternInfo == null)
		    mapPatternInfo = new Hashtable();
		
		TinyXmlReader xmlReader = null;
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            System.IO.StreamReader sr = new System.IO.StreamReader(Application.dataPath + "/../xml/ClayPatternTable.xml");
            xmlReader = new TinyXmlReader(sr.ReadToEnd());
        }
        else if (_TextAsset != null)
        {
            xmlReader = new TinyXmlReader(_TextAsset.text);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            System.IO.StreamReader sr = new System.IO.StreamReader(AssetBundleHelper.persistentDataPath + "/xml/ClayPatternTable.xml");
            xmlReader = new TinyXmlReader(sr.ReadToEnd());
        }
        else
        {
            TextAsset doc = (TextAsset)Resources.Load("xml/ClayPatternTable");
            xmlReader = new TinyXmlReader(doc.text);
        }
		
		_PatternInfo PatternInfo = null;
		string strTemp = string.Empty;
		
		while (xmlReader.Read())
		{			
            if (xmlReader.tagName == "ObjectType" && xmlReader.isOpeningTag)
            {
                _ObjectType type = new _ObjectType();
                strTemp = xmlReader.GetAttribute("typeIndex");
                if (strTemp != string.Empty) type.typeIndex = int.Parse(strTemp);

                // Reads attributes type1 through type9 and skips empty ones, so a type that has
                // only type1 and type3 holds two entries.
                for (int i = 1; i < 10; i++)
                {
                    strTemp = xmlReader.GetAttribute("type" + i.ToString());
                    if (strTemp != string.Empty) type.lstObjectType.Add(int.Parse(strTemp));
                }

                mapTypeInfo.Add(type.typeIndex, type);
            }
            
			if(xmlReader.tagName == "Pattern")
			{
				if(xmlReader.isOpeningTag)
				{	
					PatternInfo = new _PatternInfo();
				
					strTemp = xmlReader.GetAttribute("patternIndex");
					if(strTemp != string.Empty) PatternInfo.patternIndex = int.Parse( strTemp );
				
					// name also receives the patternIndex text, so it holds the index as a string.
					PatternInfo.name = xmlReader.GetAttribute("patternIndex");
				}
				else
				{
					// A pattern is stored only when its closing tag is read, and a repeated
					// patternIndex makes Add throw.
					mapPatternInfo.Add(PatternInfo.patternIndex, PatternInfo);
					PatternInfo = null;
				}
			}
				
			if(xmlReader.tagName == "Object" && xmlReader.isOpeningTag)
			{
				_PatternObj obj = new _PatternObj();
				
				strTemp = xmlReader.GetAttribute("time");
				if(strTemp != string.Empty) obj.time = float.Parse( strTemp, System.Globalization.CultureInfo.InvariantCulture );
				
				strTemp = xmlReader.GetAttribute("rewordType");
				if(strTemp != string.Empty) obj.rewordType= int.Parse( strTemp );				
				
				strTemp = xmlReader.GetAttribute("objectIndex");
                if (strTemp != string.Empty) obj.objectIndex = int.Parse(strTemp);

                strTemp = xmlReader.GetAttribute("objectType");
                if (strTemp != string.Empty)
                {
                    int _type = int.Parse(strTemp);
                    // Looks only among the types read so far; the Hashtable indexer returns null
                    // for a missing key, so an unknown number leaves objType null.
                    obj.objType = mapTypeInfo[_type] as _ObjectType;
                }

				strTemp = xmlReader.GetAttribute("shootPostion");
				if(strTemp != string.Empty) obj.shootPostion= int.Parse( strTemp );
				
				strTemp = xmlReader.GetAttribute("timeSpeed");
				if(strTemp != string.Empty) obj.timeSpeed= float.Parse( strTemp, System.Globalization.CultureInfo.InvariantCulture );
				
				strTemp = xmlReader.GetAttribute("posX");
				// Coordinates are parsed as integers; z has no attribute and keeps -50.
				if(strTemp != string.Empty) obj.pos.x= int.Parse( strTemp );
				
				strTemp = xmlReader.GetAttribute("posY");
				if(strTemp != string.Empty) obj.pos.y= int.Parse( strTemp );

				strTemp = xmlReader.GetAttribute("nSpeedX");
                if (strTemp != string.Empty) obj.nSpeedX = int.Parse(strTemp);

                strTemp = xmlReader.GetAttribute("nPowerY");
                if (strTemp != string.Empty) obj.nPowerY = int.Parse(strTemp);

                strTemp = xmlReader.GetAttribute("nGravity");
                if (strTemp != string.Empty) obj.nGravity = int.Parse(strTemp);
				
				// Objects attach to the currently open pattern, so every Object tag must sit
				// inside a Pattern.
				PatternInfo.lstObject.Add(obj);
			}
		}
	}
}
