/*
 * Checks the improvements screen, the item shop, store purchases, energy and video refills over
 * time, what survives a restart, banner layouts and small animated widgets. Gold, energy and dates
 * are set through the shop singleton or PlayerPrefs. Results are read from labels, sprites, saved
 * keys and the log. In the refill test, dates are stamped in the past before Play.Again, so the
 * new start finds time already elapsed.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Improvements, item shop, store purchases, energy over time, saving, banner layouts and small widgets.</summary>
public class ShopTests
{
	static string Text(string name) { return Play.Find<UILabel>(name).text; }

	[Fact]
	public void ImprovementsBrowseChooseAStatAndBuyItsLevels()
	{
		Play.Fresh();
		Play.Do("wait 3", "press Improvements", "wait 0.1");
		Assert.Equal("STRENGTH", Text("ImprovementName"));
		// Right moves to the second fighter, whose upgrades live in entry 1 of purchasedList and
		// under saved keys ending in 1.
		Play.Do("press Right");
		Assert.Equal("02", Play.Find<UISprite>("BodyP1").spriteName);
		Assert.Equal("Mary Mares", Text("Player1Name"));

		Play.Do("press Health");
		Assert.Equal("HEALTH", Text("ImprovementName"));
		Assert.Equal("red", Play.Find<UILabel>("HealthNext").color.ToString());
		Assert.Equal("white", Play.Find<UILabel>("StrengthNext").color.ToString());
		Assert.Equal("500", Text("Price"));
		// One level of health costs 500: gold goes from 5000 to 4500, the level becomes 1, it is
		// saved as purchasedLife1 and shown as 110 health.
		Play.Do("press Buy");
		Assert.Equal("Boxer improved.", Text("BuyMessage"));
		Assert.Equal(InAppShop.Level.Level1, Play.Shop.purchasedList[1].purchasedLife);
		Assert.Equal(4500, Play.Shop.goldCurrency);
		Assert.Equal(1, PlayerPrefs.GetInt("purchasedLife1"));
		Assert.Equal("LEVEL 1", Text("LevelLeft"));
		Assert.Equal("Health    110", Text("HealthNow"));
		Assert.Equal("health2", Play.Find<UISprite>("Health").spriteName);
		// Left shows the first fighter with its own level 0 and price 500, before Right goes back.
		Play.Do("press Left");
		Assert.Equal("LEVEL 0", Text("LevelLeft"));
		Assert.Equal("500", Text("Price"));
		Play.Do("press Right");

		// Two more levels take gold from 4500 to 2000, 2500 for both, and reach the maximum.
		Play.Do("press Buy", "press Buy");
		Assert.Equal(2000, Play.Shop.goldCurrency);
		Assert.Equal("health maximum", Play.Find<UISprite>("Health").spriteName);
		// At the maximum the Health button stops taking touches, and Buy answers "Nothing to
		// improve.".
		Play.Do("press Health", "press Buy");
		Assert.True(Play.Logged("[touch] Health does not take touches now"));
		Assert.Equal("Nothing to improve.", Text("BuyMessage"));

		// 2000 − 1900 leaves 100, too little for a level of strength, and the message goes away
		// within 3.1 s.
		Play.Shop.SustractGold(1900);
		Play.Do("press Strength", "press Buy");
		Assert.Equal("Not enought gold.", Text("BuyMessage"));
		Assert.Equal(InAppShop.Level.None, Play.Shop.purchasedList[1].purchasedForce);
		Play.Do("wait 3.1");
		Assert.Null(GameObject.Find("BuyMessage"));
	}

	[Fact]
	public void ItemShopListsItemsAndBuysThemForGoldWithinTheTank()
	{
		Play.Fresh();
		Play.Do("wait 3", "press Shop", "wait 0.1");
		Assert.NotNull(GameObject.Find("UI Root/ChoosePanel"));
		Play.Do("press ItemsButton");
		Assert.Null(GameObject.Find("UI Root/ChoosePanel"));
		Assert.Equal(new[] { "Energy cells", "Energy tank", "Death potion", "Health potion", "Stamina potion" },
			Engine.FindAll("Name").ConvertAll(g => g.GetComponent<UILabel>().text).ToArray());
		Assert.Equal("Back to life once", Play.Find<UILabel>("Desc", 3).text);

		// Item 1 is not bought while the tank is full at 40, and gold stays at 5000.
		Play.Do("press Buy 1");
		Assert.Equal("no purchase made.", Text("MessageLbl"));
		Assert.Equal(5000, Play.Shop.goldCurrency);
		// Item 3, the death potion, costs 300 (5000 → 4700); its message is read after 1.1 s and
		// is gone 1.5 s later.
		Play.Do("press Buy 3", "wait 1.1");
		Assert.Equal("item purchased.", Text("MessageLbl"));
		Assert.Equal(1, Play.Shop.deathPotion);
		Assert.Equal("4700", Text("GoldLabel"));
		Assert.Equal("1", Text("PotionLabel"));
		Play.Do("wait 1.5");
		Assert.Null(GameObject.Find("MessageLbl"));

		// 4700 − 4600 leaves 100, short of the 300 the potion costs.
		Play.Shop.SustractGold(4600);
		Play.Do("press Buy 3");
		Assert.Equal("no purchase made.", Text("MessageLbl"));
		Assert.Equal(1, Play.Shop.deathPotion);

		Play.Do("press CoinsButton");
		Assert.NotNull(GameObject.Find("UI Root/CoinsPanel"));
		Assert.Null(GameObject.Find("UI Root/ItemsPanel"));
		Play.Do("press Close", "press Back", "wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void StorePacksAnswerUnpaidAndOnlyAPaidPurchaseGrantsAndMarksOwned()
	{
		Play.Fresh();
		// Pressing a pack only asks the store; with no completed payment it reports a failure and
		// adds nothing.
		Play.Do("wait 3", "press Shop", "wait 0.1", "press CoinsButton", "press big_coin_pack");
		Assert.Equal("Purchase of big_coin_pack failed: not paid.", Text("StoreMessage"));
		Assert.Equal(5000, Play.Shop.goldCurrency);

		// A completed purchase adds 50000, and a consumable pack is not marked as owned.
		SIS.IAPManager.CompleteTestPurchase("big_coin_pack");
		Assert.Equal(55000, Play.Shop.goldCurrency);
		Assert.Equal("50000 coins were added to your balance!", Text("StoreMessage"));
		Assert.False(Play.Find<SIS.IAPItem>("big_coin_pack").purchased);

		SIS.IAPItem potion = Play.Find<SIS.IAPItem>("death_potion");
		// Once made non-consumable, the potion is marked owned when paid, and it still grants one
		// potion.
		potion.type = SIS.IAPType.nonConsumable;
		SIS.IAPManager.CompleteTestPurchase("death_potion");
		Assert.True(potion.purchased);
		Assert.Equal(1, Play.Shop.deathPotion);
	}

	[Fact]
	public void EnergyRefillsEightEachFiveMinutesAndVideosAfterTwelveHours()
	{
		Play.Fresh();
		PlayerPrefs.SetInt("gas", 20);
		// Saved 11 minutes ago at 20, two whole 5-minute steps give 20 + 2 × 8 = 36, which is
		// saved back. Videos saved 11 h ago, under 12 h, stay at 2.
		PlayerPrefs.SetString("gasSavedDate", DateTime.Now.AddMinutes(-11).ToBinary().ToString());
		PlayerPrefs.SetInt("videos", 2);
		PlayerPrefs.SetString("videosSavedDate", DateTime.Now.AddHours(-11).ToBinary().ToString());
		Play.Again();
		Play.Do("wait 12");
		Assert.Equal(36, Play.Shop.gasTank);
		Assert.Equal(36, PlayerPrefs.GetInt("gas"));
		Play.Do("wait 5");
		Assert.Equal(2, Play.Shop.videos);

		// After 2 h the tank fills to its cap of 40, and after 13 h videos return to 5.
		PlayerPrefs.SetString("gasSavedDate", DateTime.Now.AddHours(-2).ToBinary().ToString());
		PlayerPrefs.SetString("videosSavedDate", DateTime.Now.AddHours(-13).ToBinary().ToString());
		Play.Again();
		Play.Do("wait 17");
		Assert.Equal(40, Play.Shop.gasTank);
		Assert.Equal(5, Play.Shop.videos);

		Play.Shop.SustractGas(8);
		Assert.True((DateTime.Now - Play.Shop.gasSavedDate).TotalSeconds < 5);
		// From 32, the video fills the tank back to 40 and uses one video; its popup lasts under a
		// second.
		Play.Do("press Shop", "wait 0.1", "press WatchVideo");
		Assert.Equal(40, Play.Shop.gasTank);
		Assert.Equal(4, Play.Shop.videos);
		Assert.NotNull(GameObject.Find("UI Root/EnergyPopup"));
		Play.Do("wait 1");
		Assert.Null(GameObject.Find("UI Root/EnergyPopup"));
	}

	[Fact]
	public void InventoryUpgradesAndProgressAreReadBackAtTheNextStart()
	{
		Play.Fresh();
		Play.Do("wait 3");
		// 5000 − 1234 = 3766 and 40 − 7 = 33 must come back after the restart, along with the
		// potions, the upgrade and the pro layout set by setControlMode(false).
		Play.Shop.SustractGold(1234);
		Play.Shop.SustractGas(7);
		Play.Shop.AddDeathPotion(2);
		Play.Shop.purchasedList[3].purchasedSpeed = InAppShop.Level.Level2;
		Play.Shop.SavePurchasedProps();
		Singletone<GameManager>.instance.setControlMode(false);
		Play.Again();
		Play.Do("wait 1.1");
		Assert.Equal(3766, Play.Shop.goldCurrency);
		Assert.Equal(33, Play.Shop.gasTank);
		Assert.Equal(2, Play.Shop.deathPotion);
		Assert.Equal(InAppShop.Level.Level2, Play.Shop.purchasedList[3].purchasedSpeed);
		Assert.True(Singletone<GameManager>.instance.IsProControllerMode());
	}

	[Fact]
	public void WithTheStoreDatabaseAFreshSaveIsResetThenReadBack()
	{
		Play.Fresh();
		Play.Shop.isUsingSIS = true;
		Play.Do("wait 1.1");
		Assert.Contains("\"coins\":5000", SIS.DBManager.GetJSONString());
		Assert.NotEqual(string.Empty, SIS.DBManager.GetPlayerData("dateLastSavedData").Value);
		Play.Shop.AddGold(300);
		// 40 − 35 leaves 5, and taking 8 more ends at 0, because adding 30 afterwards gives
		// exactly 30.
		Play.Shop.SustractGas(35);
		Play.Shop.SustractGas(8);
		Play.Shop.AddGas(30);
		Play.Shop.AddDeathPotion(1);
		Assert.Equal(30, SIS.DBManager.GetFunds("gas"));

		Play.Again();
		Play.Shop.isUsingSIS = true;
		Play.Do("wait 1.1");
		Assert.Equal(5300, Play.Shop.goldCurrency);
		Assert.Equal(30, Play.Shop.gasTank);
		Assert.Equal(1, Play.Shop.deathPotion);
	}

	[Fact]
	public void BannerLayoutsMoveTheHudAndWidgetsOnceForTheAdType()
	{
		Play.Fresh();
		Play.Do("wait 3", "wait 1");
		Assert.Equal(50f, GameObject.Find("AdBanner").transform.localPosition.y, 3);
		Assert.Equal(-27.5f, GameObject.Find("ProBadge").transform.localPosition.y, 3);
		// Pausing and continuing must not move the touch controls a second time: their offset
		// stays at −45.
		Play.Do("press QuickGame", "wait 0.5", "press Continue", "wait 6", "press Pause", "press Continue", "wait 0.1");
		Assert.Equal(-45f, Play.Find<EasyJoystick>("Joystick").JoystickPositionOffset.y, 3);
		Assert.Equal(-45f, Play.Find<EasyButton>("Punch").Offset.y, 3);

		// With the Pro ad type, the retried fight puts the joystick offset at 0 and the menu
		// banner at −55.
		Singletone<AdManager>.instance.defaultAd = AdManager.default_ad.Pro;
		Play.Do("press Pause", "press Retry", "wait 5");
		Assert.Equal(0f, Play.Find<EasyJoystick>("Joystick").JoystickPositionOffset.y, 3);
		Play.Do("press Pause", "press Exit", "wait 0.5");
		Assert.Equal(-55f, GameObject.Find("AdBanner").transform.localPosition.y, 3);
	}

	[Fact]
	public void ShowcaseTurnsAndSparsWidgetsBlinkAndTheHudNamesBothFighters()
	{
		Play.Fresh();
		Play.Do("wait 3");
		GameObject showcase = GameObject.Find("Showcase");
		float yaw = showcase.transform.eulerAngles.y;
		playerAnimationMecanim fighter = showcase.GetComponent<playerAnimationMecanim>();
		bool attacked = false, guarded = false, faded = false;
		// 120 steps of 0.05 s watch 6 s of the showcase: it turns 90 degrees, attacks and guards,
		// while "Tap to play" fades below half alpha.
		for (int i = 0; i < 120; i++)
		{
			Play.Do("wait 0.05");
			attacked |= fighter.punchLeft || fighter.punchRight || fighter.kickLeft || fighter.kickRight;
			guarded |= fighter.guard;
			faded |= Play.Find<UISprite>("TapToPlay").color.a < 0.5f;
		}
		Assert.Equal(yaw + 90f, showcase.transform.eulerAngles.y, 0);
		Assert.True(attacked);
		Assert.True(guarded);
		// None of the messages the showcase sends may go without a receiver.
		Assert.False(Play.Logged("has no receiver"));
		Assert.True(faded);

		// The selected stat's current label blinks; choosing Speed stops Strength's blink at full
		// alpha, and it stays there.
		Play.Do("press Improvements", "wait 0.33");
		UILabel strength = Play.Find<UILabel>("StrengthNow");
		Assert.True(strength.color.a < 0.9f);
		Play.Do("press Speed", "wait 0.2");
		Assert.Equal(1f, strength.color.a);
		Play.Do("wait 0.33");
		Assert.Equal(1f, strength.color.a);

		// Fighter04 is Matt Cross, and the fight HUD names both sides and shows their two-digit
		// numbers.
		Play.Do("press Back", "wait 0.1", "press QuickGame", "wait 0.1", "press Fighter04", "press Continue", "wait 3");
		int enemy = Singletone<GameManager>.instance._indexEnemySelected;
		Assert.Equal("04", Play.Find<UISprite>("FacePlayer").spriteName);
		Assert.Equal("Matt Cross", Text("NamePlayer"));
		Assert.Equal((enemy + 1).ToString("00"), Play.Find<UISprite>("FaceEnemy").spriteName);
		Assert.Equal(Singletone<GameManager>.instance._mechasNames[enemy], Text("NameEnemy"));
	}
}
