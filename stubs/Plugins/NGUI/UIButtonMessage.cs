// Stand-in for NGUI's UIButtonMessage: on the chosen event, sends functionName(gameObject) to the target (and its children).
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren;

	void OnHover(bool isOver) { if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))) Send(); }
	void OnPress(bool isPressed) { if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send(); }
	void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }
	void OnDoubleClick() { if (enabled && trigger == Trigger.OnDoubleClick) Send(); }

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject to = target != null ? target : gameObject;
		if (!includeChildren) { to.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver); return; }
		// Inactive children get the message too here; NGUI's Send reaches active children only.
		foreach (Transform t in to.GetComponentsInChildren<Transform>(true)) t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
