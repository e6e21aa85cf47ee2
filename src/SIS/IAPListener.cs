/*
 * Turns store and shop events into in-game rewards and on-screen messages. While the component is
 * enabled, its handlers are subscribed to static events on IAPManager and ShopManager, and they
 * are removed again on disable. A successful purchase first marks lasting item types as owned in
 * the shop. It then maps the product id to a grant of coins, energy or potions on the InAppShop
 * singleton. Failures are shown as shop messages, and selection changes are only logged.
 */
using SIS;

using UnityEngine;


namespace SIS
{
	public class IAPListener : MonoBehaviour
	{

		/// <summary>
		/// When set, purchased, selected and deselected ids are written to the Unity log.
		/// </summary>
		public bool debug;

		/// <summary>
		/// Each subscription here has a matching removal in OnDisable. A new handler needs both, or
		/// the static event keeps calling this component after it is disabled.
		/// </summary>
		void OnEnable()
		{
			IAPManager.inventoryRequestFailedEvent += HandleFailedInventory;

			IAPManager.purchaseSucceededEvent += HandleSuccessfulPurchase;
			IAPManager.purchaseFailedEvent+= HandleFailedPurchase;

			ShopManager.itemSelectedEvent += HandleSelectedItem;
			ShopManager.itemDeselectedEvent += HandleDeselectedItem;
		}

		void OnDisable()
		{
			IAPManager.inventoryRequestFailedEvent -= HandleFailedInventory;

			IAPManager.purchaseSucceededEvent -= HandleSuccessfulPurchase;
			IAPManager.purchaseFailedEvent-= HandleFailedPurchase;

			ShopManager.itemSelectedEvent -= HandleSelectedItem;
			ShopManager.itemDeselectedEvent -= HandleDeselectedItem;
		}

		public void HandleSuccessfulPurchase(string id)
		{
			if(debug)
			{
				UnityEngine.Debug.Log("HandleSuccessfulPurchase: " + id );
			}

			// iAPItem stays null when no ShopManager instance exists, so the owned flag is
			// skipped, but the reward switch below still runs.
			IAPItem iAPItem = null;
			if(ShopManager.GetInstance())
			{
				iAPItem = ShopManager.GetIAPItem(id);
			}

			if(iAPItem != null)
			{
				// Only non-consumable, virtual non-consumable and subscription items are flagged
				// as purchased; consumables keep no owned state.
				if(iAPItem.type == IAPType.nonConsumable || iAPItem.type == IAPType.nonConsumableVirtual || iAPItem.type == IAPType.subscription)
				{
					iAPItem.Purchased(true);
				}
			}

			// Ids not listed here grant nothing and show no message.
			switch(id)
			{
				case "tiny_coin_pack":
					Singletone<InAppShop>.instance.AddGold(10000);
					ShowMessage("10000 coins were added to your balance!");
					break;
				case "medium_coin_pack":
					Singletone<InAppShop>.instance.AddGold(22000);
					ShowMessage("22000 coins were added to your balance!");
					break;
				case "big_coin_pack":
					Singletone<InAppShop>.instance.AddGold(50000);
					ShowMessage("50000 coins were added to your balance!");
					break;
				case "huge_coin_pack":
					Singletone<InAppShop>.instance.AddGold(120000);
					ShowMessage("120000 coins were added to your balance!");
					break;
				case "massive_coin_pack":
					Singletone<InAppShop>.instance.AddGold(300000);
					ShowMessage("300000 coins were added to your balance!");
					break;
				case "energy_cell":
					// Energy is granted only while the tank is below the maximum. When the tank is
					// at or above it, the purchase adds nothing and shows no message. The check
					// does not consider the pack size.
					if(Singletone<InAppShop>.instance.gasTank < InAppShop.MAXIMUM_GAS_TANK){
						// Passes the coin funds held by DBManager to UpdateSISGold before adding
						// the item.
						Singletone<InAppShop>.instance.UpdateSISGold(DBManager.GetFunds("coins"));
						Singletone<InAppShop>.instance.AddGas(1);
						ShowMessage("1 energy cell were added to your inventory!");
					};
					break;
				case "tiny_energy_pack":
					if(Singletone<InAppShop>.instance.gasTank < InAppShop.MAXIMUM_GAS_TANK){
						Singletone<InAppShop>.instance.UpdateSISGold(DBManager.GetFunds("coins"));
						Singletone<InAppShop>.instance.AddGas(5);
						ShowMessage("5 energy cell were added to your inventory!");
					};
					break;
				case "medium_energy_pack":
					if(Singletone<InAppShop>.instance.gasTank < InAppShop.MAXIMUM_GAS_TANK){
						Singletone<InAppShop>.instance.UpdateSISGold(DBManager.GetFunds("coins"));
						Singletone<InAppShop>.instance.AddGas(10);
						ShowMessage("10 energy cell were added to your inventory!");
					};
					break;
				case "big_energy_pack":
					if(Singletone<InAppShop>.instance.gasTank < InAppShop.MAXIMUM_GAS_TANK){
						Singletone<InAppShop>.instance.UpdateSISGold(DBManager.GetFunds("coins"));
						Singletone<InAppShop>.instance.AddGas(20);
						ShowMessage("20 energy cell were added to your inventory!");
					};
					break;
				case "full_energy_pack":
					if(Singletone<InAppShop>.instance.gasTank < InAppShop.MAXIMUM_GAS_TANK){
						Singletone<InAppShop>.instance.UpdateSISGold(DBManager.GetFunds("coins"));
						// Adds a full MAXIMUM_GAS_TANK amount whatever the current level is.
						Singletone<InAppShop>.instance.AddGas(InAppShop.MAXIMUM_GAS_TANK);
						ShowMessage("Energy had been fully charged in your inventory!");
					};
					break;
				// Potions have no limit check and are always added.
				case "health_potion":
					Singletone<InAppShop>.instance.UpdateSISGold(DBManager.GetFunds("coins"));
					Singletone<InAppShop>.instance.AddHealthPotion(1);
					ShowMessage("1 health cell were added to your inventory!");
					break;
				case "stamina_potion":
					Singletone<InAppShop>.instance.UpdateSISGold(DBManager.GetFunds("coins"));
					Singletone<InAppShop>.instance.AddStaminaPotion(1);
					ShowMessage("1 stamina cell were added to your inventory!");
					break;
				case "death_potion":
					Singletone<InAppShop>.instance.UpdateSISGold(DBManager.GetFunds("coins"));
					Singletone<InAppShop>.instance.AddDeathPotion(1);
					ShowMessage("1 death cell were added to your inventory!");
					break;
			}
		}

		/// <summary>
		/// Messages are dropped silently when no ShopManager instance exists.
		/// </summary>
		void ShowMessage(string text)
		{
			if(ShopManager.GetInstance())
			{
				ShopManager.ShowMessage(text);
			}
		}

		/// <summary>
		/// The error text from the store is shown to the player unchanged.
		/// </summary>
		void HandleFailedInventory(string error)
		{
			if(ShopManager.GetInstance())
			{
				ShopManager.ShowMessage(error);
			}
		}

		void HandleFailedPurchase(string error)
		{
			if(ShopManager.GetInstance())
			{
				ShopManager.ShowMessage(error);
			}
		}

		/// <summary>
		/// Does nothing unless debug is set.
		/// </summary>
		void HandleSelectedItem(string id)
		{
			if(debug)
			{
				UnityEngine.Debug.Log("Selected: " + id );
			}
		}

		void HandleDeselectedItem(string id)
		{
			if(debug)
			{
				UnityEngine.Debug.Log("Deselected: " + id );
			}
		}
	}
}
