using UnityEngine;
using System;

namespace GameTableStruct
{
    /// <summary>
    /// Serializable animation row. ScheduleEdu matches szScene and szName against scene and clip
    /// names by substring.
    /// </summary>
    [System.Serializable]
    public class ANIMATION_TABLE
    {
	    public int nID;
	    public string szScene;
	    public string szName;
	    public int nMorphIdx;
	    public byte byLoop;
        public byte bAniRefit;// 의상에 따라 Animation이 액세서리와 겹쳐지는 문제가 있음. 그래서 목,어깨 본스케일을 변환하는 기준을 만들기 위함. 0 : 원본, 1 : 옛 애니메이션,2 : 신규 애니메이션
	    public ANIMATION_TABLE() 
	    {
	    }
    }
}
