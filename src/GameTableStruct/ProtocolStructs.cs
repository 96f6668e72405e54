namespace GameTableStruct
{
    // 도움말 UI (HELPGUIDE.xls)
    [System.Serializable]
    public class HELPGUIDE_TABLE
    {
        /// <summary>
        /// These tables are plain rows of public fields marked Serializable, so renaming or
        /// retyping a field changes what a field-based serializer reads into it.
        /// </summary>
        public ushort wEndIndex;  // 인덱스       

        public string szName;  // 이름 

        // 증가시키는 어빌리터
        // 흥이1 증가시킴 흥치 + 흥치%
        public byte byAbilityIndex01;
        // Bit 1 AbilityIndex ,  2 <= hp < 30  이면 도움말 으로 표시 
        public ushort WAbilityvaluePlus01;
        public ushort WAbilityvalueUnder01;
        /// <summary>
        /// Slots 02 to 10 repeat slot 01 as a byte index with two ushort bounds. Each bound stays
        /// within 0 to 65535, and an eleventh slot would need three new fields.
        /// </summary>
        public byte byAbilityIndex02;
        public ushort WAbilityvaluePlus02;
        public ushort WAbilityvalueUnder02;
        public byte byAbilityIndex03;
        public ushort WAbilityvaluePlus03;
        public ushort WAbilityvalueUnder03;
        public byte byAbilityIndex04;
        public ushort WAbilityvaluePlus04;
        public ushort WAbilityvalueUnder04;
        public byte byAbilityIndex05;
        public ushort WAbilityvaluePlus05;
        public ushort WAbilityvalueUnder05;
        public byte byAbilityIndex06;
        public ushort WAbilityvaluePlus06;
        public ushort WAbilityvalueUnder06;
        public byte byAbilityIndex07;
        public ushort WAbilityvaluePlus07;
        public ushort WAbilityvalueUnder07;
        public byte byAbilityIndex08;
        public ushort WAbilityvaluePlus08;
        public ushort WAbilityvalueUnder08;
        public byte byAbilityIndex09;
        public ushort WAbilityvaluePlus09;
        public ushort WAbilityvalueUnder09;
        public byte byAbilityIndex10;
        public ushort WAbilityvaluePlus10;
        public ushort WAbilityvalueUnder10;

        public byte byConditiontype01; //  Exist by Bit
        public string sConditionString01;

        public byte byConditiontype02;
        public string sConditionString02;

        public byte byConditiontype03;
        public string sConditionString03;

        public byte byConditiontype04;
        public string sConditionString04;

        public byte byConditiontype05;
        /// <summary>
        /// Only condition slot 05 has a count. As a uint it holds 0 to 4,294,967,295.
        /// </summary>
        public uint dwConditionCount;
        public string sConditionString05;

    }

    // 랭킹 구간 설정 (LETTERSCORE.xls)
    [System.Serializable]
    public class LETTERSCORE_TABLE
    {
        public ushort wID;
        public string szName;
        /// <summary>
        /// There are three fixed bands, each with a ushort min, max and point. A fourth band would
        /// need three new fields, and no band bound can go past 65535.
        /// </summary>
        public ushort nMin01;
        public ushort nMax01;
        public ushort wPoint01;

        public ushort nMin02;
        public ushort nMax02;
        public ushort wPoint02;

        public ushort nMin03;
        public ushort nMax03;
        public ushort wPoint03;
    }

    // 소품 치수 및 몬스터 정보 (FURNITUREINFOPOS.xls)
    [System.Serializable]
	public class FURNITUREINFOPOS_TABLE
	{//소품 치수 및 몬스터
		public uint dwID;//ID
		public string szName;//소품 블루프린트 명
		
		public float fScale;//스케일값
		public float fX;//외곽선 구하는 기준 X좌표
		public float fY;//외곽선 구하는 기준 Y좌표
		public float fZ;//외곽선 구하는 기준 Z좌표
		
		public byte byFamilyRank;//가구 등급(0 월드공용 1 일반 2 졸업작) (인테리어 바꾸기 팝업에 쓰임)
		public byte byHelpOut;//이 가구가 도와주는 몬스터id
		public string szHelpOutIcon;	// 도와주고 있는 몬스터 Icon
		public string szHelpOutEffect;
	}

    // 프리셋 바꿀 때 가구 리스트 (DESIGNCHANGE.xls)
    [System.Serializable]
	public class DESIGNCHANGE_TABLE
	{
		public uint dwID;//ID
		
		public byte bItemGroup;//아이템 그룹인덱스.. 값 클수록 비싼거
		/// <summary>
		/// This is a byte, so a single row's draw rate is limited to 0 to 255.
		/// </summary>
		public byte bItemRate;//아이템 뽑기 확률
		public uint dwIconNumber;//아이템 아이콘 숫자
		public string szMDName;//아이템 블루프린트 명
	}

    // Spotlight 연출 (TUTORIAL_DIALOG_SPOTLIGHT.xls)
    [System.Serializable]
    public class TUTORIAL_DIALOG_TABLE
    {
        public uint dwID;
        public string szType;
        public string szDataType;
        public ushort wID;
        public string szText;
        public float fDelay;
        public string listAnswer;
        public string funcAnswer;
        public string szAnimation;
        public string szSound;
    }

    // 하우스 카메라 위치 (HOUSECAMERA.xls)
    [System.Serializable]
	public class HOUSECAMERA_TABLE
	{
		public ushort nID;
		public float fDistance;
		public float fAngle;
		public string szScene;
	}

    // 아틀라스 주소 (SPLIT_ATLAS_LIST.xls)
    [System.Serializable]
	public class SPLIT_ATLAS_TABLE
	{
		public uint dwID;
        public string szTextureName;
        public string szAtlasName;
		public byte bUpDown;
		public ushort wCardX;
	}

    // 버디 이미지 및 멘트 (HELPER.xls)
    [System.Serializable]
	public class HELPER_TABLE
	{
		public uint dwID;
		public string szText;
	}

    // 인앱 아이템 리스트 (ADBRIX_DATA.xls)
    [System.Serializable]
	public class ADBRIX_TABLE
	{
		public uint dwID;
		public string szName;
		public byte bRuby;
	}

	// 어빌리티 우선순위
	[System.Serializable]
	public class PRIORITIZE_TABLE
	{
		public ushort WprioritizeID;

		//판단하는데 필요함 어빌리티 id
		public ushort WAbilityID;//Energy
		
		public byte byAbilityType;//0 : upper , 1 : lower : 2 : equal
	
		public ushort WEScheduleID01;//얘보다 크고

		/// <summary>
		/// The five lower-bound and five upper-bound schedule slots are fixed fields. An unset slot
		/// holds 0, the ushort default, rather than being absent.
		/// </summary>
		public ushort WEScheduleID02;

		public ushort WEScheduleID03;

		public ushort WEScheduleID04;

		public ushort WEScheduleID05;

		public ushort WAScheduleID01;//얘보다 작음

		public ushort WAScheduleID02;
		public ushort WAScheduleID03;
		public ushort WAScheduleID04;
		public ushort WAScheduleID05;

		//우선순위 정렬 기준 분류
		// 우선순위 타입
		public byte bprioritytype; 
		
		// 사이즈 타입
		public byte bygetsizetype;

		//우선순위 정렬에 나타나는 치수
		public string sValueDesc; 
		
	}

	// 아틀라스를 쓰지 않는 경우의 텍스쳐 주소 (NGUISTRING.xls)
	[System.Serializable]
	public class NGUISTRING_TABLE
	{
		public uint dwID;
		public string szPrefab;
		public string szPath;
		public string szText;
	}

    // 파워소비표 (RUBY_LIST.xls)
    [System.Serializable]
    public class RUBYLIST_TABLE
    {
        public ushort wIndex;
        public string szName;
        public ushort wUseRuby;
    }

    // 도움말 UI Description (HELPINFO.xls)
    [System.Serializable]
    public class HELPINFO_TABLE
    {
        public ulong dwHelpGuideIndex;  // 인덱스         

        public string szInfo;
        public string szName;
    }

    // 업적 (ACHIEVEMENT.xls)
    [System.Serializable]
    public class ACHIEVEMENT_TABLE
    {
        public ushort wAchievementID;
        public string szAchievementName;

        public byte byAchievementType;      // NONE = 0, PURCHASE = 1, EARN = 2, MARRIAGE = 3, ADOPT = 4, ...
        public uint dwAchievementSubType;   // 구매갯수, 획득갯수, 보유골드, 거리클릭, 진화파트너, 교배횟수, 마을방문, ...

        public byte byAchievementLevel;
        /// <summary>
        /// nGoal and Reward are signed ints, so unlike most fields here they can hold negative
        /// values, up to 2,147,483,647 in magnitude.
        /// </summary>
        public int nGoal;

        public byte byRewardType;   // 루비, 골드, 하우스 아이템 (하우스 아이템은 구매시에만 아이템 주는 것으로)
        public int Reward;

        public string szAchievementInfo;
    }
}
