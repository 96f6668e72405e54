/*
 * Holds one callback, replaced on each set, and passes it this GameObject on OnClick.
 */
using UnityEngine;

// 눌리면(NGUI OnClick) 등록된 델리게이트를 부른다
public class UIButtonDelegate : MonoBehaviour
{
	public delegate void ButtonDelegate(GameObject go);

	ButtonDelegate onInput;

	public void SetInputDelegate(ButtonDelegate _delegate)
	{
		onInput = _delegate;
	}

	void OnClick()
	{
		if (onInput != null)
			onInput(gameObject);
	}
}
