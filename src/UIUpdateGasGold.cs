/*
 * Refreshes its label once a second from the InAppShop singleton, starting at once: the gold
 * amount when isGold is set, otherwise the gas tank as current / MAXIMUM_GAS_TANK.
 */
using UnityEngine;

public class UIUpdateGasGold : MonoBehaviour {
	UILabel currentLbl;
	public bool isGold = true;
	
	
	// Use this for initialization
	void Start () {
		
		currentLbl = GetComponent<UILabel>();
		InvokeRepeating("TimedUpdateLabel", 0f, 1f);
	}

	void TimedUpdateLabel(){
		currentLbl.text = isGold ? Singletone<InAppShop>.instance.goldCurrency.ToString() : Singletone<InAppShop>.instance.gasTank.ToString() + " / " + InAppShop.MAXIMUM_GAS_TANK;
	}
	
}
