/*
 * Loads item definitions from ClayItemTable XML into a hashtable keyed by item index. Each opening
 * Item tag becomes one _ItemInfo. Numeric attributes are parsed only when present, so missing
 * ones, including index, stay at 0. The Windows player reads the xml folder beside the data path;
 * every other platform uses the Resources copy, and no TextAsset is taken.
 */
using UnityEngine;
using System.Collections;

public class _ItemInfo
{
	public _ItemInfo()
	{
		index = 0;
	}
	
	public int index;
	public string name;
	public string iconName;
	public int type;
	public int enchantAble;
	public int buyPriceGold;
	public int damage;
	public int critical;
	public int maxBullet;
	public int minAttack;
	public int maxAttack;
	public string desc;
};

public class ClayItemTable {
	Hashtable mapItemInfo;
	
	public ClayItemTable()
	{
	}

    public void ReLoad()
    {
        mapItemInfo.Clear(); 
        LoadTable();
    }
	
	public void LoadTable()
	{
		// Created on demand so LoadTable can be the first call; ReLoad clears the map and so needs
		// LoadTable to have run before it.
		if(mapItemInfo == null)
			mapItemInfo = new Hashtable();
		
		TinyXmlReader xmlReader = null;
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            System.IO.StreamReader sr = new System.IO.StreamReader(Application.dataPath + "/../xml/ClayItemTable.xml");
            xmlReader = new TinyXmlReader(sr.ReadToEnd());
        }
        else
        {
            TextAsset doc = (TextAsset)Resources.Load("xml/ClayItemTable");
			xmlReader = new TinyXmlReader(doc.text);
        }
		
		string strTemp = string.Empty;
		
		_ItemInfo ItemInfo;
		while (xmlReader.Read())
		{
			if(xmlReader.tagName == "Item" && xmlReader.isOpeningTag)
			{
				ItemInfo = new _ItemInfo();
				
				strTemp = xmlReader.GetAttribute("index");
				if(strTemp != string.Empty) ItemInfo.index = int.Parse( strTemp );
				
				ItemInfo.name = xmlReader.GetAttribute("name");
				ItemInfo.iconName = xmlReader.GetAttribute("iconName");
				
				strTemp = xmlReader.GetAttribute("type");
				if(strTemp != string.Empty) ItemInfo.type= int.Parse( strTemp );
				
				strTemp = xmlReader.GetAttribute("enchantAble");
				if(strTemp != string.Empty) ItemInfo.enchantAble= int.Parse( strTemp );
				
				strTemp = xmlReader.GetAttribute("buyPriceGold");
				if(strTemp != string.Empty) ItemInfo.buyPriceGold= int.Parse( strTemp );
				
				strTemp = xmlReader.GetAttribute("damage");
				if(strTemp != string.Empty) ItemInfo.damage= int.Parse( strTemp );
				
				strTemp = xmlReader.GetAttribute("critical");
				if(strTemp != string.Empty) ItemInfo.critical= int.Parse( strTemp );
				
				strTemp = xmlReader.GetAttribute("maxBullet");
				if(strTemp != string.Empty) ItemInfo.maxBullet= int.Parse( strTemp );
				
				strTemp = xmlReader.GetAttribute("minAttack");
				if(strTemp != string.Empty) ItemInfo.minAttack= int.Parse( strTemp );
				
				strTemp = xmlReader.GetAttribute("maxAttack");
				if(strTemp != string.Empty) ItemInfo.maxAttack= int.Parse( strTemp );
				
				ItemInfo.desc = xmlReader.GetAttribute("desc");
				
				// Hashtable.Add throws on a repeated key, so two items with the same index, or two
				// without an index attribute (both keyed 0), stop the load.
				mapItemInfo.Add(ItemInfo.index, ItemInfo);
			}
		}
	}
}
