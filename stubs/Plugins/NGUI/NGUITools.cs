// Stand-in for NGUI's NGUITools: object helpers (AddChild, SetActive, FindInParents, SetLayer, Destroy).
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent)
	{
		return Attach(parent, new GameObject());
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return Attach(parent, Object.Instantiate(prefab) as GameObject);
	}

	static GameObject Attach(GameObject parent, GameObject go)
	{
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

	public static void SetActiveSelf(GameObject go, bool state) { go.SetActive(state); }

	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	// NGUI's compatibility mode: when none of the children is active, they are activated too.
	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0; i < t.childCount; ++i) if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < t.childCount; ++i) Activate(t.GetChild(i));
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go == null ? null : FindInParents<T>(go.transform);
	}

	public static T FindInParents<T>(Transform t) where T : Component
	{
		for (; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
	}

	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		// A Transform reaches Object.Destroy here, which Unity refuses for a Transform; NGUI
		// destroys its GameObject instead, and uses DestroyImmediate outside play mode.
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}
}
