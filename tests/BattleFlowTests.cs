/*
 * Plays the game from a fresh save through the Play helpers and checks three things: the pause
 * menu, the death potion paid for by watching a video, and the three ways out of the results
 * screen. Each test drives the host with text commands such as "press" and "wait". It then reads
 * the scene index, tagged objects, labels, the shop singleton and the log. The results tests share
 * WinOnPoints, which must leave the game on level 6 with ResultLabel showing. Tests run one at a
 * time, because they share static game state and a single prefs file.
 */
using UnityEngine;
using Xunit;

/// <summary>Pause, death potion and the results screen, played from the start.</summary>
public class BattleFlowTests
{
	[Fact]
	public void PauseStopsTheFightAndItsButtonsContinueRetryOrExit()
	{
		Play.ToRoundOne(1, false);
		Play.Do("press Pause");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameObject.Find("UI Root/PausePanel") != null);
		Assert.True(GameObject.Find("UI Root/HUDStandard") == null);
		Assert.False(Play.Music.isPlaying);
		// The clock is read while paused and read again after three seconds of waiting, so any
		// tick during the pause shows as a difference.
		int clock = Singletone<LevelManager>.instance.getCurrentTime();
		Play.Do("wait 3");
		Assert.Equal(clock, Singletone<LevelManager>.instance.getCurrentTime());

		Play.Do("press Combos");
		Assert.True(GameObject.Find("UI Root/CombosPanel") != null);
		Play.Do("press Close");
		Assert.True(GameObject.Find("UI Root/CombosPanel") == null);
		Play.Do("press Continue");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(GameObject.Find("UI Root/HUDStandard") != null);
		Assert.True(Play.Music.isPlaying);

		// Kept so the check after Retry can tell that the old LevelManager was destroyed: Unity's
		// == reports a destroyed object as null.
		LevelManager first = Singletone<LevelManager>.instance;
		Play.Do("press Pause", "press Retry", "wait 1");
		Assert.Equal(5, Application.loadedLevel);
		Assert.True(first == null);
		Assert.NotNull(Play.Player);

		Play.Do("press Pause", "press Exit", "wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Null(GameObject.FindWithTag("Player"));
		Assert.Null(GameObject.FindWithTag("Enemy"));
	}

	[Fact]
	public void DeathPotionFromAVideoBringsThePlayerBackAndWithoutOneNothingHappens()
	{
		Play.ToRoundOne();
		playerStatus status = Play.Player.GetComponent<playerStatus>();
		// With life at 1, a hit of 5 ends it; after 1.1 s PotionCount reads "0", so the first
		// UsePotion can only open the panel and freeze time.
		Play.Shop.SustractGas(10);
		status.life = 1;
		Play.Player.SendMessage("Damage", 5f);
		Play.Do("wait 1.1");
		Assert.Equal("0", Play.Find<UILabel>("PotionCount").text);

		Play.Do("press UsePotion");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameObject.Find("UI Root/PotionPanel") != null);

		Play.Do("press WatchVideo");
		Assert.Equal(1, Play.Shop.deathPotion);
		// The video grants one potion and leaves the tank at 35. It also uses one of the five
		// videos a fresh save starts with (5 → 4), which VideosLabel echoes.
		Assert.Equal(22 + 13, Play.Shop.gasTank);
		Assert.Equal(4, Play.Shop.videos);
		Assert.Equal("1", Play.Find<UILabel>("PotionCount").text);
		Assert.Equal("watch\nvideo\n( 4 )", Play.Find<UILabel>("VideosLabel").text);

		Play.Do("press UsePotion");
		Assert.Equal(0, Play.Shop.deathPotion);
		Assert.Equal(100f, status.getLife(), 3);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(GameObject.Find("UI Root/PotionPanel") == null);
		// An empty winner shows that the death, answered with a potion, did not end the fight.
		Assert.Equal(string.Empty, LevelManager.winner);
	}

	/// <summary>Fights on until the clock ends it, the enemy kept out of reach: a win on points (the enemy has lost a fifth of its life).</summary>
	static void WinOnPoints(int seed = 1)
	{
		Play.ToRoundOne(seed, false);
		// An attack length of 0 keeps the enemy from landing hits, and 80 life leaves it a fifth
		// down, so the player leads on relative life when time runs out.
		Play.Enemy.GetComponent<AiMecanimScript>().attackLenght = 0f;
		Play.Enemy.GetComponent<AiMecanimScript>().life = 80f;
		Play.Do("wait 140");
	}

	[Fact]
	public void ResultsReportTheScoreAndNextFightTakesEnergyForANewOpponent()
	{
		WinOnPoints();
		Assert.Equal(6, Application.loadedLevel);
		int boss = Singletone<GameManager>.instance._indexEnemySelected + 1;
		Assert.Equal("you win", Play.Find<UILabel>("ResultLabel").text);
		Assert.True(Play.Logged("ResultManager - Enemy :" + boss + ", score: 100"));
		Assert.True(Play.Logged("[play services] achievement unlocked: achievement_boxer" + boss));
		Assert.Equal("random\nfight", Play.Find<UILabel>("Text").text);

		GameObject player = Play.Player;
		int gas = Play.Shop.gasTank;
		// The expected tank calls GetMinimumGasToPlay after the press, so the cost is the one for
		// the newly chosen opponent.
		Play.Do("press NextBattle", "wait 0.5");
		Assert.Equal(5, Application.loadedLevel);
		Assert.Equal(gas - Play.Shop.GetMinimumGasToPlay(), Play.Shop.gasTank);
		Assert.Same(player, Play.Player);
		Assert.Equal(1, GameObject.FindWithTag("Scenario") == null ? 0 : 1);
		// Characters 10 and 11 of the enemy name hold its number: "EnemyMecha02Mary Mares" gives
		// "02", that is 2, which must equal the new index plus 1.
		int enemyNumber = System.Convert.ToInt32(Play.Enemy.name.Substring(10, 2));
		Assert.Equal(Singletone<GameManager>.instance._indexEnemySelected + 1, enemyNumber);
	}

	[Fact]
	public void ResultsContinueIsARematchForEnergyAndShortOfEnergyOpensTheShop()
	{
		WinOnPoints();
		string enemy = Play.Enemy.name;
		// Leaves exactly 5 energy, below every fight cost MenuTests measures (8 at the least), so
		// Continue opens the shop, charges nothing and stays on the results level.
		Play.Shop.SustractGas(Play.Shop.gasTank - 5);
		Play.Do("press Continue");
		Assert.True(GameObject.Find("UI Root/ShopPanel") != null);
		Assert.Equal(5, Play.Shop.gasTank);
		Assert.Equal(6, Application.loadedLevel);

		Play.Shop.AddGas(20);
		Play.Do("press Continue", "wait 1");
		Assert.Equal(5, Application.loadedLevel);
		Assert.Equal(enemy, Play.Enemy.name);
		Assert.Equal(25 - Play.Shop.GetMinimumGasToPlay(), Play.Shop.gasTank);
	}

	[Fact]
	public void ResultsBackClearsTheFightAndReturnsToTheMenu()
	{
		WinOnPoints();
		Play.Do("press Back", "wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Null(GameObject.FindWithTag("Player"));
		Assert.Null(GameObject.FindWithTag("Enemy"));
		Assert.Null(GameObject.FindWithTag("Scenario"));
		Assert.Null(GameObject.FindWithTag("LevelManager"));
	}
}
