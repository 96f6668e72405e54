/*
 * Holds the combo and line-score tables and the chance that a slot gets an item, as a component
 * created on first use. Other classes read its arrays directly. GameStart clears the per-game hit,
 * item-type and use-index counters.
 */
using UnityEngine;
using System;

public class Sesese_ItemManager : MonoBehaviour {

    static Sesese_ItemManager instance = null;

    public int[] arrComboCount = new int[] {5, 14, 25};
    public float[] arrComboDealy = new float[] { 2.0f, 2.0f, 1.8f, 1.5f, 1.0f, 0.8f, 0.5f };
    public int[] arrComboScore = new int[] { 176, 344, 776, 1456, 2453, 3773, 5123 };
    public int[] arrLineComboScore = new int[] { 5600, 17600, 33600, 64000 };
    public int nUseItemIndex = -1;

    public int nHitCount = 0;
    public int nItemType = 0;
    public int nAppearItemPercent = 10;

    /// <summary>
    /// The first access attaches the component to a GameObject named "__Singleton", creating that
    /// object if none exists. OnDestroy clears the reference, so the next access builds a new one.
    /// </summary>
    public static Sesese_ItemManager Inst {
        get {
            if (instance == null) {

                GameObject go = GameObject.Find("__Singleton");

                if (go)
                    instance = go.AddComponent<Sesese_ItemManager>();
                else
                    instance = new GameObject("__Singleton").AddComponent<Sesese_ItemManager>();
            }

            return instance;
        }
    }    

    // Use this for initialization
    void Start()
    {
    }


    // Update is called once per frame
    void Update()
    {
    }

    public void GameStart()
    {
        nHitCount = 0;
        nItemType = 0;
        nUseItemIndex = -1;
    }

    /// <summary>
    /// Draws 0–99 and returns an item type from 1 to 3 when the draw is at most nAppearItemPercent;
    /// otherwise it returns 0. With the value 10, eleven of the hundred draws give an item.
    /// </summary>
    public int GetGameSlotItem()
    {
        int result = 0;
        int nPercent = UnityEngine.Random.Range(0, 100);
        if (nPercent <= nAppearItemPercent)
        {
            result = UnityEngine.Random.Range(1, 4);
        }

        return result;
    }

    void OnDestroy()
    {
        instance = null;
    }
}
