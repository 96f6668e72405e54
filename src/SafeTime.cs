/*
 * Times a guard window: SetEnabled starts a timer in unscaled seconds, and Safe reports false
 * until it runs out.
 */
using UnityEngine;

public class SafeTime : MonoBehaviour {
	private float fTime;
	private float fMaxTime	= 1.0f;

	void Update () {
		fTime += Time.unscaledDeltaTime;

		if(fTime > fMaxTime) 
			enabled = false;
		
	}

	static public void SetEnabled( SafeTime safeTime, float fMaxTime )
	{
		if(safeTime)
		{

			safeTime.enabled = true;
			safeTime.fTime = 0.0f;
			safeTime.fMaxTime = fMaxTime;
		}
	}

	static public bool Safe( SafeTime safeTime )
	{
		if(safeTime)
		{
			if(safeTime.enabled)
				return false;
		}
		return true;
	}
	
}
