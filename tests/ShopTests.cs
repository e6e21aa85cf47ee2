using System;
using UnityEngine;
using Xunit;

/// <summary>Improvements, item shop, store purchases, energy over time, saving, banner layouts and small widgets.</summary>
public class ShopTests
{
	static InAppShop Shop { get { return Singletone<InAppShop>.instance; } }

	static string Text(string name) { return Play.Find<UILabel>(name).text; }

	[Fact]
	public void ImprovementsBrowseChooseAStatAndBuyItsLevels()
	{
		Play.Fresh();
		Play.Do("wait 3", "press Improvements", "wait 0.1");
		Assert.Equal("STRENGTH", Text("ImprovementName"));
		Play.Do("press Right");
		Assert.Equal("02", Play.Find<UISprite>("BodyP1").spriteName);
		Assert.Equal("Mary Mares", Text("Player1Name"));

		Play.Do("press Health");
		Assert.Equal("HEALTH", Text("ImprovementName"));
		Assert.Equal("red", Play.Find<UILabel>("HealthNext").color.ToString());
		Assert.Equal("white", Play.Find<UILabel>("StrengthNext").color.ToString());
		Assert.Equal("500", Text("Price"));
		Play.Do("press Buy");
		Assert.Equal("Boxer improved.", Text("BuyMessage"));
		Assert.Equal(InAppShop.Level.Level1, Shop.purchasedList[1].purchasedLife);
		Assert.Equal(4500, Shop.goldCurrency);
		Assert.Equal(1, PlayerPrefs.GetInt("purchasedLife1"));
		Assert.Equal("LEVEL 1", Text("LevelLeft"));
		Assert.Equal("Health    110", Text("HealthNow"));
		Assert.Equal("health2", Play.Find<UISprite>("Health").spriteName);
		Play.Do("press Left");
		Assert.Equal("LEVEL 0", Text("LevelLeft"));
		Assert.Equal("500", Text("Price"));
		Play.Do("press Right");

		Play.Do("press Buy", "press Buy");
		Assert.Equal(2000, Shop.goldCurrency);
		Assert.Equal("health maximum", Play.Find<UISprite>("Health").spriteName);
		Play.Do("press Health", "press Buy");
		Assert.True(Play.Logged("[touch] Health does not take touches now"));
		Assert.Equal("Nothing to improve.", Text("BuyMessage"));

		Shop.SustractGold(1900);
		Play.Do("press Strength", "press Buy");
		Assert.Equal("Not enought gold.", Text("BuyMessage"));
		Assert.Equal(InAppShop.Level.None, Shop.purchasedList[1].purchasedForce);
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

		Play.Do("press Buy 1");
		Assert.Equal("no purchase made.", Text("MessageLbl"));
		Assert.Equal(5000, Shop.goldCurrency);
		Play.Do("press Buy 3", "wait 1.1");
		Assert.Equal("item purchased.", Text("MessageLbl"));
		Assert.Equal(1, Shop.deathPotion);
		Assert.Equal("4700", Text("GoldLabel"));
		Assert.Equal("1", Text("PotionLabel"));
		Play.Do("wait 1.5");
		Assert.Null(GameObject.Find("MessageLbl"));

		Shop.SustractGold(4600);
		Play.Do("press Buy 3");
		Assert.Equal("no purchase made.", Text("MessageLbl"));
		Assert.Equal(1, Shop.deathPotion);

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
		Play.Do("wait 3", "press Shop", "wait 0.1", "press CoinsButton", "press big_coin_pack");
		Assert.Equal("Purchase of big_coin_pack failed: not paid.", Text("StoreMessage"));
		Assert.Equal(5000, Shop.goldCurrency);

		SIS.IAPManager.CompleteTestPurchase("big_coin_pack");
		Assert.Equal(55000, Shop.goldCurrency);
		Assert.Equal("50000 coins were added to your balance!", Text("StoreMessage"));
		Assert.False(Play.Find<SIS.IAPItem>("big_coin_pack").purchased);

		SIS.IAPItem potion = Play.Find<SIS.IAPItem>("death_potion");
		potion.type = SIS.IAPType.nonConsumable;
		SIS.IAPManager.CompleteTestPurchase("death_potion");
		Assert.True(potion.purchased);
		Assert.Equal(1, Shop.deathPotion);
		Play.Do("press death_potion");
		Assert.Equal(1, Play.Count("[store] purchase asked"));
	}

	[Fact]
	public void EnergyRefillsEightEachFiveMinutesAndVideosAfterTwelveHours()
	{
		Play.Fresh();
		PlayerPrefs.SetInt("gas", 20);
		PlayerPrefs.SetString("gasSavedDate", DateTime.Now.AddMinutes(-11).ToBinary().ToString());
		PlayerPrefs.SetInt("videos", 2);
		PlayerPrefs.SetString("videosSavedDate", DateTime.Now.AddHours(-11).ToBinary().ToString());
		Play.Again();
		Play.Do("wait 12");
		Assert.Equal(36, Shop.gasTank);
		Assert.Equal(36, PlayerPrefs.GetInt("gas"));
		Play.Do("wait 5");
		Assert.Equal(2, Shop.videos);

		PlayerPrefs.SetString("gasSavedDate", DateTime.Now.AddHours(-2).ToBinary().ToString());
		PlayerPrefs.SetString("videosSavedDate", DateTime.Now.AddHours(-13).ToBinary().ToString());
		Play.Again();
		Play.Do("wait 17");
		Assert.Equal(40, Shop.gasTank);
		Assert.Equal(5, Shop.videos);

		Shop.SustractGas(8);
		Assert.True((DateTime.Now - Shop.gasSavedDate).TotalSeconds < 5);
		Play.Do("press Shop", "wait 0.1", "press WatchVideo");
		Assert.Equal(40, Shop.gasTank);
		Assert.Equal(4, Shop.videos);
		Assert.NotNull(GameObject.Find("UI Root/EnergyPopup"));
		Play.Do("wait 1");
		Assert.Null(GameObject.Find("UI Root/EnergyPopup"));
	}

	[Fact]
	public void InventoryUpgradesAndProgressAreReadBackAtTheNextStart()
	{
		Play.Fresh();
		Play.Do("wait 3");
		Shop.SustractGold(1234);
		Shop.SustractGas(7);
		Shop.AddDeathPotion(2);
		Shop.purchasedList[3].purchasedSpeed = InAppShop.Level.Level2;
		Shop.SavePurchasedProps();
		Singletone<GameManager>.instance.setControlMode(false);
		Play.Again();
		Play.Do("wait 1.1");
		Assert.Equal(3766, Shop.goldCurrency);
		Assert.Equal(33, Shop.gasTank);
		Assert.Equal(2, Shop.deathPotion);
		Assert.Equal(InAppShop.Level.Level2, Shop.purchasedList[3].purchasedSpeed);
		Assert.True(Singletone<GameManager>.instance.IsProControllerMode());
	}

	[Fact]
	public void WithTheStoreDatabaseAFreshSaveIsResetThenReadBack()
	{
		Play.Fresh();
		Shop.isUsingSIS = true;
		Play.Do("wait 1.1");
		Assert.Contains("\"coins\":5000", SIS.DBManager.GetJSONString());
		Assert.NotEqual(string.Empty, SIS.DBManager.GetPlayerData("dateLastSavedData").Value);
		Shop.AddGold(300);
		Shop.SustractGas(10);
		Shop.AddDeathPotion(1);
		Assert.Equal(30, SIS.DBManager.GetFunds("gas"));

		Play.Again();
		Shop.isUsingSIS = true;
		Play.Do("wait 1.1");
		Assert.Equal(5300, Shop.goldCurrency);
		Assert.Equal(30, Shop.gasTank);
		Assert.Equal(1, Shop.deathPotion);
	}

	[Fact]
	public void BannerLayoutsMoveTheHudAndWidgetsOnceForTheAdType()
	{
		Play.Fresh();
		Play.Do("wait 3", "wait 1");
		Assert.Equal(50f, GameObject.Find("AdBanner").transform.localPosition.y, 3);
		Assert.Equal(-27.5f, GameObject.Find("ProBadge").transform.localPosition.y, 3);
		Play.Do("press QuickGame", "wait 0.5", "press Continue", "wait 6", "press Pause", "press Continue", "wait 0.1");
		Assert.Equal(-45f, Play.Find<EasyJoystick>("Joystick").JoystickPositionOffset.y, 3);
		Assert.Equal(-45f, Play.Find<EasyButton>("Punch").Offset.y, 3);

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
		RandomFight spar = showcase.GetComponent<RandomFight>();
		int choices = 0;
		bool faded = false;
		for (int i = 0; i < 60; i++)
		{
			float before = spar._delayTimeStamp;
			Play.Do("wait 0.05");
			if (spar._delayTimeStamp > before) choices++;
			faded |= Play.Find<UISprite>("TapToPlay").color.a < 0.5f;
		}
		Assert.Equal(yaw + 45f, showcase.transform.eulerAngles.y, 0);
		Assert.True(choices >= 2);
		Assert.False(Play.Logged("has no receiver"));
		Assert.True(faded);

		Play.Do("press Improvements", "wait 0.33");
		UILabel strength = Play.Find<UILabel>("StrengthNow");
		Assert.True(strength.color.a < 0.9f);
		Play.Do("press Speed", "wait 0.2");
		Assert.Equal(1f, strength.color.a);
		Play.Do("wait 0.33");
		Assert.Equal(1f, strength.color.a);

		Play.Do("press Back", "wait 0.1", "press QuickGame", "wait 0.1", "press Fighter04", "press Continue", "wait 3");
		int enemy = Singletone<GameManager>.instance._indexEnemySelected;
		Assert.Equal("04", Play.Find<UISprite>("FacePlayer").spriteName);
		Assert.Equal("Matt Cross", Text("NamePlayer"));
		Assert.Equal((enemy + 1).ToString("00"), Play.Find<UISprite>("FaceEnemy").spriteName);
		Assert.Equal(Singletone<GameManager>.instance._mechasNames[enemy], Text("NameEnemy"));
	}
}
