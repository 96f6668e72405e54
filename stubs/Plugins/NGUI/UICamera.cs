// Stand-in for NGUI's UICamera: delivers events (OnPress, OnClick, OnSelect, ...) to objects by SendMessage and keeps the touch state.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public GameObject current, pressed;
	}

	public static List<UICamera> list = new List<UICamera>();
	public static UICamera current;
	public static int currentTouchID = -1;
	public static MouseOrTouch currentTouch;
	public static RaycastHit lastHit;
	public static GameObject hoveredObject;
	static GameObject mSelected;
	static bool mNotifying;
	static readonly MouseOrTouch mMouse = new MouseOrTouch();

	public LayerMask eventReceiverMask = -1;
	Camera mCam;

	public Camera cachedCamera { get { if (mCam == null) mCam = GetComponent<Camera>(); return mCam; } }

	// Setting it sends OnSelect(false) to the old object and OnSelect(true) to the new one.
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null) Notify(old, "OnSelect", false);
			if (value != null) Notify(value, "OnSelect", true);
		}
	}

	void Awake() { list.Add(this); }

	void OnDestroy() { list.Remove(this); }

	public static UICamera FindCameraForLayer(int layer)
	{
		foreach (UICamera cam in list)
		{
			Camera c = cam != null ? cam.cachedCamera : null;
			if (c != null && (c.cullingMask & (1 << layer)) != 0) return cam;
		}
		return null;
	}

	// Casts from a screen position through each event camera; the first collider hit becomes the hovered object.
	public static bool Raycast(Vector3 inPos, out RaycastHit hit)
	{
		foreach (UICamera cam in list)
		{
			Camera c = cam.cachedCamera;
			if (!NGUITools.GetActive(cam) || c == null) continue;
			Vector3 vp = c.ScreenToViewportPoint(inPos);
			if (vp.x < 0f || vp.x > 1f || vp.y < 0f || vp.y > 1f) continue;
			int mask = c.cullingMask & (int)cam.eventReceiverMask;
			float dist = c.farClipPlane - c.nearClipPlane;
			if (Physics.Raycast(c.ScreenPointToRay(inPos), out hit, dist, mask))
			{
				hoveredObject = hit.collider.gameObject;
				return true;
			}
		}
		hit = new RaycastHit();
		return false;
	}

	// Sends funcName(obj) to the components of an active object. A tap is:
	// Notify(go, "OnPress", true); Notify(go, "OnPress", false); Notify(go, "OnClick", null).
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (mNotifying || !NGUITools.GetActive(go)) return;
		if (funcName == "OnPress" && obj is bool) Touch(go, (bool)obj);
		mNotifying = true;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		mNotifying = false;
	}

	// What NGUI's touch processing records for a press on go: the touch and its camera, position, hit, hover and selection.
	static void Touch(GameObject go, bool pressed)
	{
		currentTouchID = -1;
		currentTouch = mMouse;
		if (!pressed) return;
		current = FindCameraForLayer(go.layer);
		if (current == null && list.Count > 0) current = list[0];
		Camera cam = current != null ? current.cachedCamera : null;
		Vector2 pos = cam != null ? (Vector2)cam.WorldToScreenPoint(go.transform.position) : mMouse.pos;
		mMouse.pos = pos;
		mMouse.current = mMouse.pressed = go;
		hoveredObject = go;
		Collider col = go.GetComponent<Collider>();
		lastHit = new RaycastHit();
		if (col != null) lastHit.collider = col;
		lastHit.point = go.transform.position;
		selectedObject = go;
	}
}
