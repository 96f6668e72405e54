/*
 * Keeps static, process-wide timeline state: the target object, its animation clip, the track
 * list, selection indices and a morph array. It turns '+'-separated key strings into
 * ScriptableObject track items, where each token's leading prefix picks the field to fill. It
 * converts between frames and seconds with the clip's frame rate, samples the clip or drives the
 * current morph at a given frame, and plays sounds either through Managers.Audio or by loading
 * clips from Resources. The frame and time helpers read aniClip directly, so it must be assigned
 * before they run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour, but every member is static, so the state belongs to the type and not
/// to any component instance.
/// </summary>
public class TR_SysCore : MonoBehaviour
{
    private static Dictionary<string, Material> tmpMat = new Dictionary<string, Material>();
    private static bool s_bSaveMat = false;
    public const int BaseLength = 4;
    public static GameObject gameObj;
    public static AnimationClip aniClip;
    public static TR_Key selKey = null;
    public static int nCurrentMor = 0;
    public static int selectedTrack = 0;
    public static int selectFrame = 1;
    public static int selKeyInx = -1;
    /// <summary>
    /// Starts at 100 and is only recomputed by RefreshframeNum.
    /// </summary>
    public static int frameNum = 100;
    public static int startFrame = 1;
    public static int endFrame = 1;
    public static GameObject tmpGO;
    public static AnimationClip tmpAC;
    private static string currentAni;
    public static MegaMorph[] mor;
    /// <summary>
    /// Indexed by selectedTrack and GetTrack; ClearAll empties it.
    /// </summary>
    public static List<TR_Track> Tracks = new List<TR_Track>();

    public static void RefreshframeNum()
    {
        // Sets frameNum to the clip's frame count plus 50 spare frames, with the cast truncating.
        // For example, 30 fps × 1.99 s = 59.7 becomes 59, giving 109. With no clip, the previous
        // value stays.
        if ((UnityEngine.Object) TR_SysCore.aniClip)
            TR_SysCore.frameNum = (int) (TR_SysCore.aniClip.frameRate * TR_SysCore.aniClip.length) + 50;
    }

    public static int getTrackCount()
    {
        return TR_SysCore.Tracks.Count;
    }

    public static void ClearAll()
    {
        TR_SysCore.Tracks.Clear();
        // Resets the selection so it does not point past the now-empty list.
        TR_SysCore.selectedTrack = 0;
    }

    public static TR_FXHideUnHide buildFXHideUnHidelass(string str)
    {
        TR_FXHideUnHide instance = (TR_FXHideUnHide) ScriptableObject.CreateInstance<TR_FXHideUnHide>();
        // Tokens with an unknown prefix are ignored, and an empty input yields one empty token,
        // which returns a default instance. Numeric tokens go through Convert.ToInt32, which
        // throws on non-numeric text. The "True" comparison is case-sensitive, so "true" gives
        // false. Example: "fsTrue+fpHead+sf10" sets isHideFx true, ParentSlot "Head" and
        // startFrame 10.
        foreach (string str1 in str.Split('+'))
        {
            if (str1.StartsWith("fs"))
                instance.isHideFx = str1.Substring(2) == "True";
            else if (str1.StartsWith("fp"))
                instance.ParentSlot = str1.Substring(2);
            else if (str1.StartsWith("sf"))
                instance.startFrame = Convert.ToInt32(str1.Substring(2));
            else if (str1.StartsWith("nf"))
                instance.numFrames = Convert.ToInt32(str1.Substring(2));
            else if (str1.StartsWith("nt"))
                instance.numTrack = Convert.ToInt32(str1.Substring(2));
            else if (str1.StartsWith("tn"))
                instance.trackName = str1.Substring(2);
        }
        return instance;
    }

    public static TR_SND buildSNDclass(string str)
    {
        TR_SND instance = (TR_SND) ScriptableObject.CreateInstance<TR_SND>();
        // Here "fc" fills numFrames and "nf" fills numTrack, whereas the hide/unhide builder reads
        // "nf" as numFrames, so each builder's prefixes must be matched to it.
        foreach (string str1 in str.Split('+'))
        {
            if (str1.StartsWith("af"))
                instance.folder = str1.Substring(2);
            else if (str1.StartsWith("cn"))
                instance.clipName = str1.Substring(2);
            else if (str1.StartsWith("sf"))
                instance.startFrame = Convert.ToInt32(str1.Substring(2));
            else if (str1.StartsWith("fc"))
                instance.numFrames = Convert.ToInt32(str1.Substring(2));
            else if (str1.StartsWith("nf"))
                instance.numTrack = Convert.ToInt32(str1.Substring(2));
            else if (str1.StartsWith("st"))
                instance.sndType = Convert.ToInt32(str1.Substring(2));
            else if (str1.StartsWith("tn"))
                instance.trackName = str1.Substring(2);
        }
        return instance;
    }

    public static TR_Base buildDMGclass(string str)
    {
        TR_Base instance = (TR_Base) ScriptableObject.CreateInstance<TR_Base>();
        foreach (string str1 in str.Split('+'))
        {
            if (str1.StartsWith("sf"))
                instance.startFrame = Convert.ToInt32(str1.Substring(2));
            else if (str1.StartsWith("fc"))
                instance.numFrames = Convert.ToInt32(str1.Substring(2));
            else if (str1.StartsWith("nf"))
                instance.numTrack = Convert.ToInt32(str1.Substring(2));
            else if (str1.StartsWith("tn"))
                instance.trackName = str1.Substring(2);
        }
        return instance;
    }

    public static TR_SHADER buildSHADERclass(string str)
    {
        TR_SHADER instance = (TR_SHADER) ScriptableObject.CreateInstance<TR_SHADER>();
        foreach (string str1 in str.Split('+'))
        {
            // This check is a separate if outside the else-if chain and uses a three-letter
            // prefix, hence Substring(3). A "sdf" token then runs through the chain without
            // matching, because no other prefix starts with "sd", and "sf" cannot match "sdf".
            if (str1.StartsWith("sdf"))
                instance.folder = str1.Substring(3);
            if (str1.StartsWith("sn"))
                instance.shaderName = str1.Substring(2);
            else if (str1.StartsWith("sf"))
                instance.startFrame = Convert.ToInt32(str1.Substring(2));
            else if (str1.StartsWith("fc"))
                instance.numFrames = Convert.ToInt32(str1.Substring(2));
            else if (str1.StartsWith("nf"))
                instance.numTrack = Convert.ToInt32(str1.Substring(2));
            else if (str1.StartsWith("tn"))
                instance.trackName = str1.Substring(2);
        }
        return instance;
    }

    public static TR_FX buildFXclass(string str)
    {
        TR_FX instance = (TR_FX) ScriptableObject.CreateInstance<TR_FX>();
        foreach (string str1 in str.Split('+'))
        {
            // "fo" loads a prefab from Resources. "fc" here finds a scene object by name instead
            // of a frame count, and numFrames comes from "fq". Vector tokens must use the
            // vec3ToStr format.
            if (str1.StartsWith("fo"))
                instance.Fx = (GameObject) Resources.Load(str1.Substring(2));
            else if (str1.StartsWith("fc"))
                instance.FxChild = GameObject.Find(str1.Substring(2));
            else if (str1.StartsWith("fs"))
                instance.SlotName = str1.Substring(2);
            else if (str1.StartsWith("ft"))
                instance.bFollow = str1.Substring(2) == "True";
            else if (str1.StartsWith("ps"))
                instance.Position = TR_SysCore.strTovec3(str1.Substring(2));
            else if (str1.StartsWith("rt"))
                instance.Rotation = TR_SysCore.strTovec3(str1.Substring(2));
            else if (str1.StartsWith("sc"))
                instance.Scale = TR_SysCore.strTovec3(str1.Substring(2));
            else if (str1.StartsWith("sf"))
                instance.startFrame = Convert.ToInt32(str1.Substring(2));
            else if (str1.StartsWith("fq"))
                instance.numFrames = Convert.ToInt32(str1.Substring(2));
            else if (str1.StartsWith("nf"))
                instance.numTrack = Convert.ToInt32(str1.Substring(2));
            else if (str1.StartsWith("tn"))
                instance.trackName = str1.Substring(2);
        }
        return instance;
    }

    public static string vec3ToStr(Vector3 v)
    {
        // Invariant culture keeps '.' as the decimal point so ',' stays free as the component
        // separator. Example: (1.5, 0, -2) gives "(1.5,0,-2)".
        return "(" + v.x.ToString(CultureInfo.InvariantCulture) + "," + v.y.ToString(CultureInfo.InvariantCulture) + "," + v.z.ToString(CultureInfo.InvariantCulture) + ")";
    }

    public static Vector3 strTovec3(string str)
    {
        // Trace: "(1.5,0,-2)" splits into "(1.5", "0" and "-2)". Remove(0,1) drops the leading
        // character and Split(')') trims the tail, giving (1.5, 0, -2). Any component count other
        // than 3 yields the zero vector.
        string[] strArray = str.Split(',');
        if (strArray.Length != 3)
            return new Vector3(0.0f, 0.0f, 0.0f);
        string[] strArray1 = strArray[2].Split(')');
        return new Vector3(Convert.ToSingle(strArray[0].Remove(0, 1), CultureInfo.InvariantCulture), Convert.ToSingle(strArray[1], CultureInfo.InvariantCulture), Convert.ToSingle(strArray1[0], CultureInfo.InvariantCulture));
    }

    public static Color strToCol(string str)
    {
        // Expects Unity's "RGBA(r, g, b, a)" text. float.Parse accepts the spaces left after each
        // comma. Example: "RGBA(1.000, 0.500, 0.000, 1.000)" gives (1, 0.5, 0, 1), and any count
        // other than four parts gives white.
        string str1 = str.Replace("RGBA(", string.Empty);
        string str2 = str1.Replace(")", string.Empty);
        char[] chArray = new char[1] {','};
        string[] strArray = str2.Split(chArray);
        return strArray.Length != 4 ? Color.white : new Color(float.Parse(strArray[0], CultureInfo.InvariantCulture), float.Parse(strArray[1], CultureInfo.InvariantCulture), float.Parse(strArray[2], CultureInfo.InvariantCulture), float.Parse(strArray[3], CultureInfo.InvariantCulture));
    }

    public static void setFX(GameObject argfx)
    {
    }

    public static void setFxPos(GameObject fxpos)
    {
    }

    public static void previewFrame(float frame, float frameRate)
    {
        // Poses gameObj from aniClip at frame/frameRate seconds. For example, frame 15 at 30 fps
        // samples 0.5 s. Both statics must already be set.
        TR_SysCore.gameObj.SampleAnimation(TR_SysCore.aniClip, TR_SysCore.getTime(frameRate, frame));
    }

    public static float getTime(float frameRate, float numberOfFrames)
    {
        // Float division with no zero check, so a frameRate of 0 yields Infinity, or NaN when the
        // frame count is also 0.
        return numberOfFrames / frameRate;
    }

    public static float frameToTime(int frame)
    {
        return (float) frame / TR_SysCore.aniClip.frameRate;
    }

    public static int timeToFrame(float time)
    {
        // Floors, so 0.499 s at 30 fps is 14.97, which becomes frame 14. A round trip through
        // frameToTime can therefore drop a frame.
        return Mathf.FloorToInt(time * TR_SysCore.aniClip.frameRate);
    }

    public static TR_Track GetTrack(int t)
    {
        // Returns null only when t is at or past the end. A negative t reaches the list indexer.
        return TR_SysCore.Tracks.Count <= t ? (TR_Track) null : TR_SysCore.Tracks[t];
    }

    public static void playMorph(float frame, float frameRate)
    {
        // Does nothing when there is no morph array or the current slot is null. nCurrentMor
        // itself is not range-checked.
        if (TR_SysCore.mor == null || !((UnityEngine.Object) TR_SysCore.mor[TR_SysCore.nCurrentMor] != (UnityEngine.Object) null))
            return;
        TR_SysCore.mor[TR_SysCore.nCurrentMor].ModEnabled = true;
        TR_SysCore.mor[TR_SysCore.nCurrentMor].animate = true;
        // animtime is in seconds, using the same frame/frameRate conversion as previewFrame.
        TR_SysCore.mor[TR_SysCore.nCurrentMor].animtime = TR_SysCore.getTime(frameRate, frame);
    }

    public static void endMorph()
    {
        if (TR_SysCore.mor == null)
            return;
        // Turns off and rewinds every morph in the array, not just the current one.
        for (int index = 0; index < TR_SysCore.mor.Length; ++index)
        {
            TR_SysCore.mor[index].animate = false;
            TR_SysCore.mor[index].animtime = 0.0f;
            TR_SysCore.mor[index].ModEnabled = false;
        }
    }

    public static void SndPlay(TR_SND snd)
    {
        // sndType 0 plays a named clip, sndType 1 plays a footstep picked from the ground cell,
        // and any other value returns silently.
        if (snd.sndType == 0)
        {
            if ((bool) (UnityEngine.Object) Managers.Audio)
            {
                // The audio manager receives only clipName. folder matters only on the Resources
                // fallback, which plays at the main camera at half volume.
                Managers.Audio.Play(snd.clipName);
                return;
            }
            AudioClip clip = Resources.Load(snd.folder + "/" + snd.clipName) as AudioClip;
            if (!((UnityEngine.Object) clip != (UnityEngine.Object) null))
                return;
            AudioSource.PlayClipAtPoint(clip, ((Component) Camera.main).gameObject.transform.position, 0.5f);
        }
        else
        {
            if (snd.sndType != 1)
                return;
            // With an owner, the ground cell under its x/z position is reduced to an int property
            // that, together with a body type, picks the footstep sound name.
            if (snd.ownerEntity != null)
            {
                CellDataHelper.CellProperty cellProperty = CellDataHelper.GetCellProperty(snd.ownerEntity.m_vPos.x, snd.ownerEntity.m_vPos.z);
                int footProperty = CellDataHelper.ConvertCellProperty(cellProperty);
                string soundNameByProperty;
                // Players, and entities whose object name contains "girl" in any case, use body
                // type 0. Others get the body type from their model name.
                if (snd.ownerEntity is EntityPlayer)
                {
                    soundNameByProperty = MonsterData.GetFootStepSndNameByProperty(footProperty, 0);
                }
                else if ((UnityEngine.Object) snd.ownerEntity.entityGO != (UnityEngine.Object) null && ((UnityEngine.Object) snd.ownerEntity.entityGO).name.ToLower().Contains("girl"))
                {
                    soundNameByProperty = MonsterData.GetFootStepSndNameByProperty(footProperty, 0);
                }
                else
                {
                    soundNameByProperty = MonsterData.GetFootStepSndNameByProperty(footProperty, MonsterData.GetMonsterBodyType(snd.ownerEntity.m_strModelName));
                }
                if (soundNameByProperty != null)
                {
                    // Resources.Load paths omit the file extension, so ".ogg" is stripped before
                    // either lookup.
                    string str = soundNameByProperty.Replace(".ogg", string.Empty);
                    if ((UnityEngine.Object) Managers.Audio != (UnityEngine.Object) null)
                    {
                        Managers.Audio.Play(str);
                        return;
                    }
                    AudioClip clip = Resources.Load("Data/Sounds/Effects/FootStep/" + str) as AudioClip;
                    if (!((UnityEngine.Object) clip != (UnityEngine.Object) null))
                        return;
                    AudioSource.PlayClipAtPoint(clip, ((Component) Camera.main).gameObject.transform.position, 0.5f);
                    return;
                }
                return;
            }
            // Without an owner, the object tagged "Player" is used instead. Here the name must
            // equal "girl" exactly, ignoring case, and the body type is looked up from the object
            // name rather than a model name.
            GameObject gameObject = GameObject.FindGameObjectWithTag("Player");
            if (!((UnityEngine.Object) gameObject != (UnityEngine.Object) null))
                return;
            CellDataHelper.CellProperty playerCellProperty = CellDataHelper.GetCellProperty(gameObject.transform.position.x, gameObject.transform.position.z);
            int playerFootProperty = CellDataHelper.ConvertCellProperty(playerCellProperty);
            string name = ((UnityEngine.Object) gameObject).name;
            string stepSndNameByProperty;
            if (name.ToLower() == "girl")
            {
                stepSndNameByProperty = MonsterData.GetFootStepSndNameByProperty(playerFootProperty, 0);
            }
            else
            {
                stepSndNameByProperty = MonsterData.GetFootStepSndNameByProperty(playerFootProperty, MonsterData.GetMonsterBodyType(name));
            }
            if (stepSndNameByProperty == null)
                return;
            string stepName = stepSndNameByProperty.Replace(".ogg", string.Empty);
            if ((UnityEngine.Object) Managers.Audio != (UnityEngine.Object) null)
            {
                Managers.Audio.Play(stepName);
                return;
            }
            AudioClip stepClip = Resources.Load("Data/Sounds/Effects/FootStep/" + stepName) as AudioClip;
            if (!((UnityEngine.Object) stepClip != (UnityEngine.Object) null))
                return;
            AudioSource.PlayClipAtPoint(stepClip, ((Component) Camera.main).gameObject.transform.position, 0.5f);
        }
    }

    public static void SetFxHideUnhide(TR_FXHideUnHide setFx)
    {
        // Relies on parentSlotGO having been resolved already; the ParentSlot string parsed by the
        // builder is not read here. Passes !isHideFx, so hiding requests false.
        if (!((UnityEngine.Object) setFx.parentSlotGO != (UnityEngine.Object) null))
            return;
        TR_SysCoreManagedFX.SetActiveRecursive<ParticleSystem>(setFx.parentSlotGO, !setFx.isHideFx);
    }

    public static void FxSampling(float speed)
    {
    }

    private static void FxInit()
    {
    }

    private static void FireParticle(TR_FX trFX)
    {
    }

    private static void PlayFX(float time)
    {
    }

    private static Transform FindTransform(TR_FX trFX)
    {
        GameObject fxChild = trFX.FxChild;
        if ((UnityEngine.Object) fxChild == (UnityEngine.Object) null)
            return (Transform) null;
        // Starts with the FxChild root as the result. GetComponentsInChildren includes that root,
        // so a case-insensitive match on SlotName can pick the root too. The last match in
        // traversal order wins, and with no match the root is returned.
        Transform transform1 = fxChild.transform;
        foreach (Transform componentsInChild in fxChild.GetComponentsInChildren<Transform>())
        {
            // SlotName must be non-null, since ToLower is called on it for every transform.
            if (((UnityEngine.Object) componentsInChild).name.ToLower() == trFX.SlotName.ToLower())
                transform1 = componentsInChild;
        }
        return transform1;
    }
}
