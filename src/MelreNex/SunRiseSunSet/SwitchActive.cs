/*
 * Keeps two objects in opposite states that follow whether this component is enabled: enabling
 * shows goActivate and hides goDeactivate, disabling does the reverse.
 */
using UnityEngine;
using GameTableStruct;

public class SwitchActive : MonoBehaviour
{
	public GameObject goActivate;
	public GameObject goDeactivate;
	
	// Use this for initialization
	void Start ()
	{
        // One second later, UpdateActive reapplies the pair from the current enabled flag,
        // overriding any change made to them in between.
        Invoke("UpdateActive", 1.0f);
	}
	
	void UpdateActive()
	{
		if ( goActivate ) {
			goActivate.SetActive(enabled);
		}
		if (goDeactivate) {
			goDeactivate.SetActive(!enabled);
		}
	}
	
	void OnEnable()
	{
		if ( goActivate ) {
			goActivate.SetActive(true);
		}
		if ( goDeactivate ) {
			goDeactivate.SetActive(false);
		}
	}

	void OnDisable()
	{
		if ( goActivate ) {
			goActivate.SetActive(false);
        }
		if ( goDeactivate ) {
			goDeactivate.SetActive(true);
		}
    }
}
