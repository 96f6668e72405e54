// 서버 관련 값: 접속 중인 세션 서버 주소(ForcedServerLogin.config), 이벤트 이미지를 받는 주소(다운로드 루트)
public static class ServerConstants
{
	public static string serverIP
	{
		get { return ConfigMgr.szForcedSessionServIP; }
	}

	public static string eventDownloadURLBase
	{
		get { return AssetBundleManager.szDownloadDataRoot.TrimEnd('/'); }
	}
}
