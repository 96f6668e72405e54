using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using ICSharpCode.SharpZipLib.Zip;


public class AssetBundleManager : MonoBehaviour 
{
	
	
	public  static string szDownloadDataRoot = string.Empty;
	public  static string szCurAppVersion		= string.Empty;

	public static int RESOURCE_CLEAN		= 1;		// 리소스 강제 클리닝 버전
	public static int RESOURCE_CLEAN_EDITOR	= 1;
	public static int RESOURCE_CLEAN_ANDROID;
	public static int RESOURCE_CLEAN_IPHONE;


	// android Google

	public static int CLIENT_VERSION_EDITOR_F	= 10000;
	public static int CLIENT_VERSION_EDITOR_M	= 10000;
	public static int CLIENT_VERSION_EDITOR_R	= 10000;

	public static int CLIENT_VERSION_F	= 1;
	public static int CLIENT_VERSION_M	= 1;
	public static int CLIENT_VERSION_R	= 1;
	public static int CLIENT_VERSION_ANDROID_F;
	public static int CLIENT_VERSION_ANDROID_M;
	public static int CLIENT_VERSION_ANDROID_R;

	public static int VERSION_CODE_ANDROID;

	// apk 파일내에 자원적용
	public static int RESPATCH_VERSION_ANDROID;

	// iPhone
	public static int CLIENT_VERSION_IPHONE_F;
	public static int CLIENT_VERSION_IPHONE_M;
	public static int CLIENT_VERSION_IPHONE_R;

	// apk 파일내에 자원적용
	public static int RESPATCH_VERSION_IPHONE;

	public int RESOURCE_VERSION			= 0;
	public string szOperatingSystem;
	
	public int iDownloadRoute;
	public static int iDownloadRouteValue;
	
	public int iMarketReviewSrv			= 0;
	public int ZIP_RES_VER				= 0;
	
	public GPUType _gpuType				= GPUType.eMali;
	public static int AvailHeapSize; //Mb
    public static int UsedHeapSize; //Mb
    public static int HeapSize; //Mb
	
	public bool bWarpZoneChange 		= false;
	public string curScene;
	public bool useAssetBundle;
	public string webAddr;
	private PMOMemCheck memCheck;
	public LogManager clientLog;
	public AssetbundleVersion clientVersion;
	
	private int TotalBundleNum;
		
	private static	AssetBundleManager assetBundleMgr;

	public static OnSceneChangeCallBack OnSceneChange = null;
	
	public enum AssetbundleState : int {	// State text
		eLoading,
		eChecking,
		eDownloading,
	};
	
	public AssetbundleState mABState		= AssetbundleState.eChecking;
	
	public GameObject gameRoom;
	
	public string curLoading				= string.Empty;
	private bool isLoadingLevel				= true;
	public int CurLoadedBundleCount			= 1;
	private XmlDocument	xmlAssetBundlesDoc	= new XmlDocument();	

	public static HudFPS Hudfps;
	public static ObjectLoad ObjectLoader;

	private Frankfort.Threading.ThreadPoolScheduler	zipScheduler	;
	private Frankfort.Threading.IThreadWorkerObject[]	zipWorker		;
	
	bool bUseZipThread = true;
	
	public class ZIPFileInfo
	{
		public string	name;
		public int		cnt;
	}

	// 자식 쓰레드에서 주의해서 사용해야 한다.
	public static bool s_bTabelLoadThread = false;
	
	private List<ZIPFileInfo> _zipFileInfo 			= new List<ZIPFileInfo>();

	private float fTime						= 1f;
	private string szDownState				= string.Empty;
	public bool loadingEnable;

#region Initialized
	
	// 자원버전
	public static string GetAssetbundlePath(GPUType type) 
	{
		switch (type) 
		{
			case GPUType.eAdreno : 			return "adreno";
			case GPUType.eTegra : 			return "tegra";
			case GPUType.ePowerVR : 		return "powervr";
			default : 						return "etc";
		}
	}
    

	public static void SettingbyCounty()
    {
        switch (SectManager.eNationID)
        {
            case NATION_ID.NATION_ID_JAPAN:
                SettingJapan();
                break;
        }
    }
	
	public static void SettingJapan()
    {
        szDownloadDataRoot  = "http://cdn.example/PMMJapan/";

        iDownloadRouteValue = Application.platform == RuntimePlatform.IPhonePlayer ? 11 : 1;
        
        CLIENT_VERSION_ANDROID_F    =   1;
        CLIENT_VERSION_ANDROID_M    =   0;
        CLIENT_VERSION_ANDROID_R    =   1;
        VERSION_CODE_ANDROID        =   10;
		RESPATCH_VERSION_ANDROID    =   1;
        
        CLIENT_VERSION_IPHONE_F     =   1; 
        CLIENT_VERSION_IPHONE_M     =   1;
        CLIENT_VERSION_IPHONE_R     =   1;
		RESPATCH_VERSION_IPHONE    =   1;
        
        // 리소스 강제 클리닝 버전 (resource_version.xml)
        RESOURCE_CLEAN_ANDROID      =   1;
        RESOURCE_CLEAN_IPHONE       =   1;
    }

	public static void SetCurAppVersion()
	{
		if(iDownloadRouteValue == 1 || iDownloadRouteValue == 2)
			szCurAppVersion = string.Format("v{0}.{1}.{2}", CLIENT_VERSION_ANDROID_F, CLIENT_VERSION_ANDROID_M, CLIENT_VERSION_ANDROID_R);
		else
			szCurAppVersion = string.Format("v{0}.{1}.{2}", CLIENT_VERSION_IPHONE_F, CLIENT_VERSION_IPHONE_M, CLIENT_VERSION_IPHONE_R);
	}

	private void SetDataDownloadURL()
	{
		iDownloadRoute = iDownloadRouteValue;
		if(Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			RESOURCE_CLEAN		    = RESOURCE_CLEAN_EDITOR; 
			CLIENT_VERSION_F	    = CLIENT_VERSION_EDITOR_F;
			CLIENT_VERSION_M	    = CLIENT_VERSION_EDITOR_M;
			CLIENT_VERSION_R	    = CLIENT_VERSION_EDITOR_R;

			webAddr = szDownloadDataRoot + "PMOWeb";
		}
		else if(Application.platform == RuntimePlatform.Android)
		{	
			RESOURCE_CLEAN		    = RESOURCE_CLEAN_ANDROID; 
			CLIENT_VERSION_F	    = CLIENT_VERSION_ANDROID_F;
			CLIENT_VERSION_M	    = CLIENT_VERSION_ANDROID_M;
			CLIENT_VERSION_R	    = CLIENT_VERSION_ANDROID_R;

			if (iDownloadRoute == 1)
				webAddr = szDownloadDataRoot + "PrincessMakerAndroid/"		+ GetAssetbundlePath(_gpuType) + "/"; 
			else if(iDownloadRoute == 2)
				webAddr = szDownloadDataRoot + "PrincessMakerAndroid2/"		+ GetAssetbundlePath(_gpuType) + "/";
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			RESOURCE_CLEAN		    = RESOURCE_CLEAN_IPHONE; 
			CLIENT_VERSION_F	    = CLIENT_VERSION_IPHONE_F;
			CLIENT_VERSION_M	    = CLIENT_VERSION_IPHONE_M;
			CLIENT_VERSION_R	    = CLIENT_VERSION_IPHONE_R;
			
			if (iDownloadRoute == 11) 
				webAddr = szDownloadDataRoot + "PrincessMakerIPhone/"	+ GetAssetbundlePath(GPUType.ePowerVR) + "/";
			else if (iDownloadRoute == 12) 
				webAddr = szDownloadDataRoot + "PrincessMakerIPhone2/"	+ GetAssetbundlePath(GPUType.ePowerVR) + "/";
		}
		else
		{
			// 에디터 테스트버전
			RESOURCE_CLEAN		    = RESOURCE_CLEAN_EDITOR; 
			CLIENT_VERSION_F	    = CLIENT_VERSION_EDITOR_F;
			CLIENT_VERSION_M	    = CLIENT_VERSION_EDITOR_M;
			CLIENT_VERSION_R	    = CLIENT_VERSION_EDITOR_R;
			
			if (iDownloadRoute == 1) 
				webAddr = szDownloadDataRoot + "/PrincessMakerAndroid/"	+ GetAssetbundlePath(GPUType.eAdreno) + "/"; 
			else 
				webAddr = szDownloadDataRoot + "/PrincessMakerAndroid2/"	+ GetAssetbundlePath(GPUType.eAdreno) + "/";
		}
	}

	private void SetOperatingSystem()
	{		
		string 		temp	= SystemInfo.operatingSystem;
		string[] 	temp2	= temp.Split( new char[] {'/'});
		
		szOperatingSystem = temp2[0].Replace(" ", "_");		// os-version 
	}

	#endregion // Initialized

	#region Proc
	
	private void Awake()
	{		
		clientLog			= new LogManager();
		clientVersion		= new AssetbundleVersion();
		m_ABScheduler		= new ABScheduler();
        Application.RegisterLogCallback(LogManager.funcConsole);
        UIConsole.funcConsole = LogManager.funcConsole;

		StringDefine.LoadPreString();

        if (UnityEngine.SystemInfo.graphicsDeviceName.ToLower().Contains("adreno"))			_gpuType = GPUType.eAdreno;
        else if (UnityEngine.SystemInfo.graphicsDeviceName.ToLower().Contains("powervr"))	_gpuType = GPUType.ePowerVR;
		else if (UnityEngine.SystemInfo.graphicsDeviceName.ToLower().Contains("tegra"))		_gpuType = GPUType.eTegra;
		else 																				_gpuType = GPUType.eMali;


		SettingbyCounty();
		SetDataDownloadURL();
		SetCurAppVersion();			
			
		assetBundleMgr = this;
		
		DontDestroyOnLoad(gameObject);		// 자식 포함 scene 이동시에도 파괴되지 않음

		Hudfps			= gameObject.AddComponent<HudFPS>();
		ObjectLoader	= gameObject.AddComponent<ObjectLoad>();

		memCheck		= new PMOMemCheck("AssetbundleMgr");
		
		UICommon.fontBig		= (Font)Resources.Load("Data/Loader/circle-mplus-1p-bold");
		
		MenuMgr.Load();
		
		SetOperatingSystem();
	}
	
	public bool IsLoadingLevel
	{
		set
		{
			isLoadingLevel = value;
		}
		get
		{
			if(useAssetBundle)
				return isLoadingLevel;
			else
				return Application.isLoadingLevel;
		}
	}
			
	public void StartDownloadAB(OnEndCallback func)
	{
		ABLoadCompleted = func;
		Coroutine co = StartCoroutine(LoadAssetBundleXML());
	} 
	
	public static AssetBundleManager Instance
	{
		get
		{
			return assetBundleMgr;
		}
	}
#endregion

	private	ABScheduler 		m_ABScheduler			= null;
	
	#region XML Load
	
	private  OnEndCallback		ABLoadCompleted			= null;
	IEnumerator LoadAssetBundleXML ()
	{
		Coroutine co1 = StartCoroutine(NGIntro.LoadNotice());
		Coroutine co2 = StartCoroutine(MEventPathImage.LoadEvent());
		Coroutine co3 = StartCoroutine(NGIntroMarketing.LoadXMLIntroMarketing());
		
		WWW www = new WWW(webAddr + "AssetBundles/AssetBundleDatabase/listInfo_xml.assetbundle");
		yield return www;
		
		if(www.error != null)
		{
			KakaoManager.Instance.CallQuitAlter(StringDefine.PreString(4));
			yield break;
		}
				
		TextAsset txt					= www.assetBundle.mainAsset as TextAsset;
		xmlAssetBundlesDoc.XmlResolver	= null;
		xmlAssetBundlesDoc.LoadXml(txt.text);
		www.assetBundle.Unload(false);
		www.Dispose();

		// 버전체크
		int iVerF = 1;
		string szF = xmlAssetBundlesDoc.DocumentElement.GetAttribute(CLIENT_MAX_VER);
		int.TryParse(szF, out iVerF);
		
		int iVerM = 1;
		string szM = xmlAssetBundlesDoc.DocumentElement.GetAttribute(CLIENT_MID_VER);
		int.TryParse(szM, out iVerM);
		
		int iVerR = 1;
		string szR = xmlAssetBundlesDoc.DocumentElement.GetAttribute(CLIENT_MIN_VER);
		int.TryParse(szR, out iVerR);

		string szReview = xmlAssetBundlesDoc.DocumentElement.GetAttribute(MARKET_REVIEW);
		int.TryParse(szReview, out iMarketReviewSrv);
		
		ConfigMgr.ReadAdminSession();
		ConfigMgr.ReadForcedServerLogin();

		if(UIManager.Inst.ngIntro == null)
		{
			if(!UIManager.Inst.LoadIntro())
			{}
		}

		if(UIManager.Inst.ngIntro != null && 
			(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) &&
			UIManager.Inst.ngIntro.bNotice && iMarketReviewSrv == 0  && !ConfigMgr.bIgnoreWebNotice )
		{
			// 뉴스 보여주고 멈춤	
			UIManager.Inst.ngIntro.Show(true, NGIntro.eIntroState.eIntroStateMax);
			UIManager.Inst.ngIntro.SetNotice();
			yield return null;
			yield break;
		}
		
		if(IsNeedAppUpdate( iVerF,  iVerM,  iVerR))
		{
			UIManager.Inst.ngLogin.DrawOnlyBG();
			KakaoManager.Instance.CallResponseAlterOK(StringDefine.PreString(5), "VER_QUIT");
		}
		else
		{
			string szTemp = xmlAssetBundlesDoc.DocumentElement.GetAttribute(RESOURCES_VER);
			int.TryParse(szTemp, out RESOURCE_VERSION);
			
			int currResource_ver = ConfigMgr.GetInt("PMMResourceVer", 0);	// 현재 리소스 버전. 소수점 없음
			
			int res_clean_cur = ConfigMgr.GetInt("RESOURCE_CLEAN", 0);
			if(res_clean_cur < AssetBundleManager.RESOURCE_CLEAN)
				currResource_ver = 0;
			
			CurLoadedBundleCount = 1;
			curLoadingPos = 0;
			
			// 설치버전 
			
			if(currResource_ver == 0)
			{	
				WWW www2 = new WWW(webAddr + "ZIP/zipinfo.assetbundle");
				yield return www2;

				if(www2.error != null)
				{
					KakaoManager.Instance.CallQuitAlter(StringDefine.PreString(4));
				}
				else
				{
					TextAsset txt2		= www2.assetBundle.mainAsset as TextAsset;
					ZIPFileDownloadMessage(txt2.text);
					www2.Dispose();
				}
			}
			else
			{
				// 업데이트 버전
				// /patchlist_{$res_ver}_txt.assetbundle
				if(RESOURCE_VERSION > currResource_ver )
				{	
					currResource_ver = currResource_ver + 1;		// 최초 패치는 1
					for(int ii=currResource_ver; ii<=RESOURCE_VERSION; ii++)
					{
						clientVersion.AddPatchListAddr(webAddr + string.Format("AssetBundles/AssetBundleDatabase/patchlist_{0}_txt.assetbundle", ii) );
					}
				}
				
				StartDownloadAB();
			}
		}
	}

	private bool IsNeedAppUpdate(int iVerF, int iVerM, int iVerR)
	{
		if (iVerF > CLIENT_VERSION_F)
			return true;

		if (iVerF == CLIENT_VERSION_F)
		{
			if (iVerM > CLIENT_VERSION_M)
				return true;

			if (iVerM == CLIENT_VERSION_M && iVerR > CLIENT_VERSION_R)
				return true;
		}

		return false;
	}
	
	#endregion

	#region Zip file downloading & Unzip
	// 다운받을 zip파일들의 정보	
	
	
	string saveZipFileList;
	private void ZIPFileDownloadMessage(string fileList)
	{
		int size = 250;		// mb단위

        saveZipFileList = fileList;
		
		StringReader reader = new StringReader(fileList);

		string str = reader.ReadLine();
		string[] strSplit = str.Split('|');
		if (strSplit[0] == "RESVER")
		{
			int.TryParse(strSplit[1], out ZIP_RES_VER);
		}
			
		str = reader.ReadLine();
		strSplit = str.Split('|');
		if (strSplit[0] == "SIZE")
		{
			int.TryParse(strSplit[1], out size);
		}

		reader.Close();
		reader.Dispose();
		
		if (UIManager.Inst.ngIntro != null)
		{
			UIManager.Inst.ngIntro.DrawOnlyBG();
		}
        
        // 바로 착수
        ZIPFileDownload();
	}

	public void ZIPFileDownload()
	{
        UIManager.Inst.bDownloadProcess = true;
        
        if (UIManager.Inst.ngIntro != null)
			UIManager.Inst.ngIntro.Show(true, NGIntro.eIntroState.eDownload);
		if (UIManager.Inst.ngIntro != null)
			UIManager.Inst.ngIntro.SetDownloadInfo(true);

		UIManager.Inst.bPrologueFirstPlay = true;						
		bool bRet = UIManager.Inst.LoadPrologueManager();
		
		string fileList = saveZipFileList;
		StringReader reader = new StringReader(fileList);

		
		downloadStart = true;
		
		mABState = AssetbundleState.eDownloading;
		
		// 파일 다운로드			
		 
		string str;
		
		clientVersion.PrepareData();
		
		str = reader.ReadLine();	// RES VERSION은 뛰어 넘는다.
		str = reader.ReadLine();	// SIZE 는 뛰어 넘는다.
		
		
		bool bFirstZipFile = false;
		while ((str = reader.ReadLine()) != null)
		{
			
			string[] strSplit = str.Split('|');
			
			if (strSplit[0] == "RESVER" || strSplit[0] == "SIZE")
				continue;
			
			if (!clientVersion.dicABVersion.ContainsKey(strSplit[0]))
			{
				// 다운받은것인지 체크
				
				bFirstZipFile = true;
				AddDownZipFile(strSplit[0], long.Parse(strSplit[2]));
			}
			
			ZIPFileInfo zip		= new ZIPFileInfo();
			zip.name			= AssetBundleHelper.persistentDataPath + string.Format("/ZIP/{0}.zip", strSplit[0]);
			zip.cnt				= int.Parse(strSplit[1]);
					
			_zipFileInfo.Add(zip);
			
		}
		
		if (!bFirstZipFile)
		{
			ZipDownloadCompleted();		
		}
		else
		{
			if (bUseZipThread)
			{
				if (!Directory.Exists(AssetBundleHelper.persistentDataPath +"/AssetBundles"))
				{
					Directory.CreateDirectory(AssetBundleHelper.persistentDataPath +"/AssetBundles");
				}

                zipWorker       = new Frankfort.Threading.IThreadWorkerObject[1];

                if (Application.platform == RuntimePlatform.Android ||
                    Application.platform == RuntimePlatform.IPhonePlayer)
                    zipWorker[0] = new ZipFileWorker(_zipFileInfo, clientVersion, true);
                else
                    zipWorker[0] = new ZipFileWorker(_zipFileInfo, clientVersion, false);

                zipScheduler    = Loom.CreateThreadPoolScheduler();
                zipScheduler.ForceToMainThread = false;
                zipScheduler.StartASyncThreads(zipWorker, RePatchBundle, null);               
            }   
			else
			{
				m_ABScheduler.ABDownloadCompleted = ZipDownloadCompleted;
			}
		}
		
		
		
		reader.Close();
		reader.Dispose();

		saveZipFileList			= string.Empty;
	}
	
	bool bUnZiping 					= false;
	
	[HideInInspector]
	private float fUnZipPercent 	= 0f;
	private void UnZipThread()
	{
	}
	
	
	void AddDownMp4File(string path)
	{
		// www를 이용하는것이 아니라 직접 다운로드 하기 때문에 추가
		
		TotalBundleNum++;
		ABNormalFileTask		task		= new ABNormalFileTask();
		task.m_URL							= "http://cdn.example/" + string.Format("Movie/{0}.mp4", path);
		task.m_path							= string.Format("Movie/{0}.mp4", path);	// 저장되는 폴더가 된다. /assets..
		task.m_name							= path;
		task.m_Version						= 1;
		task.versionMgr						= clientVersion;
		m_ABScheduler.AddABTask(task);
	}
	
	void AddDownZipFile(string path, long lSize)
	{
		TotalBundleNum++;
		if (bUseZipThread)
		{
			ABNormalZipFileTask	task	= new ABNormalZipFileTask();
			task.m_URL 					= webAddr + string.Format("ZIP/{0}.zip", path);
			task.m_path					= string.Format("ZIP/{0}.zip", path);	// 저장되는 폴더가 된다.
			task.m_name					= path;
			task.m_Version				= 1;
			task.m_Size					= lSize;
			task.versionMgr				= clientVersion;
			m_ABScheduler.AddABTask(task);
		}
		else
		{
			ABNormalFileTask	task	= new ABNormalFileTask();
			task.m_URL 					= webAddr + string.Format("ZIP/{0}.zip", path);
			task.m_path					= string.Format("ZIP/{0}.zip", path);	// 저장되는 폴더가 된다.
			task.m_name					= path;
			task.m_Version				= 1;
			task.m_Size					= lSize;
			task.versionMgr				= clientVersion;
			m_ABScheduler.AddABTask(task);
		}
	}
	
	void ZipDownloadCompleted()
	{
		bUnZiping							= true;
						
		CurLoadedBundleCount		= 1;		
		curLoadingPos				= 0;

		TotalBundleNum				= _zipFileInfo.Count;
		
		if (!Directory.Exists(AssetBundleHelper.persistentDataPath + "/AssetBundles"))
		{
			Directory.CreateDirectory(AssetBundleHelper.persistentDataPath + "/AssetBundles");
		}
		
		Coroutine co 				= StartCoroutine(UnZipFiles(AssetBundleHelper.persistentDataPath + "/", null, true, RePatchBundle));
	}
	
	
	void RePatchBundle()
	{
		bUnZiping						= false;
		
		// 새로 받은 패치 버전으로 셋팅하고 시작한다..
		int currResource_ver			= ZIP_RES_VER;
		if(RESOURCE_VERSION > currResource_ver )
		{	
			
			currResource_ver = currResource_ver + 1;		// 최초 패치는 1
			for(int ii=currResource_ver; ii<=RESOURCE_VERSION; ii++)
			{
				clientVersion.AddPatchListAddr(webAddr + string.Format("AssetBundles/AssetBundleDatabase/patchlist_{0}_txt.assetbundle", ii) );
			}
		}
		else
		{
#if DEBUG
			clientLog.SetLog("PATCH", "없는 버전의 패치를 시도");
#endif
		}
		
		StartDownloadAB();
	}
	
	void RePatchBundle(Frankfort.Threading.IThreadWorkerObject[] finishedObjects)
	{
        if (zipScheduler != null)
        {
            Destroy(zipScheduler.gameObject);
            zipScheduler        = null;
			
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
        }

		bUnZiping						= false;

		// 새로 받은 패치 버전으로 셋팅하고 시작한다..
		int currResource_ver			= ZIP_RES_VER;
		if(RESOURCE_VERSION > currResource_ver )
		{	
			
			currResource_ver = currResource_ver + 1;		// 최초 패치는 1
			for(int ii=currResource_ver; ii<=RESOURCE_VERSION; ii++)
			{
				clientVersion.AddPatchListAddr(webAddr + string.Format("AssetBundles/AssetBundleDatabase/patchlist_{0}_txt.assetbundle", ii) );
			}
		}
		
		StartDownloadAB();
	}
	
	
	
	public IEnumerator UnZipFiles(string unZipTargetFolderPath, string password, bool isDeleteZipFile, OnEndCallback func)
	{
		

		foreach(ZIPFileInfo zipInfo in _zipFileInfo)
		{
			
			int cntProcessByFrame			= 10000;
            int frameCount					= 0;
			
			ZipInputStream zipStream	= new ZipInputStream(File.OpenRead(zipInfo.name));
			if (!string.IsNullOrEmpty(password))
				zipStream.Password		= password;
			
			ZipEntry ze;
			while ((ze = zipStream.GetNextEntry()) != null)
			{
				string fileName			= ze.Name;
				string filepath			= Path.GetDirectoryName(fileName);
				
				string targetRoot		= Path.GetFullPath(unZipTargetFolderPath);
				if (!targetRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
					targetRoot			+= Path.DirectorySeparatorChar;
				string targetFull		= Path.GetFullPath(Path.Combine(unZipTargetFolderPath, fileName));
				if (!targetFull.StartsWith(targetRoot, StringComparison.Ordinal))
					continue;
				
				if(!string.IsNullOrEmpty(filepath))
				{
					if (!Directory.Exists(unZipTargetFolderPath + filepath))
						Directory.CreateDirectory(unZipTargetFolderPath + filepath);
				}
				
				if(fileName.EndsWith("/"))
					continue;
						
				
				FileStream 		fileStream	= File.Create(unZipTargetFolderPath + fileName);
				int 			fileSize	= (int)ze.Size;
				int 			readCount	= 0;
				
				byte[] 	buf		= new byte[0x40000];				
				
				while( fileSize > 0)
				{
					
					if(fileSize > 0x40000)
						fileSize			-= 0x40000;
					else
					{
						buf					= new byte[fileSize];
						int lastCount		= ReadFully(zipStream, buf, fileSize);
						
						fileStream.Write(buf, 0, lastCount);
						fileSize			= 0;
						
						zipStream.CloseEntry();
						break;
					}
					
					int readNow				= ReadFully(zipStream, buf, 0x40000);
					readCount				+= readNow;
					
					fileStream.Write(buf, 0, readNow);
					
					// 실행을 쪼개서 하기 위해서
					if((++frameCount % cntProcessByFrame) == 0)
					{
					}
				}
				
				fileStream.Close();
				fileStream.Dispose();
			}
			
			zipStream.Close();
			zipStream.Dispose();
			
			// 다 집어 넣고 zip파일을제거
			if (isDeleteZipFile)
			{
				try
                {
                    File.Delete(zipInfo.name);
                }
                catch
                {
                    Debug.Log("파일 없음  : " + zipInfo.name);
                }
			}
			
			fUnZipPercent					= (float)cntProcessByFrame/(float)zipInfo.cnt;
			
			CurLoadedBundleCount			= CurLoadedBundleCount + 1;
			yield return null;
		}
		
		assetBundleMgr.IsLoadingLevel		= false;

		if (func != null)
			func();
	}
	
	private static int ReadFully(Stream stream, byte[] buffer, int count)
	{
		int total = 0;
		while (total < count)
		{
			int n = stream.Read(buffer, total, count - total);
			if (n <= 0)
				break;
			total += n;
		}
		return total;
	}
	
	
	#endregion
	#region Download & Unload Assetbundle

	private void StartDownloadAB()
	{
		if (UIManager.Inst.ngIntro != null)
			UIManager.Inst.ngIntro.Show(true, NGIntro.eIntroState.eIntroStateMax);

		Coroutine co = StartCoroutine(CheckDownLoadbundle());
	}

	IEnumerator CheckDownLoadbundle ()
	{
		// assetbundleinfo.xml을 이용해서 받아야 할 assetbundle을 찾아 새 파일이거나,
		// 수정된 파일이면 받는다.
		// dataPath는 iOS에서 빈 문자열이 된다. Application.persistentDataPath를 대신 사용한다.
		
		List<string> abPersistentPath = new List<string>();
		List<string> abLocalPath = new List<string>();

		bool bFirstDownLoad	= false;

		foreach(XmlElement element in xmlAssetBundlesDoc.DocumentElement.ChildNodes)
		{
			string url  		= element.Name;
			if(File.Exists(AssetBundleHelper.persistentDataPath +"/" + url))
				abPersistentPath.Add(url);
			else
				abLocalPath.Add(url);
		}

		// 5글자 이하의 짧은 이름은 clientVersion.GetVersion()으로 찾을 수 없어 패치가 된다.
		
		string fileList				= StringDefine.PreString(98);
		string downLoadFiles		= string.Empty;

		StringReader reader 		= new StringReader(fileList);

		string str;
		
		while ((str = reader.ReadLine()) != null)
		{
			string temp 						= str.Split('|')[0];
			ABFileTask task				= new ABFileTask();
			string file 						= GetAssetBundleName(temp);
			task.m_URL 							= webAddr + file;
			task.m_path							= file;
			task.m_name							= str.Split('|')[0];
			task.m_Version						= clientVersion.GetVersion(task.m_name);

			m_ABScheduler.AddABTask(task);
		}                

		CurLoadedBundleCount		= 1;
		curLoadingPos				= 0;

		TotalBundleNum				= abLocalPath.Count;
				
		mABState = AssetbundleState.eDownloading;

		yield return 0;
		UIManager.Inst.ngIntro.SetDownloadInfo(false);
		
        UIManager.Inst.ngIntro.Show(true, NGIntro.eIntroState.eDownload);
        UIManager.Inst.ngIntro.SetDownloadInfoEf();
        
		downloadStart		= true;
	}

	public void StartAssetbundleDownload()
	{
		// 3.12업데이트에서는 다운받는 메시지가 없다.
		if (UIManager.Inst.ngIntro != null)
		{
			UIManager.Inst.ngIntro.SetDownloadInfo(false);
		}
		
		mABState = AssetbundleState.eDownloading;

		
		// 옛날 다운로드 화면 보이게 한다.
		UIManager.Inst.ngIntro.Show(true, NGIntro.eIntroState.eDownload);

		
		Coroutine co = StartCoroutine(StartDownLoadbundle());
	}
	
	IEnumerator StartDownLoadbundle ()
	{				
		while(clientVersion.patchListAddr.Count > 0)
		{
			string url			= clientVersion.patchListAddr[0];			
						
			ABPatchListTask task		= new ABPatchListTask();
			task.m_URL					= url;
			
			// 2013-2-22 Server는 patchlist_1_txt.assetbundle를 보고 patchlist1.unity3d로 가정하고 만들었다.
			int end 					= url.LastIndexOf("/");
			task.m_path					= url.Substring(end+1);
			task.m_name					= task.m_path;
			task.m_Version				= 1;
			m_ABScheduler.AddABTask(task);

			// 3.12 업데이트에서는 Loading | 패치 이런말 보이지 않는다.
			
			CurLoadedBundleCount++;
			
			clientVersion.patchListAddr.RemoveAt(0);
			yield return 0;
		}
		
		while(clientVersion.patchList.Count > 0)
		{			
			AssetBundlePatchList patch					= clientVersion.patchList[0];
			
			// 설치버전이 0이 아니면..			 
			int downloadedVer  							= 0;
			int newBundleVersion						= downloadedVer + 1;
			
			int bundleNum								= patch.BundleNum;			
			for(int ii =0 ; ii < bundleNum; ii++)		// NewVersion 은 신규 또는 수정 번호가 된다. 없을 수도 있다.
			{
				int newBundleVer						= patch.BundleList[ii].NewVersion;
				string szName							= patch.BundleList[ii].BundleName;
				
				if (newBundleVer == 0)	// 신규 또는 삭제
				{
					
					// (char *) szPath > (char * name | NONE) (char *nVersion|NONE)  (char path|DEL)
					string szPath						= patch.BundleList[ii].BundlePath;
					
					string[] strResult					= szPath.Split('|');
					if(strResult[2].Equals("NEW") || strResult[2].Equals("NEW"))
					{
						int nVersion					= int.Parse(strResult[1]);
						string curPath					= szName + "/" + szName;
						ABFileTask task					= new ABFileTask();
						task.m_URL						= webAddr + curPath;
						task.m_path						= curPath;
						task.m_name						= szName;
						task.m_Version					= nVersion;
						m_ABScheduler.AddABTask(task);
						
						TotalBundleNum++; 
					}									
					else if(strResult[2].Equals("DEL"))		// 삭제 메시지
					{
						clientVersion.SetVersion(szName, 0);
					}

				}
				else if(newBundleVer > newBundleVersion) // 받을것
				{
					string url 							= szName + "/" + szName + "_" + newBundleVer;
					ZIPFileInfo zip						= new ZIPFileInfo();
					zip.name							= webAddr + url;
					zip.cnt								= newBundleVer;
					
					ABFileTask task						= new ABFileTask();
					task.m_URL							= webAddr + url;
					task.m_path							= url;
					task.m_name							= szName;
					task.m_Version						= newBundleVer;
					m_ABScheduler.AddABTask(task);
					
					TotalBundleNum++;
				}
			}
			clientVersion.SetVersion(patch.BundleName, patch.NewVersion);
			
			clientVersion.patchList.RemoveAt(0);
			yield return 0;
		}

		m_ABScheduler.ABDownloadCompleted		= ABLoadCompleted;
	}

	public void StartReDownLoadbundle(List<ABVersion> paths, OnEndCallback func)
    {
		if (paths.Count == 0)
		{
			if(func != null)
        		func();
			return ;
		}		
		
        foreach (ABVersion ab in paths)
        {
			string url					= ab.szURL;
            if (url != string.Empty)
			{
				ABFileTask task			= new ABFileTask();
				task.m_URL				= webAddr +  url;
				task.m_path				= url;
				task.m_name				= ab.szName;
				task.m_Version			= ab.nVersion;
				m_ABScheduler.AddABTask(task);
			}
        }
        
        m_ABScheduler.ABDownloadCompleted    = func;
    }

	#endregion

	#region XML query
	
	#region XML constant
	
	public const string PRE_LOAD			= "PreLoad";
	public const string VERSION				= "Version";
	public const string ASSET_BUNDLE_PATH	= "Path";
	public const string ATTRIBUTE_BUNDLE_NUM= "BundleNum";	// ..bundle/patchlist1.unity3d	元(원)
	
	// 버전넘버
	public const string RESOURCES_VER 		= "ResourceVer";
	public const string REQUIRE_MIN_VER		= "RequireMinVer";
	public const string CLIENT_MAX_VER		= "ClientMaxVer";
	public const string CLIENT_MID_VER		= "ClientMidVer";
	public const string CLIENT_MIN_VER		= "ClientMinVer";
	public const string MARKET_REVIEW		= "MarketReviewSrv";
	
	public const string ATTRIBUTE_ASSETBUNDLE_SIZE	= "size";

	private const int MAX_DOWNLOD_ATTEMP	= 2;
	#endregion

	public List<ABVersion> GetAssetbundleAllPath()
	{
		List<ABVersion> ZIPFileInfo 		= new List<ABVersion>(300);

		XmlNodeList elements				= xmlAssetBundlesDoc.DocumentElement.ChildNodes;
		for(int ii=0; ii<elements.Count; ii++)
		{
			XmlElement element				= elements.Item(ii) as XmlElement;
			
			ABVersion ver					= new ABVersion();

			ver.nVersion					= int.Parse(element.GetElementsByTagName(VERSION).Item(0).InnerText);
			
			long lSize;
			long.TryParse(element.GetAttribute(ATTRIBUTE_ASSETBUNDLE_SIZE), out lSize);
			ver.size						= lSize;
			ver.szName						= element.Name;
			
			XmlNodeList pathlist			= element.GetElementsByTagName(ASSET_BUNDLE_PATH);
			ver.szURL						= pathlist.Item(0).InnerText;
			
			ZIPFileInfo.Add(	ver);
		}
		
		return ZIPFileInfo;
	}
	
	 string GetAssetName(string fullPath)
	 {
		 string[] fileSplits = fullPath.Split('/');
		 string[] fileSplits2 = fileSplits[fileSplits.Length -1].Split('.');
	
		 return fileSplits2[0].ToLower();
	 }
	
	
	string GetAssetName2(string fullPath)
	{
		 string[] fileSplits = fullPath.Split('/');
		 string[] fileSplits2 = fileSplits[fileSplits.Length -1].Split('.');
	
		 return fileSplits2[0];
	}

	public long GetSize(string bundlePath)
	{
		XmlElement element = xmlAssetBundlesDoc.DocumentElement.GetElementsByTagName(bundlePath).Item(0) as XmlElement;
		if(element == null)
			return 0;

		long lSize;
		long.TryParse(element.GetAttribute(ATTRIBUTE_ASSETBUNDLE_SIZE), out lSize);

		return lSize;
	}
	
	public int GetVersion(string bundlePath)
	{
		XmlElement element = xmlAssetBundlesDoc.DocumentElement.GetElementsByTagName(bundlePath).Item(0) as XmlElement;
		if(element == null)
			return 0;
		
		return int.Parse(element.GetElementsByTagName(VERSION).Item(0).InnerText);
	}
		
	public string GetAssetURL(string assetName)
	{
		XmlElement element		= xmlAssetBundlesDoc.DocumentElement.GetElementsByTagName(assetName).Item(0) as XmlElement;
		if(element == null)
			return string.Empty;
		
		return element.GetElementsByTagName(ASSET_BUNDLE_PATH).Item(0).InnerText;
	}

	public string GetAssetBundleName(string assetName)
	{
		XmlElement element = xmlAssetBundlesDoc.DocumentElement.GetElementsByTagName(assetName).Item(0) as XmlElement;
		if(element == null)
			return assetName;

		return element.InnerText;
	}
	
	#endregion
	#region Load AssetBundle

	public void LoadScene(string sceneName)
	{
		if(useAssetBundle)
		{
			if(curScene == sceneName)
			{
				if(!Managers.Procedure.bDontClear)			// 프로시져가 바뀌지 않을때
					EntityMgr.Instance.RemoveObjects();
					
				if(OnSceneChange != null)
				{
					OnSceneChange();			// 이동할때 어떤 작업을 하길 원하는 함수가 있는지 보자.
				}
				
				return;
			}
			
			bWarpZoneChange						= false;
				
			ObjectLoader.CacheClear();
			EntityMgr.Instance.RemoveAll();
			EntityMgr.Instance.petContainer.ClearAllPetObjs();
						
			curScene							= sceneName;
			TotalBundleNum						= 0;

			CurLoadedBundleCount				= 1;
			curLoadingPos						= 0; 

			isLoadingLevel						= true;

			ABFileSceneTask	task				= new ABFileSceneTask();
			task.m_SceneName					= sceneName;
			m_ABScheduler.AddABTask(task);
		}
		else
		{
			if(curScene == sceneName && Managers.Procedure.bDontClear)		// 같은 존 안의 이동: 번들 경로처럼 씬과 오브젝트를 그대로 둔다
				return;
			curScene = sceneName;
			Application.LoadLevel(sceneName);		// file:/// 에 파일 없음
		}
	}

	IEnumerator LoadSceneAsync(string sceneName)
	{
		PacketHandler.pauseParser				= true;			// 프로시져에서 씬을 이동 중 일때는 패킷이 들어오지 않는다

		string filename							= AssetBundleManager.Instance.GetAssetURL(sceneName);
		string file 							= "file://" + AssetBundleHelper.persistentDataPath + "/" + filename;

		WWW www									= new WWW(file);
		yield return www;

		UnityEngine.Object[] allAssets			= www.assetBundle.LoadAll();

		AsyncOperation async					= Application.LoadLevelAsync(sceneName);
		yield return async;
		
		AsyncOperation tAsync                   = Resources.UnloadUnusedAssets();
		
		if(Camera.main != null)
		{
			// 앞씬의 Cull을 사용하지 않는다.
			// GUI Layer에 있으면 컬리 안됨
			Camera.main.cullingMask				&= ~(1 << (LayerMask.NameToLayer("GUI") & 31));
			Camera.main.cullingMask				&= ~(1 << (LayerMask.NameToLayer("MiniMap") & 31));
		}
		
		AssetBundleManager.Instance.IsLoadingLevel		= false;
		PacketHandler.pauseParser				= false;

		www.assetBundle.Unload(false);
		www.Dispose();

		if(AssetBundleManager.OnSceneChange != null)
		{
			AssetBundleManager.OnSceneChange();			// 이동할때 어떤 작업을 하길 원하는 함수가 있는지 보자.
		}		
	}

	#endregion

	public	bool	downloadStart;


	#region Update CallBackFuncs
	private float toolTipTime			= 0;
	private float curLoadingPos			= 0;

	void LateUpdate()
	{
		if(m_ABScheduler != null)
			m_ABScheduler.Run();

 		if(!isLoadingLevel && TotalBundleNum == 0)
		{
			MemoryClear.Update();
		}
	}

	void Update()
	{	
		if(loadingEnable)
		{
			float addSpeed = 2f;
			if(mABState == AssetbundleState.eDownloading)
				UIManager.Inst.ngIntro.SetDotSpeed(addSpeed);
			else if(mABState == AssetbundleState.eChecking)
				UIManager.Inst.ngIntro.SetDotSpeed(addSpeed);

		
			float AddPos;

			if(downloadStart)
			{
                float curPos        = (float)CurLoadedBundleCount/(float)TotalBundleNum;
                float curPrevPos    = Mathf.Max(0, (float)(CurLoadedBundleCount - 1)/(float)TotalBundleNum);
				
				if (UIManager.Inst.ngIntro.GetState() == NGIntro.eIntroState.eDownload)
				{
					if (bUnZiping)
					{
                        UIManager.Inst.ngIntro.SetDownloadInfo1(StringDefine.PreString(6));
                        szDownState = string.Format("{0}%", Mathf.RoundToInt((float)CurLoadedBundleCount/(float)TotalBundleNum * 100f));
                        UIManager.Inst.ngIntro.SetDownloadInfo2(szDownState);

                        AddPos          = Mathf.Lerp(curPrevPos, curPos, fUnZipPercent);
                        curLoadingPos   = Mathf.Max(curLoadingPos, AddPos);
                        UIManager.Inst.ngIntro.SetProgressPos(curLoadingPos);
					}
					else
					{
	                    float progress = 0;                                             // 패치 파일이 끝나면 패치 파일 1개의 진행 상태를 반영.
						
						if(m_ABScheduler.m_CurABTask != null
                            && m_ABScheduler.m_CurABTask != null)
	                    {						
							if(m_ABScheduler.m_CurABTask.GetType() == typeof(ABNormalZipFileTask))			// unity3d 용
							{
                                curPos          = Mathf.Max(0, (float)(_zipFileInfo.Count - TotalBundleNum + CurLoadedBundleCount)/(float)_zipFileInfo.Count);
                                curPrevPos      = Mathf.Max(0, (float)(_zipFileInfo.Count - TotalBundleNum + CurLoadedBundleCount - 1)/(float)_zipFileInfo.Count);
								progress		= m_ABScheduler.m_CurABTask.curDownloadPercent;
							}

	                    }
                        UIManager.Inst.ngIntro.SetDownloadInfo1(UnZipMessage);
                        szDownState = string.Format("{0}%", Mathf.RoundToInt((float)CurLoadedBundleCount/(float)TotalBundleNum * 100f));
                        UIManager.Inst.ngIntro.SetDownloadInfo2(szDownState);
                        
                        
                        AddPos          = Mathf.Lerp(curPrevPos, curPos, progress);
                        curLoadingPos   = Mathf.Max(curLoadingPos, AddPos);
                        UIManager.Inst.ngIntro.SetProgressPos(curLoadingPos);
					}
				}				
			}
		}
	}

    public static string UnZipMessage = string.Empty;
	

	#endregion

	#region OnDestroy CallBackFuncs
		
	void OnDestroy()
	{
		MenuMgr.Save();
	}

	#endregion


	#region DEBUG
	
	public void Test_AddAssetBundle(string fileName)
	{
		
		string assetName		= Path.GetFileNameWithoutExtension(fileName);
		XmlElement header		= xmlAssetBundlesDoc.CreateElement(assetName);

		XmlElement version		= xmlAssetBundlesDoc.CreateElement(VERSION);
		version.InnerText		= "1";
		
		XmlElement path			= xmlAssetBundlesDoc.CreateElement(ASSET_BUNDLE_PATH);
		path.InnerText			= "AssetBundles/Resources/Data/" + fileName; 
				

		if(File.Exists(path.InnerText))
		{
			FileInfo info			= new FileInfo(path.InnerText);
			header.SetAttribute(ATTRIBUTE_ASSETBUNDLE_SIZE, info.Length.ToString());
		}

		XmlNode verNode			= header.AppendChild(version);
		XmlNode pathNode		= header.AppendChild(path);
		XmlNode rootNode		= xmlAssetBundlesDoc.DocumentElement.AppendChild(header);
		
	}
	#endregion

	
}
