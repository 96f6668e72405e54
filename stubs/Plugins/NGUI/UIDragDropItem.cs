// Stand-in for NGUI's UIDragDropItem: an item moved by drags; its collider is off while dragged, as in NGUI.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	protected bool mDragging;

	protected void OnDrag(Vector2 delta)
	{
		if (!enabled) return;
		if (!mDragging)
		{
			mDragging = true;
			OnDragDropStart();
		}
		OnDragDropMove(new Vector3(delta.x, delta.y, 0f));
	}

	protected void OnPress(bool isPressed)
	{
		if (isPressed || !mDragging) return;
		mDragging = false;
		OnDragDropRelease(UICamera.hoveredObject);
	}

	protected virtual void OnDragDropStart()
	{
		Collider col = GetComponent<Collider>();
		if (col != null) col.enabled = false;
	}

	protected virtual void OnDragDropMove(Vector3 delta) { transform.localPosition += delta; }

	protected virtual void OnDragDropRelease(GameObject surface)
	{
		Collider col = GetComponent<Collider>();
		if (col != null) col.enabled = true;
	}
}
