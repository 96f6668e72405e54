/*
 * Loads a scene from an uncompressed asset bundle as a polled task that advances at most one step
 * per Excute call. Start opens a bundle named after the scene with a "_unity" suffix. Once that
 * bundle reports done, Excute forces a garbage collection, loads all of its assets, calls
 * Application.LoadLevel with the bare scene name, waits for the load to finish, requests unloading
 * of unused assets, and then returns eComplete. End clears the manager's loading flag, raises
 * OnSceneChange and closes the bundle. Start must run before Excute because it creates abScene.
 */
using UnityEngine;
using System;

public class ABUnCompressFileSceneTask : ABTaskBase
{
    private enum SceneLoadState
    {
        eReadUnload,
        eUnloadAssets,
        eLoadALL,
        eLoadLevel,
        eLoadingScene,
        eLoadCompleted,
        eCompleted
    }

    private UnCompressedAB abScene;
    private AssetBundle sceneBundle;
    private SceneLoadState m_SceneLoadState;
    private float fStartTime;


    public string m_SceneName = null;

    public override void Start()
    {
        // For example, scene "Town" opens bundle "Town_unity", while LoadLevel below still uses
        // "Town".
        abScene = new UnCompressedAB(m_SceneName + "_unity");
        m_SceneLoadState = SceneLoadState.eReadUnload;
    }

    public override ABTaskRet Excute()
    {

        // Until the bundle is done, every call returns eDownLoading and the state stays unchanged.
        if (abScene.IsDone() == false)
        {
            m_State = ABTaskRet.eDownLoading;
            return m_State;
        }

        switch (m_SceneLoadState)
        {
            case SceneLoadState.eReadUnload:
                m_SceneLoadState = SceneLoadState.eLoadALL;
                // A full garbage collection runs once the bundle is ready and before any of its
                // assets load; the next call then moves on to loading.
                GC.Collect();
                m_State = ABTaskRet.eDownLoading;
                return m_State;
            case SceneLoadState.eLoadALL:
                {
                    fStartTime = Time.realtimeSinceStartup;
                    m_SceneLoadState = SceneLoadState.eLoadLevel;
                    // Every asset in the opened bundle is loaded before the level is loaded by
                    // name.
                    UnityEngine.Object[] temp = abScene.GetAB().LoadAll();


                    // In the Windows editor fog is forced off here, and again after each later
                    // step of the load.
                    if (Application.platform == RuntimePlatform.WindowsEditor)
                    {
                        RenderSettings.fog = false;
                    }

                    m_State = ABTaskRet.eDownLoading;
                    return m_State;
                }
            case SceneLoadState.eLoadLevel:
                {
                    Application.LoadLevel(m_SceneName);
                    if (Application.platform == RuntimePlatform.WindowsEditor)
                    {
                        RenderSettings.fog = false;

                    }
                    m_SceneLoadState = SceneLoadState.eLoadingScene;

                    m_State = ABTaskRet.eDownLoading;
                    return m_State;
                }
            case SceneLoadState.eLoadingScene:
                {
                    // Repeats this state, returning eDownLoading, while Unity still reports a
                    // level load in progress.
                    if (!Application.isLoadingLevel)
                    {
                        if (Application.platform == RuntimePlatform.WindowsEditor)
                        {
                            RenderSettings.fog = false;

                        }

                        m_SceneLoadState = SceneLoadState.eLoadCompleted;



                        float loadingTime = Time.realtimeSinceStartup - fStartTime;

                        m_State = ABTaskRet.eDownLoading;
                        return m_State;
                    }

                    m_State = ABTaskRet.eDownLoading;
                    return m_State;
                }

            case SceneLoadState.eLoadCompleted:
                {
                    if (Application.platform == RuntimePlatform.WindowsEditor)
                    {
                        RenderSettings.fog = false;
                    }
                    m_SceneLoadState = SceneLoadState.eCompleted;
                    // Requests unloading of unreferenced assets; the following call returns
                    // eComplete.
                    AsyncOperation m_async = Resources.UnloadUnusedAssets();

                    m_State = ABTaskRet.eDownLoading;
                    return m_State;
                }
            // Terminal state: this call and every later one return eComplete.
            case SceneLoadState.eCompleted:
                m_State = ABTaskRet.eComplete;
                return ABTaskRet.eComplete;
            default:
                m_State = ABTaskRet.eDownLoading;
                return m_State;
        }

    }

    public override void End()
    {
        // Unlike ABFileSceneTask.End, this leaves the packet parser flag and camera culling mask
        // unchanged.
        AssetBundleManager.Instance.IsLoadingLevel = false;
        if (AssetBundleManager.OnSceneChange != null)
        {


            AssetBundleManager.OnSceneChange();

        }
        // The bundle is closed only after OnSceneChange subscribers have run.
        abScene.Close();
    }

 
}
