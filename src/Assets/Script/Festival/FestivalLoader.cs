/*
 * Picks a prefab name from KFType and loads it from the "NGPrefab" asset bundle. It then
 * instantiates the loaded object as a child of this object. On destroy it asks the bundle loader
 * to remove the object.
 */
using System;
using UnityEngine;

public class FestivalLoader : MonoBehaviour
{
	public enum eKFType
	{
		KFLobby,
		KFPangPang,
		KFSesese
	}

	public FestivalLoader.eKFType KFType;

	private string bundleName = string.Empty;

	private void Start()
	{
		switch (this.KFType)
		{
		case FestivalLoader.eKFType.KFLobby:
			this.bundleName = "PMO_KF_Lobby";
			break;
		case FestivalLoader.eKFType.KFPangPang:
			this.bundleName = "PMO_KF_PangPang";
			break;
		case FestivalLoader.eKFType.KFSesese:
			this.bundleName = "PMO_KF_Sesese";
			break;
		}
		// The full prefab path is passed as the param and comes back to the callback, which uses
		// it as the name to look up in the bundle.
		AssetBundleManager.ObjectLoader.LoadBundleObject("NGPrefab", delegate(object res, object param)
		{
			if (res is ABResource)
			{
				ABResource aBResource = res as ABResource;
				UnityEngine.Object original = aBResource.GetObject((string)param, typeof(UnityEngine.Object));
				GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(original);
				gameObject.transform.parent = base.gameObject.transform;
			}
		}, "Data/NGPrefab/NGPrefab/" + this.bundleName);
	}

	private void OnDestroy()
	{
		// Removes by the short name chosen in Start.
		AssetBundleManager.ObjectLoader.RemoveObject(this.bundleName);
	}
}
