/*
 * Switches the shop between its three panels when the button is released: shopType picks which of
 * the choose, money and items panels becomes active, and the other two are turned off, so exactly
 * one panel shows after each press.
 */
using UnityEngine;

public class BotonShopType : MonoBehaviour {
	public enum ShopOptions{ChoosePanel, MoneyShop, ItemsShop};

	public ShopOptions shopType;

	public GameObject panelShopChoose;
	public GameObject panelShopMoney;
	public GameObject panelShopItems;

	void OnPress(bool isPressed){
		if ((enabled)&&(!isPressed)){
			switch(shopType){
			case ShopOptions.ChoosePanel:
				panelShopChoose.SetActive(true);
				panelShopMoney.SetActive(false);
				panelShopItems.SetActive(false);
				break;
			
			case ShopOptions.MoneyShop:
				panelShopChoose.SetActive(false);
				panelShopMoney.SetActive(true);
				panelShopItems.SetActive(false);
				break;
			
			case ShopOptions.ItemsShop:
				panelShopChoose.SetActive(false);
				panelShopMoney.SetActive(false);
				panelShopItems.SetActive(true);
				break;
			}
		}
	}

}
