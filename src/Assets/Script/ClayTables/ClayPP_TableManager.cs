/*
 * Owns one instance of each Clay table and loads them all from the assigned TextAssets on the
 * first Init. Inst returns the live instance; if there is none, it adds this component to the
 * GameObject named Singleton, creating that object if needed, and initializes it. Callers reach
 * table rows through the Get methods, and ReloadAll rereads all four tables from the same assets.
 */
using UnityEngine;

public class ClayPP_TableManager : MonoBehaviour
{
	// 오브젝트 정보
	public TextAsset txt_ObjectTable;
	// 패턴 정보
	public TextAsset txt_PatternTable;	
	// 스테이지 정보
	public TextAsset txt_StageTable;
    // 게임 설정
	public TextAsset txt_GameSetting;

    private ClayObjectTable objectTable;
    private ClayPatternTable patternTable;
	private ClayStageTable stageTable;
    private ClayGameSetting gameSetting;

	bool init = false;
	
	private static ClayPP_TableManager instance;	
	public static ClayPP_TableManager Inst
	{
		get
		{
			if(instance == null) 
			{
				GameObject Go = GameObject.Find("Singleton");
				if(Go)
				{
					instance = Go.AddComponent<ClayPP_TableManager>();	
				}
				else
				{
					instance = new GameObject("Singleton").AddComponent<ClayPP_TableManager>();	
				}
				// Init is guarded by the init flag, so this call and the one from Awake load the
				// tables only once.
				instance.Init();
			}
			return instance;
		}
	}
	
	void Awake()
	{
		// Each Awake overwrites instance, so the most recently awakened component becomes Inst.
		instance = this;	
		Init();
	}
	
	void OnDestroy()
	{
		instance = null;
	}
	
	public void Init()
	{
		if(init == true) return;
		init = true;
		
        objectTable = new ClayObjectTable();
        objectTable.LoadTable(txt_ObjectTable);
		
        patternTable = new ClayPatternTable();
        patternTable.LoadTable(txt_PatternTable);
		
		stageTable = new ClayStageTable();
		stageTable.LoadTable(txt_StageTable);
		
		gameSetting = new ClayGameSetting();
        gameSetting.LoadTable(txt_GameSetting);
	}
	
	public _ObjectInfo GetObjectinfo(int objectIndex)
	{
		return objectTable.GetObjectInfo(objectIndex);
	}
	
	public _PatternInfo GetPatternInfo(int patternIndex)
	{
		return patternTable.GetPatternInfo(patternIndex);
	}

	public _ClayStageInfo GetStageInfo(int stageIndex)
	{
		return stageTable.GetStageInfo(stageIndex);
	}
	
    public ClayGameSetting GetGameSetting()
	{
        return gameSetting;
	}
	
	public void ReloadAll()
	{
        objectTable.ReLoad(txt_ObjectTable);
        patternTable.ReLoad(txt_PatternTable);
        stageTable.ReLoad(txt_StageTable);
        gameSetting.ReLoad(txt_GameSetting);
	}
	
	public void ReloadAll_Debug()
	{
	}

	void OnDestory()
	{
		instance = null;
	}
}
