/*
 * Builds a static map from dialog type key to an ordered list of Dialog entries, reading nine
 * dialog tables in a fixed order. It also fills talker from the NPC table. SetData must run before
 * GetData. After reading each table except the main dialog and NPC tables, SetData clears it and
 * sets it to null. GetData returns clones, with Insert entries expanded recursively into the lines
 * of the type they name.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;
using GameTableStruct;

//=======================
//	DialogDefine.cs
//=======================

///<summary>
///会話->DIALOG_TABLE
///エンディング->ENDINGDIALOG_TABLE
///ウェディング->WEDDINGDIALOG_TABLE
///手紙-> LETTER_TABLE
///ホロスコープ->HOROSCOPEDIALOG_TABLE
///イベント-> EVENT_DIALOG_TABLE
///チュートリアル->TUTORIAL_DIALOG_TABLE
///戦闘画面表示会話 -> ENCOUNT_DIALOG_TABLE
///個人の会話 -> PERSONALDIALOG_TABLE
///全テーブルからダイアログ読み込み
///　ダイアログの種類／キャラクターID　／　画面に表示するためのキャラクターダイアログデータの種類／　お話／次のダイアログが表示される時間
///</summary>
public static class DialogDefine
{
    //==================================================================
    //	会話者情報
    //==================================================================
    public class Talker
    {
        /// <summary>
        /// Display name and face image name taken from the NPC table.
        /// </summary>
        public string Name;
        public string Face;
        public Talker( string Name, string Face )
        {
            this.Name = Name;
            this.Face = Face;
        }
    }

    /// <summary>
    /// Keyed by NPC wID and filled only for NPCs with a non-empty szFace. It is never cleared, so
    /// an ID keeps its first entry across repeated SetData calls.
    /// </summary>
    public static Dictionary<int, Talker> talker = new Dictionary<int, Talker>();


    //==================================================================
    //	会話リスト情報
    //==================================================================
    static Dictionary<string, List< Dialog >> listDialogs = new Dictionary<string, List<Dialog>>(3000);

	//==================================================================
	//	会話取得
	//==================================================================
	public static List<Dialog> GetData(string index)
	{
		// An unknown index returns an empty list. Insert references must not form a cycle, since
		// expansion recurses with no depth limit.
		List<Dialog> results = new List<Dialog>();
		if (listDialogs.ContainsKey(index) == true)
		{
			foreach (Dialog data in listDialogs[index])
			{
				if (data.datatype == DialogDataType.Insert)
				{   //挿入は再帰的に展開する。
					// An Insert line's talk names another type; its lines replace the Insert line
					// in place.
					results.AddRange(GetData(GetDialogType(data.talk)).ToArray());
				}
				else
				{
           			results.Add(data.Clone() as Dialog);
				}
			}
		}
        // Runs after expansion, so inserted lines also carry the outer index, not their own type.
        foreach (Dialog d in results)
        {
            d.szDialogType = index;
        }
		return results;
	}

	//==================================================================
	//	会話設定
	//==================================================================
	public static void SetData()
	{
		//==================================================
		//	初期化
		//==================================================
		listDialogs.Clear();
		List<Dialog> listData = new List<Dialog>();
		// "None" is registered with the same list object that collects the first rows, so rows
		// whose type is "None" land in it. At the first type change, the ContainsKey check skips
		// adding it again.
		listDialogs.Add("None", listData);

        foreach (NPCMOB_TABLE value in Managers.table.m_tbl_NpcMob.Values)
        {
            if (value.szFace != string.Empty)
            {
                if (!talker.ContainsKey( (int)value.wID ))
                {
                    talker.Add((int)value.wID, new Talker( value.szName, value.szFace ));
                }
            }
        }

		//==================================================
		//	会話
		//==================================================
		string type = "None";
		// Rows are grouped by runs of equal type, in each table's iteration order. For example,
		// types A,A,B,A give key A the first two rows and key B the third. The last A row starts a
		// new list that is dropped, because key A already exists. The type and list carry over
		// into the next table's loop, so a run continuing across tables stays one list.
		foreach (DIALOG_TABLE value in Managers.table.m_tbl_Dialog.Values)
		{
            string dataType = GetDialogType(value.szType);
            if (type != dataType)
            {
                // A key seen before keeps its first run, and this later run is discarded.
                if (!listDialogs.ContainsKey(type))
                {
                    listDialogs.Add(type, listData);
                }

                type = dataType;
                listData = new List<Dialog>();
            }

            // Unknown or empty data types fall back to Speech.
            DialogDataType Ddt = GetDialogDataType(value.szDataType);

			Dialog dialog = new Dialog((int)value.wNpcID, Ddt, value.szText, value.fDelay, value.szAnimation, value.szSound);

            if (Ddt == DialogDataType.Question)
            {
                // Answer texts and their types are paired by position after splitting on '|' and
                // '/'. For example, "Yes|No" with "a|b" gives the answers (Yes, a) and (No, b).
                string[] lansw = value.listAnswer.Split(new char[] { '|', '/' });
                string[] fnass = value.funcAnswer.Split(new char[] { '|', '/' });
                // With different counts the question keeps no answers.
                if (lansw.Length == fnass.Length)
                {
                    for (int i = 0; i < lansw.Length; ++i)
                    {
                        dialog.answers.Add(new Dialog.Answer(lansw[i], fnass[i]));
                    }
                }
            }

            listData.Add(dialog);
		}

		//==================================================
		//	エンディング
		//==================================================
		foreach (ENDINGDIALOG_TABLE value in Managers.table.m_tbl_EndingDialog.Values)
		{
            string dataType = GetDialogType(value.szType);
            if (type != dataType)
            {
                if (!listDialogs.ContainsKey(type))
                {
                    listDialogs.Add(type, listData);
                }

                type = dataType;
                listData = new List<Dialog>();
            }

            DialogDataType Ddt = GetDialogDataType(value.szDataType);
            Dialog dialog = new Dialog((int)value.wNpcID, Ddt, value.szText, value.fDelay, value.szAnimation, value.szSound);
            listData.Add(dialog);
		}
		// Ending rows are grouped the same way but get no answers. The source table is then
		// cleared and its reference set to null.
		Managers.table.m_tbl_EndingDialog.Clear();
        Managers.table.m_tbl_EndingDialog = null;


		//==================================================
		//	ウェディング
		//==================================================
		foreach (WEDDINGDIALOG_TABLE value in Managers.table.m_tbl_WeddingDialog.Values)
		{
            string dataType = GetDialogType(value.szType);
            if (type != dataType)
            {
                if (!listDialogs.ContainsKey(type))
                {
                    listDialogs.Add(type, listData);
                }

                type = dataType;
                listData = new List<Dialog>();
            }

            DialogDataType Ddt = GetDialogDataType(value.szDataType);

			Dialog dialog = new Dialog((int)value.wNpcID, Ddt, value.szText, value.fDelay, value.szAnimation, value.szSound);

            listData.Add(dialog);
		}
		Managers.table.m_tbl_WeddingDialog.Clear();
        Managers.table.m_tbl_WeddingDialog = null;


		//==================================================
		//	手紙
		//==================================================
		foreach (LETTER_TABLE value in Managers.table.m_tbl_Letter.Values)
		{
            string dataType = GetDialogType(value.szType);
            if (type != dataType)
            {
                if (!listDialogs.ContainsKey(type))
                {
                    listDialogs.Add(type, listData);
                }

                type = dataType;
                listData = new List<Dialog>();
            }

            DialogDataType Ddt = GetDialogDataType(value.szDataType);
			// Letter and horoscope rows get no animation.
			Dialog dialog = new Dialog((int)value.wNpcID, Ddt, value.szText, value.fDelay, string.Empty, value.szSound);
            listData.Add(dialog);
		}
		Managers.table.m_tbl_Letter.Clear();
        Managers.table.m_tbl_Letter = null;


		//==================================================
		//	星座
		//==================================================
		foreach (HOROSCOPEDIALOG_TABLE value in Managers.table.m_tbl_HoroscopeDialog.Values)
		{
            string dataType = GetDialogType(value.szType);
            if (type != dataType)
            {
                if (!listDialogs.ContainsKey(type))
                {
                    listDialogs.Add(type, listData);
                }

                type = dataType;
                listData = new List<Dialog>();
            }

            DialogDataType Ddt = GetDialogDataType(value.szDataType);
			Dialog dialog = new Dialog((int)value.wNpcID, Ddt, value.szText, value.fDelay, string.Empty, value.szSound);
            listData.Add(dialog);
		}
		Managers.table.m_tbl_HoroscopeDialog.Clear();
        Managers.table.m_tbl_HoroscopeDialog = null;


		//==================================================
		//	イベント
		//==================================================
		foreach (EVENT_DIALOG_TABLE value in Managers.table.m_tbl_EventDlg.Values)
		{
            string dataType = GetDialogType(value.szType);
            if (type != dataType)
            {
                if (!listDialogs.ContainsKey(type))
                {
                    listDialogs.Add(type, listData);
                }

                type = dataType;
                listData = new List<Dialog>();
            }

            DialogDataType Ddt = GetDialogDataType(value.szDataType);

            Dialog dialog = new Dialog((int)value.wNpcID, Ddt, value.szText, value.fDelay, value.szAnimation, value.szSound);

            if (Ddt == DialogDataType.Question)
            {
                string[] lansw = value.listAnswer.Split(new char[] { '|', '/' });
                string[] fnass = value.funcAnswer.Split(new char[] { '|', '/' });
                if (lansw.Length == fnass.Length)
                {
                    for (int i = 0; i < lansw.Length; ++i)
                    {
                        dialog.answers.Add(new Dialog.Answer(lansw[i], fnass[i]));
                    }
                }
            }

            listData.Add(dialog);
		}
		Managers.table.m_tbl_EventDlg.Clear();
        Managers.table.m_tbl_EventDlg = null;


		//==================================================
		//	チュートリアル
		//==================================================
		foreach (GameTableStruct.TUTORIAL_DIALOG_TABLE value in Managers.table.m_tbl_TutorialDlg.Values)
		{
            string dataType = GetDialogType(value.szType);
            if (type != dataType)
            {
                if (!listDialogs.ContainsKey(type))
                {
                    listDialogs.Add(type, listData);
                }

                type = dataType;
                listData = new List<Dialog>();
            }

            DialogDataType Ddt = GetDialogDataType(value.szDataType);

            // Here the talker comes from the row's wID, where the other tables use wNpcID.
            Dialog dialog = new Dialog((int)value.wID, Ddt, value.szText, value.fDelay, value.szAnimation, value.szSound);

            if (Ddt == DialogDataType.Question)
            {
                string[] lansw = value.listAnswer.Split(new char[] { '|', '/' });
                string[] fnass = value.funcAnswer.Split(new char[] { '|', '/' });
                if (lansw.Length == fnass.Length)
                {
                    for (int i = 0; i < lansw.Length; ++i)
                    {
                        dialog.answers.Add(new Dialog.Answer(lansw[i], fnass[i]));
                    }
                }
            }

            listData.Add(dialog);
		}
		Managers.table.m_tbl_TutorialDlg.Clear();
        Managers.table.m_tbl_TutorialDlg = null;


		//==================================================
		//	対決
		//==================================================
		foreach (ENCOUNT_DIALOG_TABLE value in Managers.table.m_tbl_BattleDlg.Values)
		{
            string dataType = GetDialogType(value.szType);
            if (type != dataType)
            {
                if (!listDialogs.ContainsKey(type))
                {
                    listDialogs.Add(type, listData);
                }

                type = dataType;
                listData = new List<Dialog>();
            }

            DialogDataType Ddt = GetDialogDataType(value.szDataType);

            Dialog dialog = new Dialog((int)value.wNpcID, Ddt, value.szText, value.fDelay, value.szAnimation, value.szSound);

            if (Ddt == DialogDataType.Question)
            {
                string[] lansw = value.listAnswer.Split(new char[] { '|', '/' });
                string[] fnass = value.funcAnswer.Split(new char[] { '|', '/' });
                if (lansw.Length == fnass.Length)
                {
                    for (int i = 0; i < lansw.Length; ++i)
                    {
                        dialog.answers.Add(new Dialog.Answer(lansw[i], fnass[i]));
                    }
                }
            }

            listData.Add(dialog);
		}
		Managers.table.m_tbl_BattleDlg.Clear();
        Managers.table.m_tbl_BattleDlg = null;

		//==================================================
		//	個会話
		//==================================================
		foreach (PERSONALDIALOG_TABLE value in Managers.table.m_tbl_PersonalDialog.Values)
		{
            string dataType = GetDialogType(value.szType);
            if (type != dataType)
            {
                if (!listDialogs.ContainsKey(type))
                {
                    listDialogs.Add(type, listData);
                }

                type = dataType;
                listData = new List<Dialog>();
            }

            DialogDataType Ddt = GetDialogDataType(value.szDataType);

            Dialog dialog = new Dialog((int)value.wNpcID, Ddt, value.szText, value.fDelay, value.szAnimation, value.szSound);

            if (Ddt == DialogDataType.Question)
            {
                string[] lansw = value.listAnswer.Split(new char[] { '|', '/' });
                string[] fnass = value.funcAnswer.Split(new char[] { '|', '/' });
                if (lansw.Length == fnass.Length)
                {
                    for (int i = 0; i < lansw.Length; ++i)
                    {
                        dialog.answers.Add(new Dialog.Answer(lansw[i], fnass[i]));
                    }
                }
            }

            listData.Add(dialog);
		}
		Managers.table.m_tbl_PersonalDialog.Clear();
        Managers.table.m_tbl_PersonalDialog = null;

		// Stores the run still open after the last table, unless it is empty or its key already
		// exists.
		if (listData.Count > 0)
		{
			if (!listDialogs.ContainsKey(type))
			{
				listDialogs.Add(type, listData);
			}
		}
	}

    /// <summary>
    /// Returns its argument unchanged, so table type strings are used directly as keys.
    /// </summary>
    public static string GetDialogType(string strType)
    {
        return strType;
    }

    /// <summary>
    /// Enum.Parse is case-sensitive; any failure, including null input, yields Speech.
    /// </summary>
    static DialogDataType GetDialogDataType(string strType)
    {
        try
        {
            return (DialogDataType)Enum.Parse( typeof(DialogDataType), strType );
        }
        catch (Exception )
        {
            return DialogDataType.Speech;
        }
    }

    ///<summary>
    ///テスト機能
    ///</summary>
    public static void CheckVoice()
	{
		// Collects the base names of .ogg files under Resources/Data, then looks up each voice
		// name used by the loaded dialogs among them.
		List<string> voices = new List<string>();

		string path = Application.dataPath + "/Resources/Data";
        DirectoryInfo info = new DirectoryInfo(path);
        string[] files = Directory.GetFiles(info.FullName, "*.*", SearchOption.AllDirectories);
        string[] rets = files.Where(s => s.ToLower().EndsWith(".ogg")).ToArray();

        foreach (string file in rets )
        {
            voices.Add( Path.GetFileNameWithoutExtension(file) );
        }

// 会話リスト情報に含まれる名前とファイルの一致
        foreach( string key in listDialogs.Keys )
		{
			foreach (Dialog dialog in listDialogs[key])
			{
				if (!string.IsNullOrEmpty(dialog.szVoice))
				{
					// A voice field may hold several entries split by '|'. Only the part after the
					// last '/' of each entry is compared, case-sensitively, with the file names.
					string[] vo = dialog.szVoice.Split(new char[] { '|' });
					foreach (string v in vo)
					{
						string[] v2 = v.Split(new char[] { '/' });
						if (voices.IndexOf(v2[v2.Length - 1]) == -1)
						{
						}
					}
				}
			}
		}
    }
}
