/*
 * Mirrors a UIToggle's state onto lists of objects. Awake subscribes Toggle to the sibling
 * toggle's onChange, and each change sets the activate list to the toggle's value and the
 * deactivate list to its opposite.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Very simple script that can be used to toggle a set of objects instead of just one.
/// </summary>

public class UIToggledObjectsSelf : MonoBehaviour
{
    public List<GameObject> activate;
    public List<GameObject> deactivate;

    [HideInInspector][SerializeField] GameObject target;
    [HideInInspector][SerializeField] bool inverse = false;

    void Awake ()
    {
        // A serialized single target is moved into the matching list only when both lists are
        // empty; otherwise it is dropped.
        if (target != null)
        {
            if(activate.Count==0 && deactivate.Count==0)
            {
                if (inverse)
                    deactivate.Add(target);
                else
                    activate.Add(target);
            }
            else
                target = null;
           
        }

        UIToggle toggle = GetComponent<UIToggle>();
        EventDelegate.Add(toggle.onChange, Toggle);
    }

    public void Toggle ()
    {
        if (enabled)
        {
            // UIToggle.current is only set while onChange is firing, so Toggle is meant to be
            // called from that callback.
            for (int i = 0; i < activate.Count; ++i) Set(activate[i], UIToggle.current.value);
            for (int i = 0; i < deactivate.Count; ++i) Set(deactivate[i], !UIToggle.current.value);
        }
    }

    void Set (GameObject go, bool state)
    {
        if (go != null)
        {
            NGUITools.SetActiveSelf(go, state);
        }
    }
}
