/*
 * Buys the next level of one stat upgrade for one mecha when the button is released, paying with
 * gold held by the InAppShop singleton. improveChosen picks the stat (0 force, 1 health, 2 speed,
 * 3 stamina) and mechaSelected picks the entry in purchasedList. MechaSelectionChanged updates
 * that entry. Each stat climbs None, Level1, Level2, Level3, and the price of the step up from
 * level n is index n of that stat's improvement array. Two flags record why a purchase failed. On
 * success the shop saves and the root object is told to refresh, and in every case the message
 * label is shown and later hidden by HideMessage.
 */
using UnityEngine;
using System.Collections;

public class BotonBuyImprove : MonoBehaviour
{
	/// <summary>
	/// Label object that shows the purchase result; Start hides it and each press shows it for
	/// three seconds.
	/// </summary>
	public GameObject buyedMsg;
	
	/// <summary>
	/// Index into the shop's purchasedList; a value outside that list makes OnPress throw when it
	/// reads the entry.
	/// </summary>
	public int mechaSelected;
	
	/// <summary>
	/// Set in OnPress when the gold is below the price of the next level; cleared at the start of
	/// every press.
	/// </summary>
	private bool notEnoughtGold;
	/// <summary>
	/// Set in OnPress when the chosen stat is already at Level3.
	/// </summary>
	private bool nothingToImprove;
	
	/// <summary>
	/// Set from outside this class. Values 0 to 3 select a stat; any other value buys nothing and
	/// leaves both flags false, so the success branch below still runs.
	/// </summary>
	[HideInInspector]
	public int improveChosen;
	
	/// <summary>
	/// Only changes which purchasedList entry later presses upgrade; nothing on screen is refreshed
	/// here.
	/// </summary>
	public void MechaSelectionChanged(int _newMecha)
	{
		mechaSelected = _newMecha;
	}
	
	void Start()
	{
		if(buyedMsg == null)
			Debug.LogError("No se ha encontrado en disparador de mesajes de compra.");
		
		// Keeps the result label hidden until the first press.
		buyedMsg.SetActive(false);
	}
	
	void OnPress (bool isPressed)
	{
    	// Acts only on release and only while the component is enabled, so pressing without
    	// releasing buys nothing.
    	if(enabled && !isPressed)
    	{
			// Both flags are cleared on every press so an earlier failure cannot decide this
			// press's message.
			notEnoughtGold = false;
			nothingToImprove = false;
			
			switch(improveChosen)
			{
				case 0:	// force
					// The level already bought picks the price index. Example: at Level1 with 100
					// gold and ImprovementForce[1].price 150, notEnoughtGold is set and nothing
					// changes; with 200 gold the level becomes Level2 and 150 is subtracted,
					// leaving 50.
					switch (Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedForce)
					{
						case InAppShop.Level.None:
							if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementForce[0].price)
								notEnoughtGold = true;
							else
							{
								// The level is raised and the gold taken only after the price
								// check has passed.
								Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedForce = InAppShop.Level.Level1;
								Singletone<InAppShop>.instance.SustractGold(Singletone<InAppShop>.instance.ImprovementForce[0].price);
							}
						break;
						
						case InAppShop.Level.Level1:
							if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementForce[1].price)
								notEnoughtGold = true;
							else
							{
								Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedForce = InAppShop.Level.Level2;
								Singletone<InAppShop>.instance.SustractGold(Singletone<InAppShop>.instance.ImprovementForce[1].price);
							}
						break;
						
						case InAppShop.Level.Level2:
							if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementForce[2].price)
								notEnoughtGold = true;
							else
							{
								Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedForce = InAppShop.Level.Level3;
								Singletone<InAppShop>.instance.SustractGold(Singletone<InAppShop>.instance.ImprovementForce[2].price);
							}
						break;
						
						case InAppShop.Level.Level3:
							// Level3 is the top level, so no gold is spent.
							nothingToImprove = true;
						break;
					}
					break;
					
				case 1:	// health
					// Same ladder as force, using purchasedLife and the ImprovementHealth prices.
					switch (Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedLife)
					{
						case InAppShop.Level.None:
							if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementHealth[0].price)
								notEnoughtGold = true;
							else
							{
								Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedLife = InAppShop.Level.Level1;
								Singletone<InAppShop>.instance.SustractGold(Singletone<InAppShop>.instance.ImprovementHealth[0].price);
							}
						break;
						
						case InAppShop.Level.Level1:
							if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementHealth[1].price)
								notEnoughtGold = true;
							else
							{
								Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedLife = InAppShop.Level.Level2;
								Singletone<InAppShop>.instance.SustractGold(Singletone<InAppShop>.instance.ImprovementHealth[1].price);
							}
						break;
						
						case InAppShop.Level.Level2:
							if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementHealth[2].price)
								notEnoughtGold = true;
							else
							{
								Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedLife = InAppShop.Level.Level3;
								Singletone<InAppShop>.instance.SustractGold(Singletone<InAppShop>.instance.ImprovementHealth[2].price);
							}
						break;
						
						case InAppShop.Level.Level3:
							nothingToImprove = true;
						break;
					}
					break;
							
				case 2:	// speed
					// Same ladder, using purchasedSpeed and the ImprovementSpeed prices.
					switch (Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedSpeed)
					{
						case InAppShop.Level.None:
							if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementSpeed[0].price)
								notEnoughtGold = true;
							else
							{
								Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedSpeed = InAppShop.Level.Level1;
								Singletone<InAppShop>.instance.SustractGold(Singletone<InAppShop>.instance.ImprovementSpeed[0].price);
							}
						break;
						
						case InAppShop.Level.Level1:
							if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementSpeed[1].price)
								notEnoughtGold = true;
							else
							{
								Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedSpeed = InAppShop.Level.Level2;
								Singletone<InAppShop>.instance.SustractGold(Singletone<InAppShop>.instance.ImprovementSpeed[1].price);
							}
						break;
						
						case InAppShop.Level.Level2:
							if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementSpeed[2].price)
								notEnoughtGold = true;
							else
							{
								Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedSpeed = InAppShop.Level.Level3;
								Singletone<InAppShop>.instance.SustractGold(Singletone<InAppShop>.instance.ImprovementSpeed[2].price);
							}
						break;
						
						case InAppShop.Level.Level3:
							nothingToImprove = true;
						break;
					}
					break;
							
				case 3:	// stamina
					// Same ladder, using purchasedStamina and the ImprovementStamina prices.
					switch (Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedStamina)
					{
						case InAppShop.Level.None:
							if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementStamina[0].price)
								notEnoughtGold = true;
							else
							{
								Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedStamina = InAppShop.Level.Level1;
								Singletone<InAppShop>.instance.SustractGold(Singletone<InAppShop>.instance.ImprovementStamina[0].price);
							}
						break;
						
						case InAppShop.Level.Level1:
							if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementStamina[1].price)
								notEnoughtGold = true;
							else
							{
								Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedStamina = InAppShop.Level.Level2;
								Singletone<InAppShop>.instance.SustractGold(Singletone<InAppShop>.instance.ImprovementStamina[1].price);
							}
						break;
						
						case InAppShop.Level.Level2:
							if(Singletone<InAppShop>.instance.goldCurrency < Singletone<InAppShop>.instance.ImprovementStamina[2].price)
								notEnoughtGold = true;
							else
							{
								Singletone<InAppShop>.instance.purchasedList[mechaSelected].purchasedStamina = InAppShop.Level.Level3;
								Singletone<InAppShop>.instance.SustractGold(Singletone<InAppShop>.instance.ImprovementStamina[2].price);
							}
						break;
						
						case InAppShop.Level.Level3:
							nothingToImprove = true;
						break;
					}
					break;
			}
			
			// The label is shown for every outcome, failures included.
			buyedMsg.SetActive(true);
			
			// Success means neither flag was set; only then are the purchases saved and the screen
			// refreshed.
			if(!notEnoughtGold && !nothingToImprove)
			{
				Singletone<InAppShop>.instance.SavePurchasedProps();
				buyedMsg.GetComponent<UILabel>().text = "Boxer improved.";
				// BroadcastMessage calls UpdateScreenAfterImprovent on every component under this
				// object's root and passes the stat index, so listeners can redraw that stat.
				transform.root.BroadcastMessage("UpdateScreenAfterImprovent", improveChosen);
				StartCoroutine(HideMessage());
			}
			else if(notEnoughtGold)
				buyedMsg.GetComponent<UILabel>().text = "Not enought gold.";
			else if(nothingToImprove)
				buyedMsg.GetComponent<UILabel>().text = "Nothing to improve.";
			
			// Started here for every outcome so the label always disappears.
			StartCoroutine(HideMessage());
		}
	}
	
	/// <summary>
	/// WaitForSeconds counts scaled time, so the label stays visible for three seconds of game time
	/// and longer while Time.timeScale is reduced.
	/// </summary>
	IEnumerator HideMessage()
	{
		yield return new WaitForSeconds (3.0f);
		
		buyedMsg.SetActive(false);
	}
}
