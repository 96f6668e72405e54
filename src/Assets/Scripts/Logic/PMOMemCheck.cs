/*
 * Measures heap and time changes between checkpoints, either per instance from construction or
 * through static fields set by Init. Each reset and check calls CallMemoryInfo on the manager
 * singleton and reads AssetBundleManager.UsedHeapSize and Time.realtimeSinceStartup.
 */
using UnityEngine;

public class PMOMemCheck {

    private string      szName;
    private int         startMem;
    private float       startTime;

    public static string strClassName;
    public static int s_startMem;
    public static float s_startTime;

    public PMOMemCheck( string szName )
    {
        this.szName = szName;
        Reset();
    }

    public static void Init(string szMain)
    {
        strClassName = szMain;
        reset();
    }

    public static void reset()
    {
        KakaoManager.Instance.CallMemoryInfo();

        s_startMem = AssetBundleManager.UsedHeapSize;
        s_startTime = Time.realtimeSinceStartup;
    }

    public static void checkandreset(string szDesc)
    {
    }

    public static void check(string szDesc)
    {
        int deltaMem = AssetBundleManager.UsedHeapSize - s_startMem;
        float deltaTime = Time.realtimeSinceStartup - s_startTime;
		KakaoManager.Instance.CallMemoryInfo();
    }

    public void Reset()
    {
		KakaoManager.Instance.CallMemoryInfo();
		
        startMem = AssetBundleManager.UsedHeapSize;
        startTime = Time.realtimeSinceStartup;
    }

    public void Check( string szDesc )
    {
        int deltaMem = AssetBundleManager.UsedHeapSize - startMem;
        float deltaTime = Time.realtimeSinceStartup - startTime;
		KakaoManager.Instance.CallMemoryInfo();
    }

    /// <summary>
    /// Check runs against the old baseline before Reset moves it, so the order matters.
    /// </summary>
    public void CheckAndReset( string szDesc )
    {
        Check(szDesc);
        Reset();
    }

    /// <summary>
    /// Returns the time since the last baseline and moves the baseline to now, so consecutive calls
    /// measure intervals. Example: a baseline of 2.0 with now at 2.5 returns 0.5. The memory
    /// baseline is left unchanged.
    /// </summary>
    public float GetDeltaTime()
    {
        float deltaTime = Time.realtimeSinceStartup - startTime;
        startTime = Time.realtimeSinceStartup;
        return deltaTime;
    }

    /// <summary>
    /// Like GetDeltaTime, but for heap size: it returns the growth since the baseline and then
    /// rebases it.
    /// </summary>
    public int GetDiffMemory()
    {
        KakaoManager.Instance.CallMemoryInfo();
        int deltaMem = AssetBundleManager.UsedHeapSize - startMem;
        startMem = AssetBundleManager.UsedHeapSize;
        return deltaMem;
    }
}
