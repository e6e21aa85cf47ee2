/*
 * Boots the game from a fresh or prepared save and checks the splash, the main menu, music and
 * volume, fight set-up for quick fights and the championship, and the options screen. Values a
 * test needs at start-up are written to PlayerPrefs before Play.Again, so the new start reads
 * them. Screens are told apart by Application.loadedLevel and by what GameObject.Find sees under
 * "UI Root".
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Splash, main menu, music, fight set-up, championship browser and options.</summary>
public class MenuTests
{
	static GameManager Manager { get { return Singletone<GameManager>.instance; } }

	[Fact]
	public void SplashShowsThenTheMenuOpensWithSettingsAndAFirstRunInventory()
	{
		Play.Fresh();
		// The splash is still shown after 2 s, and the menu is loaded by 3 s.
		Play.Do("wait 2");
		Assert.Equal(0, Application.loadedLevel);
		Play.Do("wait 1");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal("5000", Play.Find<UILabel>("GoldLabel").text);
		Assert.Equal("40 / 40", Play.Find<UILabel>("EnergyLabel").text);
		Assert.Equal(5, Play.Shop.videos);
		Assert.Equal(5, Manager.getUnlocksEnemies());
		// A true control mode goes with saved mode 0, the standard layout, as the options test
		// shows after ResetSaveData.
		Assert.True(Manager.getControlMode());
		Assert.Equal("MenuMusic", Play.Music.clip.name);
		Assert.True(Play.Music.isPlaying);
		Play.Shop.SustractGas(8);
		// After 8 energy is spent, the refill check runs within 9 s and finds no whole minute
		// since the last save.
		Play.Do("wait 9");
		Assert.True(Play.Logged("ReloadGasTank: GasTank Provisioning, minutes since last time: 0"));
	}

	[Fact]
	public void AStoredZeroUnlockCountIsRepairedAndSaved()
	{
		Play.Fresh();
		// A stored 0 is replaced by 5 and written back, while a ring count of 3 is kept as it is.
		PlayerPrefs.SetInt("unlocksEnemies", 0);
		PlayerPrefs.SetInt("unlocksRings", 3);
		Play.Again();
		Assert.Equal(5, Manager.getUnlocksEnemies());
		Assert.Equal(3, Manager.getUnlocksRings());
		Assert.Equal(5, PlayerPrefs.GetInt("unlocksEnemies"));
	}

	[Fact]
	public void DeleteDataResetsAndUnlockAllLastsOnlyThisRun()
	{
		Play.Fresh();
		PlayerPrefs.SetInt("unlocksEnemies", 6);
		PlayerPrefs.SetString("Vibracion", "False");
		GameManager made = null;
		Engine.BuildDeferred(() =>
		{
			made = new GameObject("Settings").AddComponent<GameManager>();
			made._deleteData = true;
			made._unlockAll = true;
		});
		// _unlockAll raises only this instance to _numEnemies, while _deleteData resets what is
		// saved: 5 unlocks and vibration "True".
		Assert.Equal(made._numEnemies, made.getUnlocksEnemies());
		Assert.True(made.GetVibration());
		Assert.Equal(5, PlayerPrefs.GetInt("unlocksEnemies"));
		Assert.Equal("True", PlayerPrefs.GetString("Vibracion"));
	}

	[Fact]
	public void MenuButtonsOpenTheirScreensAfterAnInterstitialAndTheLoadingLabel()
	{
		Play.Fresh();
		Play.Do("wait 3", "press QuickGame");
		Assert.True(Play.Logged("[ads] interstitial shown"));
		Assert.Equal(2, Application.loadedLevel);
		Assert.True(Manager.isQuickFight());
		Play.Do("press Back", "wait 0.1", "press Championship");
		Assert.Equal(2, Application.loadedLevel);
		Assert.True(Manager.isChampionship());
		foreach (var (button, scene) in new[] { ("Options", 4), ("Improvements", 7), ("Shop", 8) })
		{
			Play.Do("press Back", "wait 0.1");
			Assert.Equal(1, Application.loadedLevel);
			int shown = Play.Count("[ads] interstitial shown");
			// The release is sent straight to the button with no wait after it. This lets the test
			// see the interstitial count rise by one and the LoadingLabel shown before the 0.1 s
			// wait loads the scene.
			Play.Find<BotonMenu>(button).SendMessage("OnPress", false);
			Assert.Equal(shown + 1, Play.Count("[ads] interstitial shown"));
				Assert.True(GameObject.Find("UI Root/LoadingLabel") != null);
			Play.Do("wait 0.1");
			Assert.Equal(scene, Application.loadedLevel);
		}
	}

	[Fact]
	public void MenuServiceButtonsShowScoresOpenAddressesAndResetTheInventory()
	{
		Play.Fresh();
		Play.Do("wait 3");
		Play.Do("press Leaderboard", "press Achievements", "press MoreGames", "press Pro");
		Assert.True(Play.Logged("[play services] leaderboards:"));
		Assert.True(Play.Logged("[play services] achievements:"));
		// MoreGames and Pro both open a store address, which gives two opened URLs.
		Assert.Equal(2, Play.Count("[device] open URL https://play.google.com/store/apps/"));

		Play.Shop.SustractGold(1000);
		Play.Shop.AddDeathPotion(2);
		Play.Shop.purchasedList[0].purchasedForce = InAppShop.Level.Level2;
		// Reset restores the first-run inventory: 5000 gold, no potions and no upgrades.
		Play.Do("press Reset");
		Assert.Equal(5000, Play.Shop.goldCurrency);
		Assert.Equal(0, Play.Shop.deathPotion);
		Assert.Equal(InAppShop.Level.None, Play.Shop.purchasedList[0].purchasedForce);
	}

	[Fact]
	public void BattleHasItsMusicMenusKeepTheirsAndTheSavedVolumeIsApplied()
	{
		Play.Fresh();
		PlayerPrefs.SetFloat("Volumen General", 0.3f);
		Play.Again();
		Play.Do("wait 3");
		Assert.Equal(0.3f, AudioListener.volume, 3);
		Play.Do("press QuickGame", "wait 1", "press Continue", "wait 3");
		Assert.Equal("BattleMusic", Play.Music.clip.name);
		Assert.True(Play.Music.isPlaying);
		Play.Do("press Pause", "press Exit", "wait 0.1");
		Assert.Equal("MenuMusic", Play.Music.clip.name);
		Assert.True(Play.Music.isPlaying);
	}

	[Fact]
	public void QuickFightSetUpLocksChoosesAndCarriesTheFightersIntoBattle()
	{
		Play.Fresh();
		Play.Do("wait 3", "press QuickGame", "wait 0.5");
		// Fighter05 shows a plain sprite and Fighter06 a "_locked" one, matching the five unlocked
		// enemies; 11 lock markers are made.
		Assert.Equal("05", Play.Find<UISprite>("Fighter05").spriteName);
		Assert.Equal("06_locked", Play.Find<UISprite>("Fighter06").spriteName);
		Assert.Equal(11, Engine.FindAll("Lock(Clone)").Count);
		int opponent = Manager._indexEnemySelected;
		// The opponent is drawn from the unlocked indices 0–4. Its face sprite is its number
		// counted from 1, in two digits: index 2 gives "03".
		Assert.InRange(opponent, 0, 4);
		Assert.Equal((opponent + 1).ToString("00"), Play.Find<UISprite>("FaceP2").spriteName);
		Assert.Equal(Manager._mechasNames[opponent], Play.Find<UILabel>("NameP2").text);

		Play.Do("press Fighter03", "press Stage2");
		// Fighter03 is saved as skin 2 and Stage2 as scenario 1: the buttons count from 1, the
		// saved indices from 0.
		Assert.Equal(2, PlayerPrefs.GetInt("skinSelected"));
		Assert.Equal("Streetbot", Play.Find<UILabel>("NameP1").text);
		Assert.Equal(1, Manager._indexScenarioSelected);
		Assert.True(GameObject.Find("UI Root/StageSelect/StagePanel") != null);

		// Entry 2 of purchasedList belongs to the chosen skin, so its upgrades must show in the
		// spawned player's life and punch damage.
		Play.Shop.purchasedList[2].purchasedLife = InAppShop.Level.Level2;
		Play.Shop.purchasedList[2].purchasedForce = InAppShop.Level.Level1;
		// Two Continues start the fight and charge its cost from the full 40; the set-up level
		// stays for 2 s before the fight level loads.
		Play.Do("press Continue", "press Continue");
		Assert.Equal(40 - Play.Shop.GetMinimumGasToPlay(), Play.Shop.gasTank);
		Play.Do("wait 2");
		Assert.Equal(2, Application.loadedLevel);
		Play.Do("wait 0.2");
		Assert.Equal(5, Application.loadedLevel);
		Assert.False(Play.Logged("Exception"));
		// Object names count from 1 again: skin 2 gives PlayerMecha03 and scenario 1 gives Ring2.
		Assert.StartsWith("PlayerMecha03", Play.Player.name);
		Assert.StartsWith("EnemyMecha" + (opponent + 1).ToString("00"), Play.Enemy.name);
		Assert.StartsWith("Ring2", GameObject.FindWithTag("Scenario").name);
		Assert.Equal(125f, Play.Player.GetComponent<playerStatus>().life, 3);
		Assert.Equal(2.2f, Play.Player.GetComponent<playerCombat>().damagePunch, 3);
	}

	[Fact]
	public void EnergyCostGrowsByOpponentTierAndTooLittleOpensTheEnergyShop()
	{
		Play.Fresh();
		Play.Do("wait 3", "press QuickGame", "wait 0.5");
		// Costs for indices 0, 4, 8 and 12 come out as 8, 9, 11 and 12; the selected index is
		// overwritten on each pass and left at 12.
		int[] costs = new[] { 0, 4, 8, 12 }.Select(i => { Manager._indexEnemySelected = i; return Play.Shop.GetMinimumGasToPlay(); }).ToArray();
		Assert.Equal(new[] { 8, 9, 11, 12 }, costs);

		// 40 − 35 = 5 is below the cost, so Continue charges nothing, opens the energy shop and
		// builds no enemy.
		Play.Shop.SustractGas(35);
		Play.Do("press Continue", "wait 3");
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(5, Play.Shop.gasTank);
		Assert.True(GameObject.Find("UI Root/ShopPanel") != null);
		Assert.Null(GameObject.FindWithTag("Enemy"));
		Play.Do("press Back", "wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void ChampionshipSetUpFacesTheNewestBossWithTheSavedFighterAndFixedStage()
	{
		Play.Fresh();
		PlayerPrefs.SetInt("skinSelected", 3);
		Play.Again();
		Play.Do("wait 3", "press Championship", "wait 0.5");
		// With five enemies unlocked, the championship faces index 4, the newest, with the saved
		// skin 3.
		Assert.Equal(4, Manager._indexEnemySelected);
		Assert.Equal("05", Play.Find<UISprite>("FaceP2").spriteName);
		Assert.Equal(3, Manager._indexSkinSelected);
		Assert.Equal("Matt Cross", Play.Find<UILabel>("NameP1").text);
		// The stage is fixed here: the Stage3 button takes no touches, the tap is logged as
		// refused and no stage panel opens.
		Play.Do("press Stage3");
		Assert.True(Play.Logged("[touch] Stage3 does not take touches now"));
		Assert.True(GameObject.Find("UI Root/StageSelect/StagePanel") == null);
	}

	[Fact]
	public void ChampionshipBrowserWrapsLocksAndTakesBossSkinAndRingIntoBattle()
	{
		Play.Fresh();
		Play.Do("wait 3", "scene 3", "wait 0.1");
		UILabel title = Play.Find<UILabel>("Title");
		Assert.Equal("Select Boss    ( 1 de 7 )\n[FF0000]Carcosa[-]", title.text);
		Assert.True(Play.Logged("[ads] interstitial shown"));
		// Left from the first boss wraps to the seventh, which is locked: Lock shows, and Continue
		// stays on boss selection.
		Play.Do("press Left");
		Assert.StartsWith("Select Boss    ( 7 de 7 )", title.text);
		Assert.True(GameObject.Find("UI Root/Lock") != null);
		Play.Do("press Continue");
		Assert.StartsWith("Select Boss", title.text);

		// Right twice goes 7 → 1 → 2, and the boss's skybox shows after 0.5 s.
		Play.Do("press Right", "press Right", "wait 0.5");
		Assert.StartsWith("Select Boss    ( 2 de 7 )\n[FF0000]Mary Mares", title.text);
		Assert.Equal("Sky2", Camera.main.GetComponent<Skybox>().material.name);
		Play.Do("press Continue");
		Assert.Equal("Select Skin    ( 1 de 7 )\n", title.text);
		// Back from skin selection returns to the same boss, and the next Continue starts the skin
		// choice at 1 again.
		Play.Do("press Right", "press Back");
		Assert.StartsWith("Select Boss    ( 2 de 7 )", title.text);
		Play.Do("press Continue");
		Assert.Equal("Select Skin    ( 1 de 7 )\n", title.text);
		Play.Do("press Continue", "wait 2.2");
		Assert.Equal(5, Application.loadedLevel);
		Assert.Equal("EnemyMecha02Mary Mares", Play.Enemy.name);
		Assert.Equal("PlayerMecha01Carcosa", Play.Player.name);
		Assert.Equal("Ring2", GameObject.FindWithTag("Scenario").name);

		Play.Do("wait 1", "press Pause", "press Exit", "wait 0.1", "scene 3", "wait 0.1", "press Back", "wait 0.1");
		Assert.Equal(1, Application.loadedLevel);

		// With _withCubeMap off, the fight is built without a CubeMap object.
		Manager._withCubeMap = false;
		Play.Do("scene 3", "wait 0.1", "press Continue", "press Continue", "wait 2.2");
		Assert.Equal(5, Application.loadedLevel);
		Assert.Null(GameObject.FindWithTag("CubeMap"));
	}

	[Fact]
	public void OptionsSwapTheControlLayoutSaveTheVolumeAndResetTheSaveData()
	{
		Play.Fresh();
		Play.Do("wait 3", "press Options", "wait 0.1");
		Assert.True(GameObject.Find("UI Root/StandardBackground1") != null);
		// Each layout button saves its mode (1 for pro, 0 for standard) and swaps the background
		// at once.
		Play.Do("press ProController");
		Assert.True(Manager.IsProControllerMode());
		Assert.Equal(1, PlayerPrefs.GetInt("mode"));
		Assert.True(GameObject.Find("UI Root/ProBackground1") != null);
		Assert.True(GameObject.Find("UI Root/StandardBackground1") == null);
		Play.Do("press StandardController");
		Assert.Equal(0, PlayerPrefs.GetInt("mode"));
		Assert.True(GameObject.Find("UI Root/StandardBackground1") != null);

		Play.Do("press ProController", "slide MusicSlider 0.5");
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("Volumen General"), 3);
		Assert.Equal(0.5f, AudioListener.volume, 3);
		Play.Do("press ResetSaveData");
		Assert.True(Manager.getControlMode());
		Assert.Equal(1f, PlayerPrefs.GetFloat("Volumen General"), 3);
		Assert.Equal(0, PlayerPrefs.GetInt("mode"));
		Play.Do("press Back", "wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
	}
}
