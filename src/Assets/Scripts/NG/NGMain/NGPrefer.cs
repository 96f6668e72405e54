/*
 * Picker for a preferred type, with one list per sex. The first Init calls DataSetting, which
 * splits the prefer table into male and female lists by bySex and starts async texture loads; the
 * load callback places each texture by its tag. nPos keeps one cursor per list. Left, right and
 * image clicks move that cursor with wrap-around, and DataUpdate shows the current item plus the
 * next three images. Select confirms the choice, writes Sex and Prefer to FamilyData and advances
 * whichever create or family-change screen is open.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGPrefer : MonoBehaviour
{
    // 0:Man, 1:Girl
    public GameObject[] button = new GameObject[5];
    public UILabel[] text = new UILabel[2];
    public UITexture[] image = new UITexture[4];
    public UISprite Colorbg;

    /// <summary>
    /// Each list has its own cursor, so switching sex keeps both positions; Init resets both to 0.
    /// </summary>
    private int[] nPos = new int[2]; // 0:Man, 1:Girl
    private List<PreferItem> mList = new List<PreferItem>();
    private List<PreferItem> gList = new List<PreferItem>();

    private bool bIsGirl;
    private bool bDataSet;

    private class PreferItem
    {
        public string szName;
        public string szExplain;
        public Texture tex;
        /// <summary>
        /// Taken from the table's dwIndex and cast to byte.
        /// </summary>
        public byte byPrefer;
    }

    void Awake()
    {
        UIEventListener.Get(button[0]).onClick += OnManClick;
        UIEventListener.Get(button[1]).onClick += OnGirlClick;
        UIEventListener.Get(button[2]).onClick += OnLeftClick;
        UIEventListener.Get(button[3]).onClick += OnRightClick;
        UIEventListener.Get(button[4]).onClick += OnSelectClick;

        UIEventListener.Get(image[1].gameObject).onClick += OnImageClick;
        UIEventListener.Get(image[2].gameObject).onClick += OnImageClick;
        UIEventListener.Get(image[3].gameObject).onClick += OnImageClick;

        HideButtons();
    }

    public void Init()
    {
        if (!bDataSet)
        {
            DataSetting();
            bDataSet = true;
        }
        nPos[0] = 0;
        nPos[1] = 0;
        DataUpdate();
    }

    /// <summary>
    /// A preview image jumps ahead by its offset: Texture1 adds 1, Texture2 adds 2, Texture3 adds
    /// 3, and other names add 0. With 5 items at position 3, Texture3 gives (3+3)%5 = 1.
    /// </summary>
    void OnImageClick(GameObject go)
    {

        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }

        int i = 0;

        switch (go.name)
        {
            case "Texture1": ++i; break;
            case "Texture2": i += 2; break;
            case "Texture3": i += 3; break;
        }

        nPos[bIsGirl ? 1 : 0] += i;
        // An empty list makes this modulo throw DivideByZeroException.
        nPos[bIsGirl ? 1 : 0] %= (bIsGirl ? gList.Count : mList.Count);
        DataUpdate();
    }


    void OnManClick(GameObject go)
    {

        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }

        bIsGirl = false;
        DataUpdate();
        Colorbg.spriteName = "Mui_textarea03_Pet";
    }

    void OnGirlClick(GameObject go)
    {

        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }

        bIsGirl = true;
        DataUpdate();
        Colorbg.spriteName = "Mui_textarea04_Pet";
    }

    void OnLeftClick(GameObject go)
    {

        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }

        // Stepping left from position 0 wraps to the last item.
        int n = bIsGirl ? 1 : 0;
        if (nPos[n] < 1)
        {
            if (bIsGirl) nPos[1] = gList.Count - 1;
            else nPos[0] = mList.Count - 1;
        }
        else
        {
            --nPos[n];
        }
        DataUpdate();
    }

    void OnRightClick(GameObject go)
    {

        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }

        int n = bIsGirl ? 1 : 0;
        // Stepping right from the last item wraps to 0.
        if (nPos[n] >= (bIsGirl ? gList.Count : mList.Count) - 1)
        {
            nPos[n] = 0;
        }
        else
        {
            ++nPos[n];
        }
        DataUpdate();
    }

    void OnSelectClick(GameObject go)
    {
        if (Managers.Audio != null)
        {
            Managers.Audio.PushButtonSnd();
        }

        NGMessageBox.Inst.Open(
						string.Empty
						, UICore.Postposition(string.Format(StringDefine.Get(143), text[0].text))
						, NGMessageBox.eMessageBoxType.okeycancel
						, param =>
						{
							if (Managers.Audio != null)
							{
								Managers.Audio.PushButtonSnd();
							}
							if (param == NGMessageBox.eMessageBoxType.okey)
							{
								gameObject.SetActive(false);

								// 2 is stored for girl and 1 for man; Prefer comes from the item
								// under that list's cursor.
								Managers.FamilyData.Sex = (byte)((bIsGirl) ? 2 : 1);
								Managers.FamilyData.Prefer = (bIsGirl) ? gList[nPos[1]].byPrefer : mList[nPos[0]].byPrefer;
								if(UIManager.Inst.ngCreate.gameObject.activeSelf)
								{
									UIManager.Inst.ngCreate.SetState(NGCreate.eCreateType.FamilyName);
								}
								if(UIManager.Inst.ngFamilyChange.gameObject.activeSelf)
								{
									UIManager.Inst.ngFamilyChange.SetState(NGFamilyChange.eCreateType.FamilyName);
								}
							}
						});
    }

    /// <summary>
    /// text[0] shows the name and text[1] the explanation. image[i] shows item (pos+i)%Count; with
    /// 3 items at position 2 the images show items 2, 0, 1, 2. A texture that has not loaded yet is
    /// set as null.
    /// </summary>
    void DataUpdate()
    {
        if (bIsGirl)
        {
            text[0].text = gList[nPos[1]].szName;
            text[1].text = gList[nPos[1]].szExplain;
            for (int i = 0; i < 4; ++i)
            {
                image[i].mainTexture = gList[(nPos[1] + i) % gList.Count].tex;
            }
        }
        else
        {
            text[0].text = mList[nPos[0]].szName;
            text[1].text = mList[nPos[0]].szExplain;
            for (int i = 0; i < 4; ++i)
            {
                image[i].mainTexture = mList[(nPos[0] + i) % mList.Count].tex;
            }
        }

    }

    void DataSetting()
    {
        mList.Clear();
        gList.Clear();

        string szPath = string.Empty;
        string szTag = string.Empty;

        // Each tag is "m_" or "g_" plus bySubIndex. The callback uses that number as the list
        // index, so each sex's bySubIndex values must match the items' positions in table order.
        foreach (GameTableStruct.PREFER_TABLE item in Managers.table.m_tbl_Prefer.Values)
        {
            PreferItem p = new PreferItem();
            p.szName = item.szName;
            p.szExplain = item.szExplain;
            p.byPrefer = (byte)item.dwIndex;
            if (item.bySex == (byte)1)
            {
                mList.Add(p);
                szTag = "m_";
            }
            else
            {
                gList.Add(p);
                szTag = "g_";
            }
            szTag += item.bySubIndex.ToString();

            szPath = item.szTexture + "_png";
            // A path that is already loading is not requested again, and no callback is registered
            // for it here.
            if (!AssetBundleManager.ObjectLoader.IsLoadingObject(szPath))
            {
                AssetBundleManager.ObjectLoader.LoadObject(szPath, funcTextureLoadCompleted, szTag);
            }
        }
    }

    /// <summary>
    /// Results that are not a Texture are ignored. Male textures with index below 4 also go
    /// straight to image[n]; female textures appear only at the next DataUpdate.
    /// </summary>
    void funcTextureLoadCompleted(object res, object param)
    {
        string sz = (string)param;
        Texture tex = res as Texture;
        if (tex != null)
        {
            string[] szPart = sz.Split('_');
            int n = System.Convert.ToInt32(szPart[1]);

            if (szPart[0] == "m")
            {
                mList[n].tex = tex;
                if (n < 4) image[n].mainTexture = tex;
            }
            else
            {
                gList[n].tex = tex;
            }
        }
    }

    /// <summary>
    /// With the sex buttons hidden, bIsGirl keeps its default false unless a click handler sets it.
    /// </summary>
    void HideButtons()
    {
        button[0].SetActive(false);
        button[1].SetActive(false);
    }

    /// <summary>
    /// Clears the image references before destroying the loaded textures with DestroyImmediate and
    /// allowDestroyingAssets set to true.
    /// </summary>
    void Finalization()
    {
        foreach (UITexture item in image)
        {
            item.mainTexture = null;
        }

        foreach (PreferItem item in mList)
        {
            DestroyImmediate(item.tex, true);
        }

        foreach (PreferItem item in gList)
        {
            DestroyImmediate(item.tex, true);
        }
    }
}
