// Stand-in for NGUI's UIInput: an input field's text (validated, limited) shown on its label; onChange and onSubmit delegates.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate char OnValidate(string text, int charIndex, char addedChar);

	public static UIInput current;

	public UILabel label;
	public int characterLimit;
	public OnValidate onValidate;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[HideInInspector][SerializeField] protected string mValue = "";
	protected string mDefaultText = "";	// what the label shows while the value is empty: its text when the input starts
	bool mDoInit = true;

	// Setting it passes each character through onValidate and cuts it at characterLimit, then runs onChange if it changed.
	public string value
	{
		get { Init(); return mValue; }
		set
		{
			Init();
			value = Validate(value);
			if (mValue == value) return;
			mValue = value;
			UpdateLabel();
			if (current == null)
			{
				current = this;
				EventDelegate.Execute(onChange);
				current = null;
			}
		}
	}

	public bool isSelected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (isSelected) UICamera.selectedObject = null;
		}
	}

	void Init()
	{
		if (!mDoInit) return;
		mDoInit = false;
		if (label != null) mDefaultText = label.text;
	}

	protected virtual void Start()
	{
		Init();
		UpdateLabel();
	}

	protected virtual void OnSelect(bool selected) { UpdateLabel(); }

	string Validate(string val)
	{
		if (string.IsNullOrEmpty(val)) return "";
		StringBuilder sb = new StringBuilder(val.Length);
		foreach (char ch in val)
		{
			char c = onValidate != null ? onValidate(sb.ToString(), sb.Length, ch) : ch;
			if (c != 0) sb.Append(c);
			if (characterLimit > 0 && sb.Length >= characterLimit) break;
		}
		return sb.ToString();
	}

	void UpdateLabel()
	{
		if (label != null) label.text = string.IsNullOrEmpty(mValue) && !isSelected ? mDefaultText : mValue;
	}

	// Runs onSubmit with current set to this input, as pressing Enter does.
	public void Submit()
	{
		if (!NGUITools.GetActive(this)) return;
		current = this;
		EventDelegate.Execute(onSubmit);
		current = null;
	}
}
