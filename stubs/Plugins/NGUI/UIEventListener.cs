// Stand-in for NGUI's UIEventListener: turns the events an object receives into delegate calls.
using UnityEngine;

/// <summary>
/// Only these eight events reach a delegate; NGUI's listener also forwards others, such as OnScroll
/// and OnKey, which go unheard here.
/// </summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	public delegate void ObjectDelegate(GameObject go, GameObject draggedObject);

	public object parameter;
	public VoidDelegate onSubmit, onClick, onDoubleClick;
	public BoolDelegate onHover, onPress, onSelect;
	public VectorDelegate onDrag;
	public ObjectDelegate onDrop;

	void OnSubmit() { if (onSubmit != null) onSubmit(gameObject); }
	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
	void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
	void OnDrop(GameObject go) { if (onDrop != null) onDrop(gameObject, go); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
