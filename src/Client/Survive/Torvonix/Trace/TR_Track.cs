/*
 * Holds the keys of one timeline track as a ScriptableObject and answers lookups by frame or list
 * position. Frame lookups scan linearly and return the first key whose startFrame matches.
 * hasKeyOnFrame counts all matches, so several keys may share a frame.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

public class TR_Track : ScriptableObject
{

    public string trackName;
    public TR_Track.TrackType trackType;
    public bool rename;
    public bool minSize;
    public int TrackNum;

    public List<TR_Key> Keys = new List<TR_Key>();

    public int hasKeyOnFrame(int frame)
    {
        int count = 0;

        for (int i = 0; i < Keys.Count; i++)
        {
            if (Keys[i].startFrame == frame)
            {
                ++count;
            }
        }

        return count;
    }

    public TR_Base GetKeyData(int frame)
    {
        for (int i = 0; i < Keys.Count; i++)
        {
            if (Keys[i].startFrame == frame)
            {
                return Keys[i].evn;
            }
        }
        return null;
    }

    public TR_Key GetKeyOnFrame(int frame)
    {
        for (int i = 0; i < Keys.Count; i++)
        {
            if (Keys[i].startFrame == frame)
            {
                return Keys[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Indexes that are negative or at least Keys.Count return null instead of throwing.
    /// </summary>
    public TR_Key GetKeySelIndex(int index)
    {
        if (index < 0)
        {
            return null;
        }
        if (this.Keys.Count > index)
        {
            return this.Keys[index];
        }
        return null;
    }

    public TR_Base GetDataOfKeyIndex(int index)
    {
        if (index < 0)
        {
            return null;
        }
        if (this.Keys.Count > index)
        {
            return this.Keys[index].evn;
        }
        return null;
    }

    /// <summary>
    /// Returns -1 when no key starts on the frame.
    /// </summary>
    public int GetKeyIndexOnFrame(int frame)
    {
        for (int i = 0; i < Keys.Count; i++)
        {
            if (Keys[i].startFrame == frame)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Kind of event a track holds; Unity serializes enum fields by value, so reordering members
    /// changes what saved tracks mean.
    /// </summary>
    public enum TrackType
    {
        type_FXManaged,
        type_MISSILE,
        type_HIT,
        type_TARGET_DMG,
        type_FX,
        type_TRACESET,
        type_ShaderCHG,
        type_SOUND,
        type_FOOTFX,
        type_FXHideUnHide
    }
}
