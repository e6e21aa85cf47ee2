/*
 * Shows one upgrade slot (strength, health, speed or stamina, picked by improvementIndex) for the
 * selected mecha as an icon button, reading the bought level from the InAppShop singleton's
 * purchasedList. Each Show method takes the icon of the level still to buy from that stat's
 * improvement table, or a fixed maximum name at Level3, copies it to all four button states and
 * makes the button untappable at the maximum. Releasing the button redraws the slot and broadcasts
 * UpdateScreenAfterImprovent with the slot index from the root, where UIFillImprovement highlights
 * that stat.
 */
using UnityEngine;

public class BotonSelectImprove : MonoBehaviour {
	/// <summary>
	/// Used as the sprite name once a stat reaches Level3, in place of an icon from the improvement
	/// tables.
	/// </summary>
	public const string nothingToImproveForce = "force maximum";
	public const string nothingToImproveHP = "health maximum";
	public const string nothingToImproveStamina = "stamina maximum";
	public const string nothingToImproveSpeed = "speed maximum";

	/// <summary>
	/// Stat shown by this slot: 0 strength, 1 health, 2 speed, 3 stamina; any other value leaves
	/// the button as it is.
	/// </summary>
	public int improvementIndex;

	/// <summary>
	/// Copy of improvementIndex taken in Start; ShowImprovement and the broadcast read this copy,
	/// so later changes to improvementIndex have no effect.
	/// </summary>
	int index;

	UISprite currentSprite;
	UIButton currentButton;

	/// <summary>
	/// Index into purchasedList; it must be valid before Start calls ShowImprovement.
	/// </summary>
	public int mechaSelected;

	[HideInInspector]
	public int improveChosen;

	/// <summary>
	/// Stores the new mecha index and redraws the slot with that mecha's levels.
	/// </summary>
	public void MechaSelectionChanged(int _newMecha){
		mechaSelected = _newMecha;
		ShowImprovement();
	}
	
	/// <summary>
	/// Reached by the broadcast from OnPress of this or any other slot under the same root, so
	/// every slot redraws after a press; the broadcast's index argument is ignored here.
	/// </summary>
	public void UpdateScreenAfterImprovent(){
		ShowImprovement();
	}

	// Use this for initialization
	void Start () {
		// Both components live on this object and ShowImprovement needs them, so they are fetched
		// before the first draw.
		index = improvementIndex;
		currentSprite = GetComponent<UISprite>();
		currentButton = GetComponent<UIButton>();
		ShowImprovement();
	}

	void OnPress(bool isPressed){
		if((enabled)&&(!isPressed)){
		
			ShowImprovement();
			// Sent from the root so every component in the hierarchy with a method of this name
			// receives the slot index.
			transform.root.BroadcastMessage("UpdateScreenAfterImprovent", index);
		}
	}

	void ShowImprovement(){
		switch (index){
		case 0:
			ShowForce();
			break;
		case 1:
			ShowLife();
			break;
		case 2:
			ShowSpeed();
			break;
		case 3:
			ShowStamina();
			break;
		}
	}

	void ShowForce(){
		// Icons 0, 1 and 2 belong to levels None, Level1 and Level2, so the icon shows the level
		// still to buy: a mecha at Level1 shows ImprovementForce[1].
		switch (Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedForce){
		case InAppShop.Level.None:
			currentSprite.spriteName = Singletone<InAppShop>.instance.ImprovementForce[0].iconName;
			break;
		case InAppShop.Level.Level1:
			currentSprite.spriteName = Singletone<InAppShop>.instance.ImprovementForce[1].iconName;
			break;
		case InAppShop.Level.Level2:
			currentSprite.spriteName = Singletone<InAppShop>.instance.ImprovementForce[2].iconName;
			break;
		case InAppShop.Level.Level3:
			currentSprite.spriteName = nothingToImproveForce;
			break;
		}

		// All four button states get the same name, so the button's hover or press changes cannot
		// swap the icon back.
		currentButton.normalSprite = currentSprite.spriteName;
		currentButton.hoverSprite = currentSprite.spriteName;
		currentButton.pressedSprite = currentSprite.spriteName;
		currentButton.disabledSprite = currentSprite.spriteName;
		
		// Tells NGUI the sprite changed so it is redrawn with the new name.
		currentSprite.MarkAsChanged();

		// Relies on enum order, keeping only levels below Level3 tappable; at Level3 the collider
		// is switched off so touches no longer reach the button, and the button component is
		// disabled as well.
		bool tapeable = (Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedForce < InAppShop.Level.Level3);
		currentButton.GetComponent<BoxCollider>().enabled = tapeable;
		currentButton.enabled = tapeable;
	}

	void ShowLife(){
		// Same mapping as ShowForce, using purchasedLife and ImprovementHealth.
		switch (Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedLife){
		case InAppShop.Level.None:
			currentSprite.spriteName = Singletone<InAppShop>.instance.ImprovementHealth[0].iconName;
			break;
		case InAppShop.Level.Level1:
			currentSprite.spriteName = Singletone<InAppShop>.instance.ImprovementHealth[1].iconName;
			break;
		case InAppShop.Level.Level2:
			currentSprite.spriteName = Singletone<InAppShop>.instance.ImprovementHealth[2].iconName;
			break;
		case InAppShop.Level.Level3:
			currentSprite.spriteName = nothingToImproveHP;
			break;
		}
		
		currentButton.normalSprite = currentSprite.spriteName;
		currentButton.hoverSprite = currentSprite.spriteName;
		currentButton.pressedSprite = currentSprite.spriteName;
		currentButton.disabledSprite = currentSprite.spriteName;
		
		currentSprite.MarkAsChanged();
		
		bool tapeable = (Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedLife < InAppShop.Level.Level3);
		currentButton.GetComponent<BoxCollider>().enabled = tapeable;
		currentButton.enabled = tapeable;
	}

	void ShowSpeed(){
		// Same mapping as ShowForce, using purchasedSpeed and ImprovementSpeed.
		switch (Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedSpeed){
		case InAppShop.Level.None:
			currentSprite.spriteName = Singletone<InAppShop>.instance.ImprovementSpeed[0].iconName;
			break;
		case InAppShop.Level.Level1:
			currentSprite.spriteName = Singletone<InAppShop>.instance.ImprovementSpeed[1].iconName;
			break;
		case InAppShop.Level.Level2:
			currentSprite.spriteName = Singletone<InAppShop>.instance.ImprovementSpeed[2].iconName;
			break;
		case InAppShop.Level.Level3:
			currentSprite.spriteName = nothingToImproveSpeed;
			break;
		}
		
		currentButton.normalSprite = currentSprite.spriteName;
		currentButton.hoverSprite = currentSprite.spriteName;
		currentButton.pressedSprite = currentSprite.spriteName;
		currentButton.disabledSprite = currentSprite.spriteName;
		
		currentSprite.MarkAsChanged();
		
		bool tapeable = (Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedSpeed < InAppShop.Level.Level3);
		currentButton.GetComponent<BoxCollider>().enabled = tapeable;
		currentButton.enabled = tapeable;
	}

	void ShowStamina(){
		// Same mapping as ShowForce, using purchasedStamina and ImprovementStamina.
		switch (Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedStamina){
		case InAppShop.Level.None:
			currentSprite.spriteName = Singletone<InAppShop>.instance.ImprovementStamina[0].iconName;
			break;
		case InAppShop.Level.Level1:
			currentSprite.spriteName = Singletone<InAppShop>.instance.ImprovementStamina[1].iconName;
			break;
		case InAppShop.Level.Level2:
			currentSprite.spriteName = Singletone<InAppShop>.instance.ImprovementStamina[2].iconName;
			break;
		case InAppShop.Level.Level3:
			currentSprite.spriteName = nothingToImproveStamina;
			break;
		}
		
		currentButton.normalSprite = currentSprite.spriteName;
		currentButton.hoverSprite = currentSprite.spriteName;
		currentButton.pressedSprite = currentSprite.spriteName;
		currentButton.disabledSprite = currentSprite.spriteName;
		
		currentSprite.MarkAsChanged();
		
		bool tapeable = (Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedStamina < InAppShop.Level.Level3);
		currentButton.GetComponent<BoxCollider>().enabled = tapeable;
		currentButton.enabled = tapeable;
	}


}
