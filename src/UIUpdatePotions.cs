/*
 * Shows one potion count, picked by potionType, and refreshes it from the InAppShop singleton once
 * a second starting at once, so purchases appear on the label within a second without any call
 * from the shop.
 */
using UnityEngine;

public class UIUpdatePotions : MonoBehaviour {
	
	public enum Potions{Health, Stamina, Death};
	public Potions potionType;
	
	UILabel currentLbl;
	
	// Use this for initialization
	void Start () {
		
		currentLbl = GetComponent<UILabel>();
		InvokeRepeating("TimedUpdateLabel", 0f, 1f);
	}
	
	/// <summary>
	/// Being public, it can also be called directly to refresh the label without waiting for the
	/// next tick.
	/// </summary>
	public void TimedUpdateLabel(){
		switch(potionType){
		case Potions.Health:
			currentLbl.text = Singletone<InAppShop>.instance.healthPotion.ToString();
			break;
		
		case Potions.Stamina:
			currentLbl.text = Singletone<InAppShop>.instance.staminaPotion.ToString();
			break;
		
		case Potions.Death:
			currentLbl.text = Singletone<InAppShop>.instance.deathPotion.ToString();
			break;
		}
	}
	
	
	
}
