/*
 * A fever-time banner. Init makes it visible, with the alphasprite entries transparent and two
 * firstHidesprite entries opaque. StartAlpha fades alphasprite in over about a second and then
 * fades firstHidesprite out, and ShowHide deactivates the banner.
 */
using UnityEngine;
using System.Collections;

public class EffectFeverTime : MonoBehaviour {
	public tk2dBaseSprite[] alphasprite;
	public tk2dBaseSprite[] firstHidesprite;
	private Color colorAni = Color.white;

	public void Init ()
	{
		gameObject.SetActive(true);

		colorAni.a = 0.0f;
		foreach(tk2dBaseSprite sprite in alphasprite){
			sprite.color = colorAni;
			sprite.gameObject.SetActive(true);
		}
		// firstHidesprite needs at least three entries; index 1 keeps its current color.
		firstHidesprite [0].color = Color.white;
		firstHidesprite [2].color = Color.white;
	}
	
	public void StartAlpha() {
		StartCoroutine(Alpha());
	}

	public void ShowHide() {
		gameObject.SetActive (false);
	}

	IEnumerator Alpha() 
	{
		float time = 0;
		colorAni.a = 0;
		while (time != 1) {
			time += Time.deltaTime;
			
			// Clamping to exactly 1 here, and to 0 in the second loop, is what lets the != loop
			// conditions end.
			if (time > 1) {
				time = 1;
			}
			colorAni.a = time;
			foreach(tk2dBaseSprite sprite in alphasprite)
				sprite.color = colorAni;

			yield return null;
		}

		while (time != 0) {
			time -= Time.deltaTime;
			
			if (time < 0) {
				time = 0;
			}
			colorAni.a = time;
			foreach(tk2dBaseSprite sprite in firstHidesprite)
				sprite.color = colorAni;

			yield return null;
		}
	}
}
