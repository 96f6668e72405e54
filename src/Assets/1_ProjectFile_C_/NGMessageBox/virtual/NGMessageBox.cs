/*
 * A single shared modal dialog shows a title, a message and one or two buttons, then reports the
 * pressed button to the caller's callback. Open shows the box at once, or queues the request in
 * listCallReady if a box is already visible. Button clicks, Close and TutorialBtnOk only set the
 * shared btnChoice field. The OpenMessageBox coroutine checks that field every frame, hides the
 * box and calls the callback, and schedules the next queued request one second later. Inst takes
 * the instance from UIManager, unless funcLinkScript has already set it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NGMessageBox : MonoBehaviour
{
	private Transform myTransform;

	/// <summary>
	/// Bit-flag style values: okeycancel is okey | cancel (1 | 2 = 3). none is the "no choice yet"
	/// state that the wait loop checks. With no button names, Open's switch handles only okey,
	/// cancel and okeycancel, so other types leave both buttons hidden.
	/// </summary>
	public enum eMessageBoxType
	{
		none = 0x0,
		okey = 0x1,
		cancel = 0x2,
		notice = 0x4,
		okeycancel = 0x3,
	}
	
	/// <summary>
	/// Holds the arguments of one Open call that arrived while another box was showing, so the call
	/// can be replayed later.
	/// </summary>
	public class CallReady
	{
		public string 							title;
		public string 							message;
		public Action<eMessageBoxType>			callback;
		public eMessageBoxType					type;
		public string[]							btnName;
		
		public CallReady(string title, 
						 string message, 
						 Action<eMessageBoxType> callback, 
						 eMessageBoxType type, 
						 string[] btnName)
		{
			this.title = title;
			this.message = message;
			this.callback = callback;
			this.type = type;
			this.btnName = btnName;
		}
	}
	
	static NGMessageBox instance;

	
	
	/// <summary>
	/// Read from UIManager.Inst.ngMessageBox on first access; it stays null while that field is
	/// null.
	/// </summary>
	public static NGMessageBox Inst
	{
		get
		{
			if (instance == null) {
				if(UIManager.Inst.ngMessageBox != null) {
					instance = UIManager.Inst.ngMessageBox;
				}
			}

			return instance;
		}


	}
	

	public UILabel		labelTitle;
	public UILabel		labelText;
	public UILabel		labelOK;
	public UILabel		labelCancel;
	
	public UIEventListener	listenerOK;
	public UIEventListener	listenerCancel;
	
	/// <summary>
	/// Written by the click handlers and read by the OpenMessageBox loop; none keeps the box
	/// waiting.
	/// </summary>
	eMessageBoxType btnChoice;

	public List<CallReady>	listCallReady = new List<CallReady>();
	
	/// <summary>
	/// Half the distance between the two buttons, taken from the OK button's starting x. For
	/// example, x = -120 gives 120, so OK goes to +120 and Cancel to -120 in two-button layouts.
	/// </summary>
	int nGap;
	
	public delegate eMessageBoxType CheckFunction();
	/// <summary>
	/// Optional hook: an OK click records whatever it returns, and returning none keeps the box
	/// open. Open clears it and UpdateBtnOK, so both must be assigned after Open.
	/// </summary>
	public CheckFunction		CheckBtnOK = null;

	/// <summary>
	/// Called with the OK listener every frame while the box waits for a choice.
	/// </summary>
	public Action<UIEventListener>		UpdateBtnOK = null;
	
	void Awake()
	{
		myTransform = this.transform;

		listenerOK.onClick		= OnClickOK;
		listenerCancel.onClick	= OnClickCancel;

		DontDestroyOnLoad(this);

		nGap = Mathf.Abs((int)listenerOK.transform.localPosition.x);
	}

	/// <summary>
	/// Replays the oldest queued request. If a box is active again by then, Open appends the
	/// request to the end of the list before RemoveAt drops the old entry.
	/// </summary>
	void Invoke_CallReady()
	{
		if(listCallReady.Count > 0) {
			Open(listCallReady[0].title,
				 listCallReady[0].message,
				 listCallReady[0].callback,
				 listCallReady[0].type,
				 listCallReady[0].btnName);
			listCallReady.RemoveAt(0);
		}
	}

	void OnClickOK(GameObject o)
	{
		if(CheckBtnOK != null) {
			btnChoice = CheckBtnOK();
		}
		else {
			btnChoice = eMessageBoxType.okey;
		}
	}
	
	void OnClickCancel(GameObject o)
	{
		btnChoice = eMessageBoxType.cancel;
	}
	
	public void Open(string title, 
					 string message,  
					 eMessageBoxType type = eMessageBoxType.okey,
					 Action<eMessageBoxType> callback = null)
	{
		// An empty name array makes the other overload take its layout and labels from type.
		string[] btnName = new string[0];

		Open (title, message, callback, type, btnName);
	}

	public void Open(string title, 
					 string message,  
					 Action<eMessageBoxType> callback,
					 eMessageBoxType type,
					 params string[] btnName)
	{
		// An active object means a box is already showing, so the request waits in the queue.
		if(gameObject.activeSelf) {
			listCallReady.Add(new CallReady(title, message, callback, type, btnName));
		}
		else {
			if(UIManager.Inst.ngIntroMarketing)		UIManager.Inst.ngIntroMarketing.DestroyIM();
			if(UIManager.Inst.ngInlineWeb)			UIManager.Inst.ngInlineWeb.Show(false);

			// Clears hooks left from the previous box before the new one is shown.
			UpdateBtnOK = null;
			CheckBtnOK = null;

			gameObject.SetActive(true);

			btnChoice = eMessageBoxType.none;

			labelTitle.text = title;
			labelText.text = UICore.Postposition(message);
			
			// Exactly two custom names force the two-button layout whatever the type. Any other
			// count uses the type's default labels.
			if(btnName.Length == 2) {
				listenerOK.gameObject.transform.localPosition = new Vector3(nGap, listenerOK.gameObject.transform.localPosition.y, listenerOK.gameObject.transform.localPosition.z);
				listenerOK.gameObject.SetActive(true);
				
				listenerCancel.gameObject.transform.localPosition = new Vector3(-nGap, listenerOK.gameObject.transform.localPosition.y, listenerOK.gameObject.transform.localPosition.z);
				listenerCancel.gameObject.SetActive(true);
				
				labelOK.text = btnName[0];
				labelCancel.text = btnName[1];
			}
			else { 
				listenerOK.gameObject.SetActive(false);
				listenerCancel.gameObject.SetActive(false);
			
				switch(type) {
				case eMessageBoxType.okey:
					
					listenerOK.gameObject.transform.localPosition 	= new Vector3(0, listenerOK.gameObject.transform.localPosition.y, listenerOK.gameObject.transform.localPosition.z);
					listenerOK.gameObject.SetActive(true);
					listenerCancel.gameObject.SetActive(false);
					labelOK.text = StringDefine.Get(14);
					break;

				case eMessageBoxType.cancel:
					
					listenerCancel.gameObject.transform.localPosition 	= new Vector3(0, listenerCancel.gameObject.transform.localPosition.y, listenerCancel.gameObject.transform.localPosition.z);
					listenerOK.gameObject.SetActive(false);
					listenerCancel.gameObject.SetActive(true);
					labelCancel.text = StringDefine.Get(72);
					break;
					
				case eMessageBoxType.okeycancel:	//okcancel
					
					listenerOK.gameObject.transform.localPosition = new Vector3(nGap, listenerOK.gameObject.transform.localPosition.y, listenerOK.gameObject.transform.localPosition.z);
					listenerOK.gameObject.SetActive(true);
					
					listenerCancel.gameObject.transform.localPosition = new Vector3(-nGap, listenerOK.gameObject.transform.localPosition.y, listenerOK.gameObject.transform.localPosition.z);
					listenerCancel.gameObject.SetActive(true);
					
					labelOK.text = StringDefine.Get(14);
					labelCancel.text = StringDefine.Get(72);
					break;
				}
			}

			// Two-character labels get letter spacing 30 so that short words spread across the
			// button. Other lengths reset the spacing to 0.
			if(labelOK.text.Length == 2)		labelOK.spacingX = 30;
			else								labelOK.spacingX = 0;
			
			if(labelCancel.text.Length == 2)	labelCancel.spacingX = 30;
			else								labelCancel.spacingX = 0;

			Coroutine co = StartCoroutine(OpenMessageBox(callback));
		}
	}
	
	/// <summary>
	/// Acts like pressing the dismiss option: cancel if the Cancel button is visible, otherwise
	/// okey.
	/// </summary>
	public void Close()
	{
		if(listenerCancel.gameObject.activeSelf) {
			btnChoice = eMessageBoxType.cancel;
		}
		else {
			btnChoice = eMessageBoxType.okey;
		}
	}
	
	/// <summary>
	/// The box is deactivated before the callback runs, so a callback that calls Open shows its new
	/// box immediately instead of queuing it.
	/// </summary>
	IEnumerator OpenMessageBox(Action<eMessageBoxType> callback)
	{
		while(btnChoice == eMessageBoxType.none)
		{
			if(UpdateBtnOK != null) {
				UpdateBtnOK(listenerOK);
			}
			yield return null;
		}

		if(btnChoice != eMessageBoxType.none) {
			if(listCallReady.Count > 0) {
				Invoke("Invoke_CallReady", 1.0f);
			}
		}

		yield return null;

		this.gameObject.SetActive(false);

		if(callback != null) {
			callback(btnChoice);
		}
	}

	/// <summary>
	/// Sets the instance directly and starts it hidden, so the first Open shows the box rather than
	/// queuing.
	/// </summary>
	public static void funcLinkScript(GameObject go)
	{
		instance = go.GetComponent<NGMessageBox>();		
		go.SetActive(false);
	}


	/// <summary>
	/// Records okey directly, without going through CheckBtnOK.
	/// </summary>
	public void TutorialBtnOk()
	{
		btnChoice = eMessageBoxType.okey;
	}
}
