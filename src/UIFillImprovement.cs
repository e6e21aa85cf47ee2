/*
 * Fills the upgrade detail panel for the selected mecha: each stat has a left label with its
 * current value and a right label with the value after the next upgrade, computed as a base number
 * times a multiplier from that stat's improvement table in the InAppShop singleton.
 * HighLightImprovement resets every label to white and stops its blinking, refills all four stats,
 * then marks the chosen stat red and blinking, writes its current and next level and shows the
 * gold price of the next level. It stores the chosen index in improveButton.improveChosen, which
 * MechaSelectionChanged reads back so switching mecha keeps the same stat highlighted.
 */
using UnityEngine;

public class UIFillImprovement : MonoBehaviour {
	public UILabel improvementNameLbl;
	public UILabel levelLeft;
	public UILabel levelRight;

	public UILabel forceLeft;
	public UILabel hpLeft;
	public UILabel speedLeft;
	public UILabel staminaLeft;

	public UILabel forceRight;
	public UILabel hpRight;
	public UILabel speedRight;
	public UILabel staminaRight;
	
	/// <summary>
	/// Holds the chosen stat index between calls: written by HighLightImprovement and read by
	/// MechaSelectionChanged.
	/// </summary>
	public BotonBuyImprove improveButton;
	public UILabel goldPrice;

	/// <summary>
	/// Index into purchasedList for every level lookup in this class.
	/// </summary>
	public int mechaSelected;

	/// <summary>
	/// Base values for an unupgraded mecha; upgraded values are these times a table multiplier, so
	/// a multiplier of 2 shows strength as 25 * 2 = 50.
	/// </summary>
	int forceDefault = 25;
	int hpDefault = 100;
	int speedDefault = 30;
	int staminaDefault = 100;

	/// <summary>
	/// Keeps the stat already chosen and redraws it with the new mecha's levels.
	/// </summary>
	public void MechaSelectionChanged(int _newMecha){
		mechaSelected = _newMecha;
		HighLightImprovement(improveButton.improveChosen);
	}

	/// <summary>
	/// Receives the slot index broadcast by BotonSelectImprove when a slot is released.
	/// </summary>
	public void UpdateScreenAfterImprovent(int _index){
		HighLightImprovement(_index);
		FillDetails();
	}

	public void FillDetails (){
		ShowForce();
		ShowLife();
		ShowSpeed();
		ShowStamina();
	}
	
	public void HighLightImprovement(int _index){
		// Reset and refill come first so the previous highlight is cleared before the new stat is
		// coloured.
		ResetLabelsColor();
		FillDetails();
		improveButton.improveChosen = _index;
		// The price stays "0" when the stat is at or past MAXIMUM_IMPROVEMENTS, or when the index
		// is outside 0 to 3 and no case matches.
		goldPrice.text = "0";
		switch (_index){
		case 0:
			improvementNameLbl.text = "STRENGTH";
			forceLeft.color = Color.red;
			forceRight.color = Color.red;
			// float.MaxValue as the duration keeps the blink going until ResetLabelsColor sends
			// CancelBlink.
			forceLeft.gameObject.SendMessage("ActivateBlinkEffect", float.MaxValue);
			forceRight.gameObject.SendMessage("ActivateBlinkEffect", float.MaxValue);
			// The level cast to int serves as the shown level, as one more for the next level, and
			// as the index of the next upgrade's price in the table.
			int forceLevel = (int)Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedForce;
			levelLeft.text = "LEVEL " + forceLevel.ToString();
			levelRight.text = "LEVEL " + (forceLevel + 1).ToString();
			// At MAXIMUM_IMPROVEMENTS or above no price is looked up, leaving the "0" set above.
			if (forceLevel < InAppShop.MAXIMUM_IMPROVEMENTS){
				goldPrice.text = Singletone<InAppShop>.instance.ImprovementForce[forceLevel].price.ToString();
			}
			
			break;
			
		case 1:
			improvementNameLbl.text = "HEALTH";
			hpLeft.color = Color.red;
			hpRight.color = Color.red;
			hpLeft.gameObject.SendMessage("ActivateBlinkEffect", float.MaxValue);
			hpRight.gameObject.SendMessage("ActivateBlinkEffect", float.MaxValue);
			// Same steps as strength, using purchasedLife and ImprovementHealth.
			int hpLevel = (int)Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedLife;
			levelLeft.text = "LEVEL " + hpLevel.ToString();
			levelRight.text = "LEVEL " + (hpLevel + 1).ToString();
			if (hpLevel < InAppShop.MAXIMUM_IMPROVEMENTS){
				goldPrice.text = Singletone<InAppShop>.instance.ImprovementHealth[hpLevel].price.ToString();
			}
			break;
			
		case 2:
			improvementNameLbl.text = "SPEED";
			speedLeft.color = Color.red;
			speedRight.color = Color.red;
			speedLeft.gameObject.SendMessage("ActivateBlinkEffect", float.MaxValue);
			speedRight.gameObject.SendMessage("ActivateBlinkEffect", float.MaxValue);
			// Same steps as strength, using purchasedSpeed and ImprovementSpeed.
			int speedLevel = (int)Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedSpeed;
			levelLeft.text = "LEVEL " + speedLevel.ToString();
			levelRight.text = "LEVEL " + (speedLevel + 1).ToString();
			if (speedLevel < InAppShop.MAXIMUM_IMPROVEMENTS){
				goldPrice.text = Singletone<InAppShop>.instance.ImprovementSpeed[speedLevel].price.ToString();
			}
			break;
			
		case 3:
			improvementNameLbl.text = "STAMINA";
			staminaLeft.color = Color.red;
			staminaRight.color = Color.red;
			staminaLeft.gameObject.SendMessage("ActivateBlinkEffect", float.MaxValue);
			staminaRight.gameObject.SendMessage("ActivateBlinkEffect", float.MaxValue);
			// Same steps as strength, using purchasedStamina and ImprovementStamina.
			int staminaLevel = (int)Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedStamina;
			levelLeft.text = "LEVEL " + staminaLevel.ToString();
			levelRight.text = "LEVEL " + (staminaLevel + 1).ToString();
			if (staminaLevel < InAppShop.MAXIMUM_IMPROVEMENTS){
				goldPrice.text = Singletone<InAppShop>.instance.ImprovementStamina[staminaLevel].price.ToString();
			}
			break;
		}
	}

	void Start(){
		FillDetails();
		// Opens the panel with strength (index 0) highlighted.
		HighLightImprovement(0);
	}

	/// <summary>
	/// Undoes any highlight on all eight value labels by making the text white and sending
	/// CancelBlink to each.
	/// </summary>
	void ResetLabelsColor(){
		forceLeft.color = Color.white;
		forceRight.color = Color.white;
		hpLeft.color = Color.white;
		hpRight.color = Color.white;
		speedLeft.color = Color.white;
		speedRight.color = Color.white;
		staminaLeft.color = Color.white;
		staminaRight.color = Color.white;
		forceLeft.gameObject.SendMessage("CancelBlink");
		forceRight.gameObject.SendMessage("CancelBlink");
		hpLeft.gameObject.SendMessage("CancelBlink");
		hpRight.gameObject.SendMessage("CancelBlink");
		speedLeft.gameObject.SendMessage("CancelBlink");
		speedRight.gameObject.SendMessage("CancelBlink");
		staminaLeft.gameObject.SendMessage("CancelBlink");
		staminaRight.gameObject.SendMessage("CancelBlink");
	}

	void ShowForce(){
		// Left shows the value at the bought level and right the value one level up: at Level1 the
		// left side uses multiplier entry 0 and the right entry 1. At Level3, or any other value,
		// both sides use entry 2, so no gain is shown.
		switch (Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedForce){
		case InAppShop.Level.None:
			forceLeft.text = "Strength " + forceDefault;
			forceRight.text = "Strength " + (forceDefault * Singletone<InAppShop>.instance.ImprovementForce[0].value);
			break;
		
		case InAppShop.Level.Level1:
			forceLeft.text = "Strength " + (forceDefault * Singletone<InAppShop>.instance.ImprovementForce[0].value);
			forceRight.text = "Strength " + (forceDefault * Singletone<InAppShop>.instance.ImprovementForce[1].value);
			break;
		
		case InAppShop.Level.Level2:
			forceLeft.text = "Strength " + (forceDefault * Singletone<InAppShop>.instance.ImprovementForce[1].value);
			forceRight.text = "Strength " + (forceDefault * Singletone<InAppShop>.instance.ImprovementForce[2].value);
			break;
			
		case InAppShop.Level.Level3:
		default:
			forceLeft.text = "Strength " + (forceDefault * Singletone<InAppShop>.instance.ImprovementForce[2].value);
			forceRight.text = "Strength " + (forceDefault * Singletone<InAppShop>.instance.ImprovementForce[2].value);
			break;
		}
	}
	
	void ShowLife(){
		// Same pattern as ShowForce with hpDefault; with a multiplier of 2 in entry 0, a mecha at
		// None shows Health 100 on the left and Health 200 on the right.
		switch (Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedLife){
		case InAppShop.Level.None:
			hpLeft.text = "Health    " + hpDefault;
			hpRight.text = "Health    " + (hpDefault * Singletone<InAppShop>.instance.ImprovementHealth[0].value);
			break;
			
		case InAppShop.Level.Level1:
			hpLeft.text = "Health    " + (hpDefault * Singletone<InAppShop>.instance.ImprovementHealth[0].value);
			hpRight.text = "Health    " + (hpDefault * Singletone<InAppShop>.instance.ImprovementHealth[1].value);
			break;
			
		case InAppShop.Level.Level2:
			hpLeft.text = "Health    " + (hpDefault * Singletone<InAppShop>.instance.ImprovementHealth[1].value);
			hpRight.text = "Health    " + (hpDefault * Singletone<InAppShop>.instance.ImprovementHealth[2].value);
			break;
			
		case InAppShop.Level.Level3:
		default:
			hpLeft.text = "Health    " + (hpDefault * Singletone<InAppShop>.instance.ImprovementHealth[2].value);
			hpRight.text = "Health    " + (hpDefault * Singletone<InAppShop>.instance.ImprovementHealth[2].value);
			break;
		}
	}
	
	void ShowSpeed(){
		// Same pattern as ShowForce with speedDefault and ImprovementSpeed.
		switch (Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedSpeed){
		case InAppShop.Level.None:
			speedLeft.text = "Speed     " + speedDefault;
			speedRight.text = "Speed     " + (speedDefault * Singletone<InAppShop>.instance.ImprovementSpeed[0].value);
			break;

		case InAppShop.Level.Level1:
			speedLeft.text = "Speed     " + (speedDefault * Singletone<InAppShop>.instance.ImprovementSpeed[0].value);
			speedRight.text = "Speed     " + (speedDefault * Singletone<InAppShop>.instance.ImprovementSpeed[1].value);
			break;

		case InAppShop.Level.Level2:
			speedLeft.text = "Speed     " + (speedDefault * Singletone<InAppShop>.instance.ImprovementSpeed[1].value);
			speedRight.text = "Speed     " + (speedDefault * Singletone<InAppShop>.instance.ImprovementSpeed[2].value);
			break;

		case InAppShop.Level.Level3:
		default:
			speedLeft.text = "Speed     " + (speedDefault * Singletone<InAppShop>.instance.ImprovementSpeed[2].value);
			speedRight.text = "Speed     " + (speedDefault * Singletone<InAppShop>.instance.ImprovementSpeed[2].value);
			break;
		}
	}
	
	void ShowStamina(){
		// Same pattern as ShowForce with staminaDefault and ImprovementStamina.
		switch (Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedStamina){
		case InAppShop.Level.None:
			staminaLeft.text = "Stamina  " + staminaDefault;
			staminaRight.text = "Stamina  " + (staminaDefault * Singletone<InAppShop>.instance.ImprovementStamina[0].value);
			break;
		
		case InAppShop.Level.Level1:
			staminaLeft.text = "Stamina  " + (staminaDefault * Singletone<InAppShop>.instance.ImprovementStamina[0].value);
			staminaRight.text = "Stamina  " + (staminaDefault * Singletone<InAppShop>.instance.ImprovementStamina[1].value);
			break;
		
		case InAppShop.Level.Level2:
			staminaLeft.text = "Stamina  " + (staminaDefault * Singletone<InAppShop>.instance.ImprovementStamina[1].value);
			staminaRight.text = "Stamina  " + (staminaDefault * Singletone<InAppShop>.instance.ImprovementStamina[2].value);
			break;
		
		case InAppShop.Level.Level3:
		default:
			staminaLeft.text = "Stamina  " + (staminaDefault * Singletone<InAppShop>.instance.ImprovementStamina[2].value);
			staminaRight.text = "Stamina  " + (staminaDefault * Singletone<InAppShop>.instance.ImprovementStamina[2].value);
			break;
		}

	}

}
