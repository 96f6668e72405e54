/*
 * Resolves display text by numeric id: blood codes 1 to 4 map to string-table ids 4001 to 4004,
 * Get reads the loaded string table, and a separate pre-string dictionary is filled from a
 * key=value text resource. LoadPreString must run before PreString can return anything, and any
 * unknown id yields an empty string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class StringDefine {
    public static string BloodName(byte blood) {
        switch (blood) {
            case 1:
                return Get(4001);
            case 2:
                return Get(4002);
            case 3:
                return Get(4003);
            case 4:
                return Get(4004);
            default:
                return string.Empty;
        }
    }

    public static string Get(int index) {
        return (Managers.table.m_tbl_String.ContainsKey(index)) ? Managers.table.m_tbl_String[index].szText : string.Empty;
    }

    #region Prestring 프리스트링.
    static Dictionary<int, string> listPreString = new Dictionary<int, string>();

    public static void LoadPreString() {
        TextAsset csv = Resources.Load("Common/Notice/Prestring") as TextAsset;
        // Splitting on both '\n' and '\r' leaves empty entries between CRLF pairs; those fail the
        // length check below and are skipped.
        string[] csvLine = csv.text.Split(new char[] { '\n', '\r' });

        foreach (string line in csvLine) {
            string[] str = line.Split(new char[] { '=' });
            // Only lines with exactly one '=' are kept, so a value that itself contains '=' is
            // dropped.
            if (str.Length==2) {
                // int.Parse throws on a non-numeric key, stopping the rest of the load.
                var key = int.Parse(str[0]);
                // The first occurrence of a key wins, and calling the loader again keeps entries
                // that are already present.
                if (!listPreString.ContainsKey(key)) {
                    listPreString.Add(key, str[1]);
                }
            }
        }
    }

    public static string PreString(int index) {
        return (listPreString.ContainsKey(index)) ? listPreString[index] : string.Empty;
    }
    #endregion
}
