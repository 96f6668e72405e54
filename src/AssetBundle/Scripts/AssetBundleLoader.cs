/*
 * Drives the startup load. On its first Update it starts the bundle download; when that completes,
 * a coroutine stores version settings, creates the Managers object, loads the table bundle, and
 * loads tables either on a worker thread or inline. It then loads audio, locus and UI data. The
 * coroutine waits on several readiness flags in turn, yielding one frame per check, and
 * isDefaultTableLoaded is written by the worker thread and polled here.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Assetbundle Download 및 초기화를 한다. Intro Scene에 linked
/// </summary>
public class AssetBundleLoader : MonoBehaviour
{
    private PMOMemCheck memCheck;

    private bool isDefaultTableLoaded = false;

    void Awake()
    {

    }

    /// <summary>
    /// Makes Update start the download only once; nothing clears it.
    /// </summary>
    private bool bLoadStart = false;

    void Update()
    {
        if (false == bLoadStart)
        {
            bLoadStart = true;
            AssetBundleManager.Instance.loadingEnable=true;
            AssetBundleManager.Instance.StartDownloadAB(this.OnABDownLoadCompleteCallBack);
        }
    }

    void OnABDownLoadCompleteCallBack()
    {
        StartCoroutine(ResourceLoading());
    }


    IEnumerator ResourceLoading()
    {
        // Records the resource and client versions in ConfigMgr before any loading begins.
        ConfigMgr.SetInt("PMMResourceVer", AssetBundleManager.Instance.RESOURCE_VERSION);
        ConfigMgr.SetInt("RESOURCE_CLEAN", AssetBundleManager.RESOURCE_CLEAN);
        ConfigMgr.SetInt("CLIENT_VERSION_F", AssetBundleManager.CLIENT_VERSION_F);
        ConfigMgr.SetInt("CLIENT_VERSION_M", AssetBundleManager.CLIENT_VERSION_M);
        ConfigMgr.SetInt("CLIENT_VERSION_R", AssetBundleManager.CLIENT_VERSION_R);
		AssetBundleManager.Instance.downloadStart=false;

        AssetBundleManager.Instance.mABState = AssetBundleManager.AssetbundleState.eLoading;


		if( null != UIManager.Inst.ngIntro)
			UIManager.Inst.ngIntro.Show(true, NGIntro.eIntroState.eLoading);

        memCheck = new PMOMemCheck("AssetBundleLoader");

        GameObject MngObj = new GameObject("Manager");
        Managers manager = MngObj.AddComponent<Managers>();
        // Managers is added as a component and polled each frame until IsReady.
        while (true) // manager를 기다림
        {
            if (manager.IsReady)
            {
                memCheck.CheckAndReset("After Add Managers");
                break;
            }
            yield return null;
        }

        // The table bundle must be fully loaded before InitTableData receives it.
        ABResource resourceTable = new ABResource("TblData");
        while (!resourceTable.IsDone())
        {
            yield return null;
        }
        UIManager.Inst.ngIntro.ChangeIntroBG(2);
        
        Managers.table.InitTableData(resourceTable);

        // On the threaded path only table level 0 is loaded, on a Loom thread; otherwise every
        // level below MaxLevelCount is loaded here and the table data is closed.
        if( AssetBundleManager.s_bTabelLoadThread)
        {
          System.Threading.Thread t = Loom.StartSingleThread(LoadDefultTable, System.Threading.ThreadPriority.Normal, true);

		   UIManagers.Instance.ResourceLoad();
        }
        else
        { 
            for (int cnt = 0; cnt < Managers.table.MaxLevelCount; ++cnt)
                Managers.table.TBL_LOAD(cnt);
            Managers.table.CloseTableData();
        }

        // DialogDefine.SetData runs only on the inline path.
        if (!AssetBundleManager.s_bTabelLoadThread)
            DialogDefine.SetData();

        AssetBundleManager.Instance.curLoading = string.Empty;
        AudioManager.Instance.LoadAudioClip();
        WeaponLocusData.LocusDataInit();
        yield return null;

        // Closes and drops clientVersion before the UI resources load.
        UnsetRef();
        yield return StartCoroutine(UIManager.Inst.LoadUIRes());

        // On the threaded path, this waits until LoadDefultTable sets isDefaultTableLoaded.
        while (!isDefaultTableLoaded && AssetBundleManager.s_bTabelLoadThread)
            yield return null;

        while(!CharacterGenerator.ReadyToUse)
            yield return null;

        if (!UIManager.Inst.bPrologueFirstPlay)
        {
            UIManager.Inst.StartLoading();
        }

        AssetBundleManager.Instance.loadingEnable = false;

        MenuMgr.CheckStoreNew();
    }

    void LoadDefultTable()
    {
        Managers.table.TBL_LOAD(0);
        // The flag is set only after TBL_LOAD(0) returns, so the coroutine never continues before
        // the table is loaded.
        isDefaultTableLoaded = true;
    }

    void UnsetRef()
    {
        AssetBundleManager.Instance.clientVersion.Close();
        AssetBundleManager.Instance.clientVersion = null;
    }
}
