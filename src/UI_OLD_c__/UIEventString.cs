/*
 * Makes one occurrence of a word inside a UILabel clickable. It covers the word's highlighted area
 * with trigger BoxColliders and routes this object's click event to a supplied handler. Set first
 * removes any existing colliders and looks up the word in the label's text. It then asks the label
 * for highlight geometry over that character range. Each group of four highlight vertices becomes
 * one collider sized to that quad's bounding rectangle.
 */
using System;
using UnityEngine;
public class UIEventString : MonoBehaviour
{
    UILabel label;
    UIGeometry caret = new UIGeometry();
    UIGeometry highlight = new UIGeometry();

    [HideInInspector]
    public string word;
    [HideInInspector]
    public object data;
    UIEventListener eventListener;

    public void Clear()
    {
        // Removes every BoxCollider on this object, not only those added by Set.
        BoxCollider[] cols = gameObject.GetComponents<BoxCollider>();
        for (int i = 0; i < cols.Length; i++)
        {
            DestroyImmediate(cols[i]);
        }
    }

    public void Set(string word, object data, UIEventListener.VoidDelegate onClick)
    {
        Clear();

        if (label == null)
        {
            label = gameObject.GetComponent<UILabel>();

            // Without a UILabel nothing is set, but the earlier colliders have already been
            // removed.
            if (label == null) return;
        }

        eventListener = UIEventListener.Get(gameObject);

        // IndexOf finds only the first occurrence. If the word is absent, the stored word, data
        // and click handler keep their previous values.
        int startIndex = label.text.IndexOf(word);
        if (startIndex == -1) return;

        this.word = word;
        this.data = data;
        eventListener.onClick = onClick;
        label.PrintOverlay(startIndex, startIndex + word.Length, caret, highlight, Color.white, Color.white);

        // Colliders are built only when the vertex count splits evenly into quads.
        if (highlight.hasVertices && highlight.verts.size % 4 == 0)
        {
            for (int i = 0; i < highlight.verts.size; i += 4)
            {
                Vector2 min = new Vector3(float.MaxValue, float.MaxValue);
                Vector2 max = new Vector3(float.MinValue, float.MinValue);

                for (int j = i; j < i + 4; j++)
                {
                    if (min.x > highlight.verts[j].x)
                        min.x = highlight.verts[j].x;

                    if (min.y > highlight.verts[j].y)
                        min.y = highlight.verts[j].y;

                    if (max.x < highlight.verts[j].x)
                        max.x = highlight.verts[j].x;

                    if (max.y < highlight.verts[j].y)
                        max.y = highlight.verts[j].y;
                }

                BoxCollider col = gameObject.AddComponent<BoxCollider>();
                col.isTrigger = true;
                // For a quad at (0,0),(10,0),(10,5),(0,5) this gives center (5,2.5) and size
                // (10,5).
                col.center = new Vector3((max.x + min.x) * 0.5f, (max.y + min.y) * 0.5f, 0.0f);
                // The box has zero depth because the text lies in a flat plane.
                col.size = new Vector3(max.x - min.x, max.y - min.y, 0.0f);
            }
        }


    }
}
