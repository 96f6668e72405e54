/*
 * Shows a scrolling credits roll read from the XML text asset "Common/Notice/Credit". Show(true)
 * calls SetData, which deserializes a CreditRoot, clones baseLabel once per CreditData entry under
 * the grid and sets the scroll limit. Update then moves trScroll upward by delay units per second,
 * and once it passes fMaxHeight, Show(false) hides the panel and destroys the active labels.
 * Clicking the panel itself also closes it. Labels whose text contains "Credits" or "Programming"
 * get click colliders. Tapping "Credits" and then "Programming" toggles Managers.bDevelop, which
 * OnGUI shows as a small label at the top-left corner.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class NGCredit : MonoBehaviour
{
    [System.Serializable]
    [XmlRoot("CreditRoot")]
    public class CreditRoot
    {
        /// <summary>
        /// Scroll speed in local units per second, applied in Update.
        /// </summary>
        [XmlAttribute("delay")]
        public float delay;

        [XmlArray("creditDatas"), XmlArrayItem("creditData")]
        public List<CreditData> creditData;
    }

    [System.Serializable]
    public class CreditData
    {
        [XmlAttribute("text")]
        public string text;

        private Color _color;

        /// <summary>
        /// Serialized as "r,g,b,a" with three decimals, e.g. "1.000,0.500,0.000,1.000". The setter
        /// expects four comma-separated parts parsed with Convert.ToSingle, which uses the current
        /// culture's number format.
        /// </summary>
        [XmlAttribute("color")]
        public string color
        {
            get
            {
                return string.Format("{0:f3},{1:f3},{2:f3},{3:f3}", _color.r, _color.g, _color.b, _color.a);
            }
            set
            {
                string[] array = value.Split(',');
                _color = new Color(Convert.ToSingle(array[0]), Convert.ToSingle(array[1]), Convert.ToSingle(array[2]), Convert.ToSingle(array[3]));
            }
        }

        [XmlAttribute("size")]
        public int size;

        public Color GetColor()
        {
            return _color;
        }

        /// <summary>
        /// Goes through the color string, so the stored color is rounded to three decimals; the
        /// same instance is both the out value and the return value.
        /// </summary>
        public static CreditData Set(out CreditData newCreditData, string text, Color color, int size)
        {
            newCreditData = new CreditData();
            newCreditData.text = text;
            newCreditData.color = string.Format("{0:f3},{1:f3},{2:f3},{3:f3}", color.r, color.g, color.b, color.a);
            newCreditData.size = size;
            return newCreditData;
        }
    }

    public Transform trScroll;
    public UIGrid grid;
    public UILabel baseLabel;

    private CreditRoot creditRoot;
    private int touchCount;
    private Vector3 vScroll = Vector3.zero;
    /// <summary>
    /// Replaced by SetData with a value based on the label count.
    /// </summary>
    private float fMaxHeight = 960f;

    private void Start()
    {
        UIEventListener.Get(base.gameObject).onClick = OnClose;
    }

    private void OnClose(GameObject obj)
    {
        Show(false);
    }

    private void Update()
    {
        vScroll.y += Time.deltaTime * creditRoot.delay;
        if (vScroll.y > fMaxHeight)
        {
            Show(false);
        }
        trScroll.localPosition = vScroll;
    }

    public void Show(bool bShow)
    {
        base.gameObject.SetActive(bShow);
        if (!bShow)
        {
            // Walks backwards so destroying a child doesn't shift the indices still to visit; the
            // inactive template label stays.
            for (int num = grid.transform.childCount - 1; num >= 0; num--)
            {
                if (grid.transform.GetChild(num).gameObject.activeSelf)
                {
                    UnityEngine.Object.DestroyImmediate(grid.transform.GetChild(num).gameObject);
                }
            }
            return;
        }
        SetData();
        touchCount = 0;
        // A failed deserialization hides the panel again.
        if (creditRoot == null)
        {
            base.gameObject.SetActive(false);
            return;
        }
    }

    public void SetData()
    {
        TextAsset textAsset = Resources.Load("Common/Notice/Credit") as TextAsset;
        creditRoot = (CreditRoot)ObjectSerializer.Deserialize(textAsset.text, typeof(CreditRoot));
        if (creditRoot == null)
        {
            return;
        }
        int num = 0;
        int num2 = 10;
        foreach (CreditData current in creditRoot.creditData)
        {
            UILabel uILabel = UnityEngine.Object.Instantiate(baseLabel) as UILabel;
            uILabel.transform.parent = this.grid.transform;
            uILabel.gameObject.SetActive(true);
            uILabel.text = current.text;
            uILabel.fontSize = current.size;
            uILabel.color = current.GetColor();
            SetEvent(uILabel);
            if (num2 < current.size)
            {
                num2 = current.size;
            }
            num++;
        }
        // E.g. 30 labels with a cell height of 40 give 30 * 40 + 960 = 2160.
        fMaxHeight = ((float)num * grid.cellHeight) + 960f;
        vScroll.y = 0f;
        trScroll.localPosition = vScroll;
        // The cell height becomes the largest font size plus one, and never less than 11 because
        // num2 starts at 10.
        grid.cellHeight = num2 + 1;
        grid.Reposition();
    }

    private void SetEvent(UILabel label)
    {
        if (label.text.IndexOf("Credits") == -1 && label.text.IndexOf("Programming") == -1)
        {
            return;
        }
        BoxCollider boxCollider = label.gameObject.AddComponent<BoxCollider>();
        boxCollider.size = new Vector3(label.localSize.x, label.localSize.y, 0f);
        // The collider is sized to the label, shifted down by half its height and placed at z =
        // -1, in front of the label.
        boxCollider.center = new Vector3(0f, -label.localSize.y * 0.5f, -1f);
        boxCollider.isTrigger = true;
        UIEventListener.Get(label.gameObject).onClick += new UIEventListener.VoidDelegate(OnClickEvent);
    }

    private void OnClickEvent(GameObject go)
    {
        UILabel component = go.GetComponent<UILabel>();
        if (component == null)
        {
            return;
        }
        // touchCount stays 1 once "Credits" is tapped, so every later "Programming" tap toggles
        // the flag until Show(true) resets it to 0. Unlike SetEvent's substring check, these are
        // exact text matches.
        if (this.touchCount == 0)
        {
            if (component.text == "Credits")
            {
                this.touchCount = 1;
                return;
            }
        }
        if (this.touchCount == 1)
        {
            if (component.text == "Programming")
            {
                Managers.bDevelop = !Managers.bDevelop;
            }
        }
    }

    private void OnGUI()
    {
        if (Managers.bDevelop)
        {
            GUI.Label(new Rect(0f, 0f, 100f, 50f), ".");
        }
    }
}
