/*
 * Measures how much runtime memory each preloaded scene's asset bundle takes. Start sets the base
 * address and runs LoadAssetBundleXML, which fills both XML documents and only then starts
 * StartDownloadAB. That coroutine reads the scene names listed under the PreLoad element and maps
 * each one to a bundle path through GetAssetURL. It then downloads each bundle and writes every
 * object's size, plus a per-bundle total in MB, to a text file.
 */
using System.IO;
using System.Xml;
using System.Collections;

using UnityEngine;

public class MemCheck : MonoBehaviour {
    /// <summary>
    /// Every request appends a relative path directly to this prefix, so it must end with a slash.
    /// </summary>
    string webAddr;

    string PRE_LOAD = "PreLoad";
	string ASSET_BUNDLE_PATH = "Path";
	XmlDocument xmlAssetBundlesDoc = new XmlDocument();
	XmlDocument xmlScenesDoc = new XmlDocument();

    void Start() {
        webAddr = "http://203.0.113.28/PMOAndroidFull/";
        StartCoroutine(LoadAssetBundleXML());
    }
    IEnumerator LoadAssetBundleXML()
    {
        WWW www = new WWW(webAddr + "AssetBundles/AssetBundleDatabase/listInfo_xml.assetbundle");
        yield return www;

        TextAsset tOata = www.assetBundle.mainAsset as TextAsset;
        xmlAssetBundlesDoc.LoadXml(tOata.text);
        // Unload(false) releases the bundle but keeps the loaded TextAsset; its text has already
        // been parsed into the document.
        www.assetBundle.Unload(false);

        www = new WWW(webAddr + "AssetBundles/AssetBundleDatabase/scenesInfo_xml.assetbundle");
        yield return www;
        
        tOata = www.assetBundle.mainAsset as TextAsset;
        xmlScenesDoc.LoadXml(tOata.text);
        www.assetBundle.Unload(false);

        StartCoroutine(StartDownloadAB());
    }

    IEnumerator StartDownloadAB() {
        XmlElement xmlElemPreLoad = xmlScenesDoc.DocumentElement.GetElementsByTagName(PRE_LOAD).Item(0) as XmlElement;
        StringReader sr = new StringReader(xmlElemPreLoad.InnerText);
        string sceneName = sr.ReadLine();

        // The file is overwritten on each run because append is false, and its path is relative to
        // the working directory.
        StreamWriter str = new StreamWriter("AssetBundleMemCheck.txt",false);

        while (sceneName != null) {
            string assetName = GetAssetURL(sceneName);
            string fileName = GetAssetName(assetName);

            string fullAddr = webAddr + assetName;

			float fSum = 0f;
			WWW www = new WWW(fullAddr);
			yield return www;
            
            // A failed download writes nothing for that scene and moves on to the next name.
            if (www.error != null) {
                sceneName = sr.ReadLine();
                continue;
            }

			Object[] objList = www.assetBundle.LoadAll();
			foreach (Object obj in objList) {
				// Dividing bytes by 1,000,000 gives MB, so 2,500,000 bytes is written as "2.500".
				float fMem = Profiler.GetRuntimeMemorySize(obj) / 1000000f;
				string str1 = obj.name + " : " + string.Format("{0:F3}",(fMem));
				str.WriteLine(str1);
				fSum += fMem;
			}

			if (www.assetBundle.mainAsset) {
				float fMem = Profiler.GetRuntimeMemorySize(www.assetBundle.mainAsset) / 1000000f;
				string str2 = www.assetBundle.name + " : " + string.Format("{0:F3}",(fMem));
				str.WriteLine(str2);
				fSum += fMem;
			}

            str.WriteLine("******************" + fileName + " : " + fSum + " MB" + "******************");
            // Unload(true) also destroys the loaded objects, freeing them before the next bundle
            // is measured.
            www.assetBundle.Unload(true);
            www.Dispose();
            sceneName = sr.ReadLine();
        }
        sr.Close();
        str.Close();
    }

    string GetAssetURL(string assetName) {
        XmlElement xmlElemElement = xmlAssetBundlesDoc.DocumentElement.GetElementsByTagName(assetName).Item(0) as XmlElement;

        if (xmlElemElement == null) {
            return string.Empty;
        } else {
            return xmlElemElement.GetElementsByTagName(ASSET_BUNDLE_PATH).Item(0).InnerText;
        }
    }

    /// <summary>
    /// Takes the last path segment up to its first dot and lowercases it, so
    /// "a/b/Hero.Skin.unity3d" gives "hero".
    /// </summary>
    string GetAssetName(string fullPath) {
        string[] nameCombined = fullPath.Split('/');
        string[] realNameCombined = nameCombined[nameCombined.Length - 1].Split('.');
        return realNameCombined[0].ToLower();
    }
}
