/*
 * Loads asset bundle data for a caller that polls its public flags. DownLoadBundleList stores the
 * base address, clears bDownLoad and fetches the list and scene XML documents, then sets bDownLoad
 * once both are parsed. DownLoadBundle does the same for one bundle URL with bAssetBundleDownLoad.
 * It fills curBundleObjectList with each object and its runtime memory in MB, and fCurSumMem with
 * their total.
 */
using System.Xml;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PreviewAssetBundleHelper : MonoBehaviour {
	public bool bDownLoad;
	public bool bAssetBundleDownLoad;
	string webAddr;
	string fullAddr;

	public float fCurSumMem;
	public XmlDocument xmlAssetBundlesDoc = new XmlDocument();
	public XmlDocument xmlScenesDoc = new XmlDocument();
	/// <summary>
	/// Cleared and refilled by each LoadAssetBundle; the objects stay loaded because the bundle is
	/// unloaded with false.
	/// </summary>
	public List<BundleInfo> curBundleObjectList = new List<BundleInfo>();

	public class BundleInfo
	{
		public float fMem;
		public Object obj;
	}

	void Start() {
	}
	// Update is called once per frame
	void Update() {
	}

	public void DownLoadBundleList(string addr) {
		webAddr = addr;
		bDownLoad = false;
        StartCoroutine(LoadAssetBundleXML());
	}
	IEnumerator LoadAssetBundleXML() {
		WWW www = new WWW(webAddr + "AssetBundles/AssetBundleDatabase/listInfo_xml.assetbundle");
        yield return www;

		TextAsset tOata = www.assetBundle.mainAsset as TextAsset;
        xmlAssetBundlesDoc.LoadXml(tOata.text);
		www.assetBundle.Unload(false);

		www = new WWW(webAddr + "AssetBundles/AssetBundleDatabase/scenesInfo_xml.assetbundle");
        yield return www;
        
        tOata = www.assetBundle.mainAsset as TextAsset;
        xmlScenesDoc.LoadXml(tOata.text);
		www.assetBundle.Unload(false);
		bDownLoad = true;
    }

	public void DownLoadBundle(string fulladdr) {
		fullAddr = fulladdr;
		bAssetBundleDownLoad = false;
		StartCoroutine(LoadAssetBundle());
	}

	IEnumerator LoadAssetBundle() {
		WWW www = new WWW(fullAddr);
		yield return www;
		if (www.error != null)
		{
			// The error escapes the coroutine, so bAssetBundleDownLoad stays false and the
			// previous list is left untouched.
			throw new System.Exception(www.error);
		}
		curBundleObjectList.Clear();
		Object[] objList = www.assetBundle.LoadAll();
		fCurSumMem = 0.0f;
		foreach (Object obj in objList)
		{
			float f = Profiler.GetRuntimeMemorySize(obj) / 1000000f;
			fCurSumMem += f;

			BundleInfo bInfo = new BundleInfo();
			bInfo.obj = obj;
			bInfo.fMem = f;
			curBundleObjectList.Add(bInfo);
		}

		System.GC.Collect();
		www.assetBundle.Unload(false);
		www.Dispose();
		bAssetBundleDownLoad = true;
	}
}
