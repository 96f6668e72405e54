/*
 * Loads every data table once, on a background thread started through Loom. ResInit becomes true
 * only after the table loop and the DialogDefine setup have both finished.
 */
using System.Threading;
using UnityEngine;

public class UIManagers
{
	static UIManagers _uiManagers;
    public bool ResInit;

	public UIManagers()
	{
		// Instance returns the object built most recently.
		_uiManagers = this;

		
	}
	public static UIManagers Instance{
		get{
			return _uiManagers;
		}
	}

    ~UIManagers()
    {

    }

    private void LoadTable()
    {
			
        // Loads table indices 1 through MaxLevelCount - 1. Index 0 is not passed to TBL_LOAD.
        for (int i = 1; i < Managers.table.MaxLevelCount; i++)//전체 테이블 갤업데이트 하는동안 기다려줘야함
        {
            Managers.table.TBL_LOAD(i);
        }
        DialogDefine.SetData();
        ResInit = true;
    }

    public void ResourceLoad()
    {
        if (!ResInit)
        {
            var t = Loom.StartSingleThread(LoadTable, System.Threading.ThreadPriority.Normal, true);
        }
    }

}
