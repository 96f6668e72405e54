/*
 * Holds two NGPetSNGMenu instances, one for Select and one for Food, and shows the one that fits a
 * pet's state while hiding the other.
 */
using UnityEngine;

public class NGPetSNGMenuSelect : MonoBehaviour
{
	public NGPetSNGMenu ngPetMenuSelect;
	public NGPetSNGMenu ngPetMenuFood;

	public void SetMenu(short slot, ePetState state)
	{
		gameObject.SetActive(true);

		// Only Ing opens Select; every other state, Complete included, opens Food.
		if (state == ePetState.Ing)
			SelectMenuActive(slot);
		else
			FoodMenuActive(slot);		
	}

	void FoodMenuActive(short slot)
	{
		if (ngPetMenuSelect != null)
			ngPetMenuSelect.gameObject.SetActive(false);

		if (ngPetMenuFood != null)
		{
			// Activating before SetSlot lets OnEnable hide the main UI before the menu is filled.
			ngPetMenuFood.gameObject.SetActive(true);
			ngPetMenuFood.SetSlot(slot);
			ngPetMenuFood.SetMenuState(ePetSNGMenu.Food);
		}
	}

	void SelectMenuActive(short slot)
	{
		if (ngPetMenuFood != null)
			ngPetMenuFood.gameObject.SetActive(false);

		if (ngPetMenuSelect != null)
		{
			ngPetMenuSelect.gameObject.SetActive(true);
			ngPetMenuSelect.SetSlot(slot);
			ngPetMenuSelect.SetMenuState(ePetSNGMenu.Select);
		}
	}

	public void UpdateFoodCount()
	{
		if (ngPetMenuFood != null)
		{
			ngPetMenuFood.UpdateFoodCount();
		}
	}
}
