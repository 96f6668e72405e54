/*
 * A VIP popup with two panels. The info panel lists levels in a grid and marks the player's level.
 * The get panel announces a level and loops sparkle effects. Awake builds eight grid rows by
 * cloning the grid's first child, which then stays hidden as a template. Open chooses a panel and
 * registers an Esc handler. The OK and close buttons share one handler that hides everything and
 * removes that Esc handler. OnDisable stops the effect loop and hides the effect sprites.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NGMessageBoxVIP : MonoBehaviour
{
	public enum eVIPMessageType
	{
		info 		= 0,
		get,
	}

	public GameObject 			goVIPInfo;
	public GameObject 			goVIPMsgBox;
	public UILabel				labelTitle;
	public UILabel				labelText1;
	public UILabel				labelText2;
	public UILabel				labelOK;
	
	public UIEventListener		listenerOK;
	public UIEventListener		listenerClose;
	
	public UISpriteAnimationEx	objFX;
	public UIGrid				Grid;

	public UILabel				labelRuby;

	/// <summary>
	/// Three tinted copies of objFX, created on the first OnBomb and reused on later opens.
	/// </summary>
	UISpriteAnimationEx[]	objFXCopy = new UISpriteAnimationEx[3];
	
	void Awake()
	{
		listenerOK.onClick		= OnClickOK;
		listenerClose.onClick	= OnClickOK;

		DontDestroyOnLoad(this);
		
		labelOK.text = StringDefine.Get(14);

		SetVIPInfo();
	}
	
	void SetVIPInfo()
	{
		GameObject goChildCopy = null;
		// The first child is the row template. Clones 1 to 8 take title id 2006999 + i and message
		// id 2007010 + i; for example, i = 3 gives 2007002 and 2007013.
		Transform t = Grid.transform.GetChild (0);
		t.gameObject.SetActive (false);
		for(int i=1; i<=8; i++) 
		{
			goChildCopy = Instantiate(t.gameObject, Vector3.zero, new Quaternion(0,0,0,1)) as GameObject;
			goChildCopy.name = i.ToString();
			goChildCopy.SetActive(true);
			
			// Setting the parent appends each clone last, so clone i ends up at child index i.
			goChildCopy.transform.parent = Grid.transform;
			
			NGMessageBoxVIPimage rs = goChildCopy.GetComponent<NGMessageBoxVIPimage>();
			if(rs != null) {
				rs.txtTitle.text = StringDefine.Get(2006999 + i);
				rs.txtMsg.text = StringDefine.Get(2007010 + i);
			}
		}
		
		Grid.repositionNow = true;
	}

	void OnDisable()
	{
		// Stopping by name works because Open starts OnBomb by name. Hiding the sprites keeps them
		// from reappearing mid-animation on the next open.
		StopCoroutine ("OnBomb");

		if(objFX != null)		objFX.gameObject.SetActive (false);

		for(int i=0; i<objFXCopy.Length; i++)
		{
			if(objFXCopy[i] != null) {
				objFXCopy[i].gameObject.SetActive (false);
			}
		}
	}
	
	void OnClickOK(GameObject o)
	{
		
		this.gameObject.SetActive(false);
		goVIPInfo.gameObject.SetActive(false);
		goVIPMsgBox.gameObject.SetActive(false);

		UIManager.Inst.SetEscClose (UIManager.NGType.Helper, false, null);
	}

	public void EscClose()
	{
		OnClickOK (null);
	}

	static public void funcLinkScript(GameObject go)
	{
		go.SetActive(false);
	}
	
	//------------------------------------------------
	public void Open(eVIPMessageType type, int vipLevel)
	{
		// Levels outside 0 to 8 are ignored.
		if (vipLevel < 0 || vipLevel > 8)
						return;

		if (type == eVIPMessageType.info) {
			UIManager.Inst.SetEscClose (UIManager.NGType.Helper, true, new UIManager.Callback (EscClose));

			this.gameObject.SetActive(true);

			goVIPInfo.gameObject.SetActive(true);
			goVIPMsgBox.gameObject.SetActive(false);
			
			labelRuby.text = string.Format(StringDefine.Get(2007008), UIManager.Inst.ngStatus.nRubyPayment);
			
			Transform gridChild = null;
			NGMessageBoxVIPimage rs = null;
			
			// The inactive template at index 0 is skipped, so child index equals row level. For
			// vipLevel 3, rows 1 and 2 are dimmed with a mark, row 3 is highlighted, and rows 4 to
			// 8 are dimmed without a mark.
			for(int i=0; i<Grid.transform.childCount; i++) 
			{
				gridChild = Grid.transform.GetChild(i);
				if(gridChild != null && gridChild.gameObject.activeSelf) 
				{
					rs = gridChild.GetComponent<NGMessageBoxVIPimage>();
					if(rs != null) {
						rs.SetVIPComplete(i, vipLevel);
					}

				}
			}
		}
		else if (type == eVIPMessageType.get) {
			UIManager.Inst.SetEscClose (UIManager.NGType.Helper, true, new UIManager.Callback (EscClose));

			this.gameObject.SetActive(true);
			
			goVIPInfo.gameObject.SetActive(false);
			goVIPMsgBox.gameObject.SetActive(true);

			labelTitle.text = StringDefine.Get(2007009);
			
			string str = string.Format("VIP {0}", vipLevel);
			labelText1.text = string.Format(StringDefine.Get(2007010), str);
			// Uses the same string ids as the grid rows, so level 3 reads 2007013, the text of row
			// 3.
			labelText2.text = StringDefine.Get(2007010 + vipLevel);
			
			StartCoroutine("OnBomb");
		}
	}

	IEnumerator OnBomb()
	{
		yield return null;
		
		// Each copy gets a fixed position and tint and is parented to this popup. The null checks
		// create each copy only once.
		if(objFXCopy[0] == null) 
		{
			objFXCopy[0] = Instantiate(objFX, new Vector3(280,120,-1), Quaternion.Euler(0,0,0)) as UISpriteAnimationEx;
			objFXCopy[0].transform.parent = this.transform;
			objFXCopy[0].GetComponent<UISprite>().color = new Color(0,173/255f,92/255f);
		}
		
		if(objFXCopy[1] == null) {
			objFXCopy[1] = Instantiate(objFX, new Vector3(350,-220,-1), Quaternion.Euler(0,0,0)) as UISpriteAnimationEx;
			objFXCopy[1].transform.parent = this.transform;
			objFXCopy[1].GetComponent<UISprite>().color = new Color(1f,218/255f,88/255f);
		}
		
		if(objFXCopy[2] == null) {
			objFXCopy[2] = Instantiate(objFX, new Vector3(-400,170,-1), Quaternion.Euler(0,0,0)) as UISpriteAnimationEx;
			objFXCopy[2].transform.parent = this.transform;
			objFXCopy[2].GetComponent<UISprite>().color = new Color(250/255f,54/255f,1f);
		}

		// Loops until OnDisable stops it: the main effect plays, then copies 0, 1 and 2 after 0.6,
		// 0.4 and 0.4 seconds, followed by a 0.5 second pause, so each cycle takes 1.9 seconds.
		// Each sprite hides itself through CompleteAniHide when it finishes.
		while(true)
		{
			objFX.gameObject.SetActive(true);
			objFX.Reset();
			objFX.OnComplete = CompleteAniHide;

			yield return new WaitForSeconds(0.6f);

			objFXCopy[0].gameObject.SetActive(true);
			objFXCopy[0].Reset();
			objFXCopy[0].OnComplete = CompleteAniHide;

			yield return new WaitForSeconds(0.4f);
			
			objFXCopy[1].gameObject.SetActive(true);
			objFXCopy[1].Reset();
			objFXCopy[1].OnComplete = CompleteAniHide;
			
			yield return new WaitForSeconds(0.4f);
			
			objFXCopy[2].gameObject.SetActive(true);
			objFXCopy[2].Reset();
			objFXCopy[2].OnComplete = CompleteAniHide;
			
			yield return new WaitForSeconds(0.5f);
		}
	}

	void CompleteAniHide(UISpriteAnimationEx ani)
	{
		ani.gameObject.SetActive(false);
	}
}
