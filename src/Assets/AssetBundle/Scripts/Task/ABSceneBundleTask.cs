/*
 * Downloads a scene asset bundle through Unity's WWW cache, then loads the named scene. Start must
 * run first to create the request; each Excute call then reports retry, failure, progress or
 * completion. After the download, Excute advances the scene state by one step per call. End
 * releases the bundle and signals the scene change.
 */
using UnityEngine;

public class ABSceneBundleTask : ABTaskBase
{
	enum SceneLoadState
	{
		eReadUnload = 0,
		eUnloadAssets,
		eLoadLevel,
		eLoadingScene,
		eLoadCompleted,
	}

	SceneLoadState m_SceneLoadState;
	public string m_SceneName;

	public ABSceneBundleTask() 
	{

	}

	public override void Start()
	{
		m_SceneLoadState = SceneLoadState.eReadUnload;
		m_CachedWWW = WWW.LoadFromCacheOrDownload(m_URL, m_Version);
	}

	public override ABTaskRet Excute()
	{

		if( null == m_CachedWWW || null != m_CachedWWW.error )
		{
			// Failure comes only once the retry count is above the limit, so a count equal to the
			// limit still gets one more retry.
			if( MAX_DOWNLOD_ATTEMP < m_ReDownloadCount)
			{
				m_State = ABTaskRet.eFailed;
			}
			else
			{
				m_ReDownloadCount++;
				m_State = ABTaskRet.eReDownLoad;
			}
			return m_State;
		}
		

		if (!m_CachedWWW.isDone)
		{
			curDownloadPercent = m_CachedWWW.progress;
			m_State = ABTaskRet.eDownLoading;
		}
		else
		{
			switch( m_SceneLoadState )
			{
			// The first two states do no work; each only spends one call before the level load
			// starts.
			case SceneLoadState.eReadUnload:
				m_SceneLoadState = SceneLoadState.eUnloadAssets;
				m_State = ABTaskRet.eDownLoading;
				break;

			case SceneLoadState.eUnloadAssets:
				m_SceneLoadState = SceneLoadState.eLoadLevel;
				m_State = ABTaskRet.eDownLoading;
				break;

			case SceneLoadState.eLoadLevel:
				Application.LoadLevel(m_SceneName);
				m_SceneLoadState = SceneLoadState.eLoadingScene;
				m_State = ABTaskRet.eDownLoading;
				break;

			case SceneLoadState.eLoadingScene:
				if (!Application.isLoadingLevel)
				{
					m_State = ABTaskRet.eComplete;
				}
				else
				{
					m_State = ABTaskRet.eDownLoading;
				}
				break;

			default:
				m_State = ABTaskRet.eDownLoading;
				break;
			}
		}

		return m_State;
	}

	public override void End()
	{
		if (null != m_CachedWWW)
		{
			if ( null != m_CachedWWW.assetBundle)
				m_CachedWWW.assetBundle.Unload(false);
			AssetBundleManager.Instance.IsLoadingLevel = false;

			// 씬변경 완료 이벤트 발생
			if( null != AssetBundleManager.OnSceneChange)
				AssetBundleManager.OnSceneChange.Invoke();
		}
	}
}
