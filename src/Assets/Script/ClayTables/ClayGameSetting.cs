/*
 * Holds scoring and combo settings read from a ClayGameSetting XML document. LoadTable picks its
 * source in this order: on the Windows player, an xml file beside the data folder; otherwise the
 * given TextAsset; then, on Android, a file under the persistent data path; and last, the
 * Resources copy. It then walks the tags, filling hitScore from HitScore and the gauge and
 * multiplier values from Combo. ReLoad zeroes every value first so that attributes missing from
 * the new document do not keep old numbers.
 */
using UnityEngine;

public class ClayGameSetting {
    /// <summary>
    /// Indexed 0 to 4: slot 0 stays 0, and slots 1 to 4 take nNormal, nGood, nGreat and nPerfect in
    /// that order.
    /// </summary>
    public int[] hitScore = new int[5];
    public float fIncreaseSpecialGauge;
    public int nMultiCount;
    public float fMultiply;

	void Start () {
	
	}

    public void ReLoad(TextAsset _TextAsset)
    {
        hitScore[0] = 0;
        hitScore[1] = 0;
        hitScore[2] = 0;
        hitScore[3] = 0;
        hitScore[4] = 0;
        fIncreaseSpecialGauge = 0;
        nMultiCount = 0;
        fMultiply = 0;

        LoadTable(_TextAsset);
    }

    public void LoadTable(TextAsset _TextAsset)
	{

		TinyXmlReader xmlReader = null;
        // The Windows player reads the loose file even when a TextAsset is supplied.
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {			
            System.IO.StreamReader sr = new System.IO.StreamReader(Application.dataPath + "/../xml/ClayGameSetting.xml");
            xmlReader = new TinyXmlReader(sr.ReadToEnd());
        }
        else if (_TextAsset != null)
        {
            xmlReader = new TinyXmlReader(_TextAsset.text);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            System.IO.StreamReader sr = new System.IO.StreamReader(AssetBundleHelper.persistentDataPath + "/xml/ClayGameSetting.xml");
            xmlReader = new TinyXmlReader(sr.ReadToEnd());
        }
        else
        {
            TextAsset doc = (TextAsset)Resources.Load("xml/ClayGameSetting");
			xmlReader = new TinyXmlReader(doc.text);
        }
		
		string strTemp = string.Empty;

		while (xmlReader.Read())
		{
			if(xmlReader.tagName == "HitScore" && xmlReader.isOpeningTag)
			{
				hitScore[0] = 0;

                strTemp = xmlReader.GetAttribute("nNormal");
				if(strTemp != string.Empty) hitScore[1] =	int.Parse( strTemp );
				
				strTemp = xmlReader.GetAttribute("nGood");
				if(strTemp != string.Empty) hitScore[2] =	int.Parse( strTemp );
				
				strTemp = xmlReader.GetAttribute("nGreat");
				if(strTemp != string.Empty) hitScore[3] =	int.Parse( strTemp );
				
				strTemp = xmlReader.GetAttribute("nPerfect");
				if(strTemp != string.Empty) hitScore[4] =	int.Parse( strTemp );
			}	
			
			if(xmlReader.tagName == "Combo" && xmlReader.isOpeningTag)
			{
				strTemp = xmlReader.GetAttribute("fIncreaseSpecialGauge");
                // Invariant culture makes a decimal point parse the same way under every device
                // locale.
                if (strTemp != string.Empty) fIncreaseSpecialGauge = float.Parse(strTemp, System.Globalization.CultureInfo.InvariantCulture);

                strTemp = xmlReader.GetAttribute("nMultiCount");
                if (strTemp != string.Empty) nMultiCount = int.Parse(strTemp);

                strTemp = xmlReader.GetAttribute("fMultiply");
                if (strTemp != string.Empty) fMultiply = float.Parse(strTemp, System.Globalization.CultureInfo.InvariantCulture);
			}			
		}
	}
}
