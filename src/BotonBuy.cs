/*
 * Buys one shop entry with in-game gold when its button is released, reading price, quantity and
 * kind from the InAppShop singleton's GoldBuyUnits at itemChosen. A purchase is refused when gold
 * would go negative or when a gas entry would overfill the tank; otherwise the entry's kind
 * decides which stock grows. The result is shown on a label found by name in Awake and hidden in
 * Start, and a coroutine hides it again 1.5 seconds later.
 */
using UnityEngine;
using System.Collections;

public class BotonBuy : MonoBehaviour {
	/// <summary>
	/// Index into GoldBuyUnits, set by SetItemNumber when PopulateItemGrid builds the grid.
	/// </summary>
	public int itemChosen;

	GameObject buyedMsg;
	bool hasPurchaseMade = true;

	void Awake(){
		buyedMsg = GameObject.Find("MessageLbl");
	}

	void Start(){
		if ((buyedMsg != null) && (buyedMsg.activeSelf)){
			buyedMsg.SetActive(false);
		}
	}

	void OnPress(bool isPressed){
		if ((enabled)&&(!isPressed)){

			// Reset on every release so a refusal from an earlier press does not carry over. The
			// gold check below uses the unrounded price: 100 gold against a price of 120 gives -20
			// and refuses the purchase.
			hasPurchaseMade = true;
			//comprar tanque de nafta
			//si el tanque de nafta esta lleno, que no se pueda comprar
			if (Singletone<InAppShop>.instance.goldCurrency - Singletone<InAppShop>.instance.GoldBuyUnits[itemChosen].precio < 0){
				hasPurchaseMade = false;
			}
			
			// Gas that would push the tank past MAXIMUM_GAS_TANK is refused: a tank at 90 buying
			// 20 reaches 110, which fails if the maximum is 100.
			if ((Singletone<InAppShop>.instance.GoldBuyUnits[itemChosen].itemBuyType == InAppShop.ItemType.Gas)
				&&
				(Singletone<InAppShop>.instance.gasTank + Singletone<InAppShop>.instance.GoldBuyUnits[itemChosen].cantidad > InAppShop.MAXIMUM_GAS_TANK)
				){
				hasPurchaseMade = false;
			}
			
			if (hasPurchaseMade){
				switch (Singletone<InAppShop>.instance.GoldBuyUnits[itemChosen].itemBuyType){
				// Money entries add their quantity of gold and charge no gold.
				case InAppShop.ItemType.Money:
					Singletone<InAppShop>.instance.AddGold(Singletone<InAppShop>.instance.GoldBuyUnits[itemChosen].cantidad);
					break;
				
				case InAppShop.ItemType.Gas:
					// Charges the price rounded down by FloorToInt, so a price of 9.7 costs 9
					// gold, then adds the stock.
					Singletone<InAppShop>.instance.SustractGold(Mathf.FloorToInt(Singletone<InAppShop>.instance.GoldBuyUnits[itemChosen].precio));
					Singletone<InAppShop>.instance.AddGas(Singletone<InAppShop>.instance.GoldBuyUnits[itemChosen].cantidad);
					break;
					
				case InAppShop.ItemType.HealthPotion:
					Singletone<InAppShop>.instance.SustractGold(Mathf.FloorToInt(Singletone<InAppShop>.instance.GoldBuyUnits[itemChosen].precio));
					Singletone<InAppShop>.instance.AddHealthPotion(Singletone<InAppShop>.instance.GoldBuyUnits[itemChosen].cantidad);
					break;
				
				case InAppShop.ItemType.StaminaPotion:
					Singletone<InAppShop>.instance.SustractGold(Mathf.FloorToInt(Singletone<InAppShop>.instance.GoldBuyUnits[itemChosen].precio));
					Singletone<InAppShop>.instance.AddStaminaPotion(Singletone<InAppShop>.instance.GoldBuyUnits[itemChosen].cantidad);
					break;
				
				case InAppShop.ItemType.DeathPotion:
					Singletone<InAppShop>.instance.SustractGold(Mathf.FloorToInt(Singletone<InAppShop>.instance.GoldBuyUnits[itemChosen].precio));
					Singletone<InAppShop>.instance.AddDeathPotion(Singletone<InAppShop>.instance.GoldBuyUnits[itemChosen].cantidad);
					break;
				}
			}
			// Without the label found in Awake no feedback appears, but the purchase above has
			// already been applied.
			if (buyedMsg != null){
				if (hasPurchaseMade){
					ShowBuyedMessage();
				}
				else{
					ShowBuyFailedMessage();
				}
				StartCoroutine(HideMessage());
			}
		}
	}

	public void SetItemNumber(int _index){
		itemChosen = _index;
	}

	public void ShowBuyedMessage(){
		buyedMsg.SetActive(true);
		buyedMsg.GetComponentInChildren<UILabel>().text = "item purchased.";
		StartCoroutine(HideMessage());
	}

	public void ShowBuyFailedMessage(){
		buyedMsg.SetActive(true);
		buyedMsg.GetComponentInChildren<UILabel>().text = "no purchase made.";
		StartCoroutine(HideMessage());
	}
	
	/// <summary>
	/// Turns the label off 1.5 seconds after it was shown; every show starts its own timer.
	/// </summary>
	IEnumerator HideMessage(){
		yield return new WaitForSeconds(1.5f);
		buyedMsg.SetActive(false);
	}

}
