/*
 * Shows or hides the pet placement view, keeping bEnable in step with whether it is active and
 * passing the pet on to positionItem when one is set.
 */
using UnityEngine;

public class NGPetPosition : MonoBehaviour {
	
	public NGPetPositionItem	positionItem;
	public bool bEnable;
	
	public void SetPetData(NGPet data)
	{
		bEnable = true;
		gameObject.SetActive(true);
		
		if(positionItem)
			positionItem.SetPetData(data);
	}
	
	public void EndPosition()
	{
		bEnable = false;
		gameObject.SetActive(false);
	}
}
