/*
 * Holds the icon, labels and buy button of one shop grid cell, which PopulateItemGrid fills in; a
 * drag sets wasDragging and the next release clears it.
 */
using UnityEngine;

public class ItemShopUnit : MonoBehaviour {
	public int index;
	public UISprite itemSprite;
	public UILabel itemName;
	public UILabel itemDesc;
	public BotonBuy itemBuyButton;
	
	bool isSelected;
	bool wasDragging;
	
	void OnPress(bool isPressed){
		if((!isPressed) && (wasDragging)){
			wasDragging = false;
		}
	}
	
	
	void OnDrag(Vector2 delta){
		wasDragging = true;
	}
	
	public void SetSprite(string _name){
		itemSprite.spriteName = _name;
		itemSprite.MarkAsChanged();
	}
	
}
