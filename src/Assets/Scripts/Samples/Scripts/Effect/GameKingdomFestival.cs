/*
 * A component whose empty Start gives it no behaviour.
 */
using UnityEngine;

public class GameKingdomFestival : MonoBehaviour {
	
	void Start () {
	}
	

}
