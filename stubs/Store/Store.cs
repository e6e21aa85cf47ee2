// Stand-in for the store plugin (namespace SIS). DBManager is a working local database: one JSON
// document of funds and player data kept in PlayerPrefs. The billing side is not rebuilt: every
// purchase asked for answers unpaid (purchaseFailedEvent); only a test's own call of
// IAPManager.CompleteTestPurchase makes one succeed.
using System;
using System.Text.Json.Nodes;
using SimpleJSON;
using UnityEngine;

namespace SIS
{
	public enum IAPType { consumable, nonConsumable, nonConsumableVirtual, subscription }

	public class DBManager : MonoBehaviour
	{
		private const string prefsKey = "SIS_data";
		private static JsonObject data;

		private static JsonObject Data
		{
			get
			{
				if (data == null) Load();
				return data;
			}
		}

		private static JsonObject Section(string name)
		{
			if (!(Data[name] is JsonObject section)) { section = new JsonObject(); Data[name] = section; }
			return section;
		}

		private static void Load()
		{
			string stored = PlayerPrefs.GetString(prefsKey, "");
			data = (stored.Length > 0 ? JsonNode.Parse(stored) as JsonObject : null) ?? new JsonObject();
		}

		private static void Save() { PlayerPrefs.SetString(prefsKey, Data.ToJsonString()); }

		void Awake()
		{
			DontDestroyOnLoad(gameObject);
			Init();
		}

		public void Init()
		{
			Load();
			Section("Currency");
			Section("Player");
			Save();
		}

		public static void ClearAll()
		{
			data = new JsonObject();
			PlayerPrefs.SetString(prefsKey, "");
		}

		public static string GetJSONString() { return Data.ToJsonString(); }

		public static void SetFunds(string currency, int value)
		{
			Section("Currency")[currency] = value;
			Save();
		}

		public static int GetFunds(string currency)
		{
			JsonNode node = Section("Currency")[currency];
			return node == null ? 0 : node.GetValue<int>();
		}

		public static void IncreaseFunds(string currency, int delta) { SetFunds(currency, GetFunds(currency) + delta); }

		public static JSONNode GetPlayerData(string key)
		{
			JsonNode node = Section("Player")[key];
			return node == null ? new JSONNode() : new JSONData(node.GetValue<string>());
		}

		public static void SetPlayerData(string key, JSONNode value)
		{
			Section("Player")[key] = value.Value;
			Save();
		}
	}

	public class IAPManager : MonoBehaviour
	{
		public static event Action<string> inventoryRequestFailedEvent;
		public static event Action<string> purchaseSucceededEvent;
		public static event Action<string> purchaseFailedEvent;

		/// <summary>Billing is not here: the answer is always that the purchase was not paid.</summary>
		public static void PurchaseProduct(string productId)
		{
			Debug.Log("[store] purchase asked: " + productId);
			purchaseFailedEvent?.Invoke("Purchase of " + productId + " failed: not paid.");
		}

		/// <summary>For tests only: the store reports the purchase as paid.</summary>
		public static void CompleteTestPurchase(string productId)
		{
			purchaseSucceededEvent?.Invoke(productId);
		}
	}

	public class ShopManager : MonoBehaviour
	{
		public static event Action<string> itemSelectedEvent;
		public static event Action<string> itemDeselectedEvent;

		public UILabel messageLabel;

		public static ShopManager GetInstance() { return FindObjectOfType<ShopManager>(); }

		public static IAPItem GetIAPItem(string productId)
		{
			ShopManager shop = GetInstance();
			if (shop == null) return null;
			foreach (IAPItem item in shop.GetComponentsInChildren<IAPItem>())
				if (item.productId == productId) return item;
			return null;
		}

		public static void ShowMessage(string text)
		{
			ShopManager shop = GetInstance();
			if (shop != null && shop.messageLabel != null) shop.messageLabel.text = text;
			Debug.Log("[store] " + text);
		}
	}

	public class IAPItem : MonoBehaviour
	{
		public string productId;
		public IAPType type;
		public bool purchased;

		public void Purchased(bool state) { purchased = state; }

		void OnPress(bool isDown)
		{
			if (!isDown && !purchased) IAPManager.PurchaseProduct(productId);
		}
	}
}
