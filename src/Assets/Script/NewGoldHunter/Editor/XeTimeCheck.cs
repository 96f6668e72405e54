/*
 * Stopwatch based on DateTime ticks of 100 ns each. The constructor records the start and reset
 * times, and CheckTimeAtStart and CheckTimeAtReset return the ticks elapsed since them.
 * PairTickStart and PairTickEnd measure named intervals stored by tag, and GetXeTime or GetXeSec
 * convert a stored duration.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class XeTimeCheck {
    public Dictionary<string, XeValueTick> dicXeTimeValuePair = new Dictionary<string, XeValueTick>();
    private long m_lStartTime;
    private long m_lResetTime;

    public XeTimeCheck() {
        m_lStartTime = System.DateTime.Now.Ticks;
        Reset();
    }

    public void Init() {
        dicXeTimeValuePair.Clear();
    }

    public void Reset() {
        m_lResetTime = System.DateTime.Now.Ticks;
    }

    public long CheckTimeAtReset() {
        return System.DateTime.Now.Ticks - m_lResetTime;
    }

    public long CheckTimeAtStart() {
        return System.DateTime.Now.Ticks - m_lStartTime;
    }

    public void PairTickStart(string szTag) {
        XeValueTick xvt = new XeValueTick();
        xvt.szTag = szTag;
        xvt.lStartTicks = System.DateTime.Now.Ticks;
        xvt.lDuringTicks = 0;
        dicXeTimeValuePair[szTag] = xvt;
    }

    public void PairTickEnd(string szTag) {
        // An end without a matching start is ignored. A second end for the same tag measures again
        // from the original start.
        if (dicXeTimeValuePair.ContainsKey(szTag)) {
            XeValueTick xvt = new XeValueTick();
            xvt.szTag = szTag;
            xvt.lStartTicks = dicXeTimeValuePair[szTag].lStartTicks;
            xvt.lDuringTicks = System.DateTime.Now.Ticks - xvt.lStartTicks;

            dicXeTimeValuePair.Remove(szTag);
            dicXeTimeValuePair.Add(szTag, xvt);
        }
    }

    public XeValueTime GetXeTime(XeValueTick XeVT) {
        XeValueTime xvt = new XeValueTime();

        xvt.iHour = 0;
        xvt.iMinute = 0;
        xvt.iSecond = 0;

        int iVaule = 0;

        // Durations up to one second give 0:0:0, and fractions of a second are dropped. For
        // example, 37,250,000,000 ticks is 3725 s, which gives 1 h, 2 min, 5 s.
        if (XeVT.lDuringTicks > 10000000) {
            iVaule = (int)(XeVT.lDuringTicks / 10000000);
            xvt.iHour = iVaule / 3600;
            xvt.iMinute = (iVaule - (xvt.iHour * 3600)) / 60;
            xvt.iSecond = iVaule - (xvt.iHour * 3600) - (xvt.iMinute * 60);
        }

        return xvt;
    }

    public float GetXeSec(XeValueTick XeVT) {
        float fVaule = 0.0f;
        // 15,000,000 ticks gives 1.5 seconds.
        fVaule = (float)XeVT.lDuringTicks / 10000000.0f;
        return fVaule;
    }
}
