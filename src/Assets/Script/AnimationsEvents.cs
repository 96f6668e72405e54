/*
 * Show and Hide switch this GameObject on or off via NGUITools.SetActive.
 */
using UnityEngine;

public class AnimationsEvents : MonoBehaviour {
	GameObject obj;

	void Start()
	{
		obj = this.gameObject;
	}	
	void Show () {
    	NGUITools.SetActive(obj, true);
	}

	void Hide () {
    	NGUITools.SetActive(obj, false);
	}
}
