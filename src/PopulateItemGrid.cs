/*
 * Builds the shop grid in Awake by instantiating itemPrefab for each InAppShop GoldBuyUnits entry
 * of the wanted kind: money entries when showMoneyItems is set, all other kinds when it is not.
 * Each cell is filled from its entry and keeps the entry's position in GoldBuyUnits, so its
 * BotonBuy reads the matching entry.
 */
using UnityEngine;

public class PopulateItemGrid : MonoBehaviour {
	public GameObject itemPrefab;
	public bool showMoneyItems = true;

	UIGrid myGrid;

	GameObject[] internalList;

	void Awake(){
		myGrid = GetComponentInChildren<UIGrid>();

		int count = 0;

		// Sized to all entries and indexed by entry position, so slots of skipped entries stay
		// null, and GetItemByIndex or GetLastItem return null for them.
		internalList = new GameObject[Singletone<InAppShop>.instance.GoldBuyUnits.Length];

		foreach(InAppShop.GoldBuyUnit item in Singletone<InAppShop>.instance.GoldBuyUnits){
			if ((showMoneyItems && item.itemBuyType == InAppShop.ItemType.Money) || (!showMoneyItems && item.itemBuyType != InAppShop.ItemType.Money)){
				GameObject go = (GameObject)Instantiate(itemPrefab);
				myGrid.AddChild(go.transform);
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
				ItemShopUnit unit = go.GetComponent<ItemShopUnit>();
				unit.index = count;
				unit.itemName.text = item.name;
				unit.itemDesc.text = item.desc;
				unit.SetSprite(item.iconName);
				unit.itemBuyButton.SetItemNumber(count);
				internalList[count] = go;
			}
			// Counts every entry, kept or skipped, so indexes stay aligned with GoldBuyUnits.
			count++;
		}
		// Lays out the cells once all of them have been added.
		myGrid.Reposition();
	}
	
	public GameObject GetItemByIndex(int _index){
		return internalList[_index];
	}
	
	public GameObject GetLastItem(){
		return internalList[internalList.Length - 1];
	}
}
