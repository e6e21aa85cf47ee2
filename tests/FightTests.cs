/*
 * Checks the fight rules. Each test sets life, stamina, positions or damage directly, then drives
 * input with "touch", "release" and "wait". Most tests start from ToRoundOne, which turns the
 * enemy AI off so that only the test acts. PlaceEnemy puts the player at the origin and the enemy
 * straight ahead at a chosen distance. What happened is read back from LevelManager's counters,
 * the life getters, labels and the log.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules a fight rests on: damage, cover, reach, cool-down, input and the round end.</summary>
public class FightTests
{
	/// <summary>
	/// Looked up on each use, because a new start replaces the player and enemy objects.
	/// </summary>
	static playerStatus Status { get { return Play.Player.GetComponent<playerStatus>(); } }

	static AiMecanimScript Ai { get { return Play.Enemy.GetComponent<AiMecanimScript>(); } }

	static void Tap(string button) { Play.Do("touch " + button, "wait 0.05", "release " + button); }

	[Fact]
	public void HitOnThePlayerCostsAFifthWhenCoveredAndAllWhenNotAndPushesItBack()
	{
		Play.ToRoundOne();
		// While guarding, a hit of 10 costs 10 / 5 = 2 life (100 → 98) and drops stamina to 90,
		// and it does not count as a successful enemy hit.
		Play.Do("touch Guard", "wait 0.1");
		Play.Player.SendMessage("Damage", 10f);
		Assert.Equal(98f, Status.getLife(), 3);
		Assert.Equal(90f, Status.stamina, 1);
		Assert.Equal(0, LevelManager.enemySuccessfulHits);

		Play.Do("release Guard", "wait 0.1");
		Play.Player.SendMessage("Damage", 10f);
		Assert.Equal(88f, Status.getLife(), 3);
		Assert.Equal(1, LevelManager.enemySuccessfulHits);
		float stamina = Status.stamina;
		// Stamina comes back at 5 per second, measured from its value right after the hit.
		Play.Do("wait 1");
		Assert.Equal(stamina + 5f, Status.stamina, 1);

		// As the enemy pushes the player back on a hit: 5 units a second, ramping up over 0.1 s.
		Play.PlaceEnemy(3f);
		Play.Player.SendMessage("SetImpulseSpeed", -5);
		Play.Player.SendMessage("SetImpulseTime", 0.1f);
		Play.Player.SendMessage("Impulse", 0.1f);
		Play.Do("wait 0.5");
		Assert.InRange(Play.Player.transform.position.magnitude, 0.2f, 0.35f);
	}

	[Fact]
	public void AnEnemyComboThatEndsTheLifePausesUntilThePotionIsAnsweredAndRefusingItIsAKnockOut()
	{
		Play.ToRoundOne();
		Status.life = 1;
		// A combo chance of 100, with the enemy 1 unit away and its AI on, makes the enemy land a
		// combo that takes the last point of life.
		Ai.comboPercent = 100;
		Play.PlaceEnemy(1f);
		Ai.enabled = true;
		Play.Do("wait 5");
		Assert.Equal(0f, Status.getLife());
		string clock = Play.Find<UILabel>("Time").text;
		Play.Do("wait 3");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(clock, Play.Find<UILabel>("Time").text);
		Assert.True(GameObject.Find("PotionPanel").activeSelf);
		Assert.False(Play.Music.isPlaying);

		// Closing the panel refuses the potion: the enemy wins by knockout, time resumes, and 3.5
		// s later the results show a loss with no Continue button.
		Play.Do("press Close");
		Assert.Equal("Enemy", LevelManager.winner);
		Assert.True(LevelManager.isKnockOut);
		Assert.Equal(1f, Time.timeScale);
		Play.Do("wait 3.5");
		Assert.Equal(6, Application.loadedLevel);
		Assert.Equal("you lose", Play.Find<UILabel>("ResultLabel").text);
		Assert.False(GameObject.Find("UI Root/Continue") != null);
	}

	[Fact]
	public void PunchInReachHurtsAndPushesTheEnemyOutOfReachItOnlyCounts()
	{
		Play.ToRoundOne();
		Play.PlaceEnemy(1f);
		Tap("Punch");
		// At 1 unit the punch is in reach: it takes 2 life, counts as both thrown and landed, and
		// leaves the fighters more than 1.1 apart.
		Play.Do("wait 0.6");
		Assert.Equal(98f, Ai.getLife(), 3);
		Assert.Equal(1, LevelManager.playerSuccessfulHits);
		Assert.Equal(1, LevelManager.playerTotalHits);
		Assert.True(Vector3.Distance(Play.Player.transform.position, Play.Enemy.transform.position) > 1.1f);

		// At 5 units the punch still counts as thrown but not as landed, so life stays at 98.
		Play.PlaceEnemy(5f);
		Tap("Punch");
		Play.Do("wait 0.6");
		Assert.Equal(98f, Ai.getLife(), 3);
		Assert.Equal(1, LevelManager.playerSuccessfulHits);
		Assert.Equal(2, LevelManager.playerTotalHits);
	}

	[Fact]
	public void NoNewAttackBeforeTheAttackRatioHasPassed()
	{
		Play.ToRoundOne();
		Play.PlaceEnemy(1f);
		playerCombat combat = Play.Player.GetComponent<playerCombat>();
		Assert.True(combat.CanAct());
		Tap("Punch");
		Assert.False(combat.CanAct());
		Tap("Punch");
		// The cool-down ends between 0.4 s (two 0.05 s taps plus 0.3) and 0.7 s after the first
		// tap; the second tap falls inside it and adds no punch.
		Play.Do("wait 0.3");
		Assert.False(combat.CanAct());
		Play.Do("wait 0.3");
		Assert.True(combat.CanAct());
		Assert.Equal(1, LevelManager.playerTotalHits);
	}

	[Fact]
	public void OneTapOnThePunchButtonGivesOnePunchHoweverLongItIsHeld()
	{
		Play.ToRoundOne();
		Play.PlaceEnemy(1f);
		Play.Do("touch Punch", "wait 1.5", "release Punch", "wait 1");
		Assert.Equal(1, LevelManager.playerTotalHits);
	}

	[Fact]
	public void ComboNeedsMoreThanHalfTheStaminaAndHitsHarder()
	{
		Play.ToRoundOne();
		Play.PlaceEnemy(1.5f);
		// 40 stamina is under half, so the combo throws nothing at all and no hit is counted.
		Status.stamina = 40f;
		Tap("Combo");
		Play.Do("wait 1");
		Assert.Equal(0, LevelManager.playerTotalHits);

		Play.PlaceEnemy(2.5f);
		Status.stamina = 100f;
		Tap("Combo");
		Play.Do("wait 1");
		// With full stamina the combo lands from 2.5 units for 5 life and costs the player
		// stamina.
		Assert.Equal(95f, Ai.getLife(), 3);
		Assert.True(Status.stamina < 95f);
	}

	[Fact]
	public void ProLayoutShowsItsHudAndHasSeparateLeftAndRightButtons()
	{
		Play.Fresh();
		Play.Do("wait 3", "press Options", "wait 1", "press ProController", "press Back", "wait 1", "press QuickGame", "wait 1", "press Continue", "wait 6");
		Assert.True(GameObject.Find("UI Root/HUDPro") != null);
		Assert.True(GameObject.Find("UI Root/HUDStandard") == null);
		// This path to the fight does not use StartRoundOne, so the AI is turned off here.
		Ai.enabled = false;
		Play.PlaceEnemy(1f);
		Play.Player.GetComponent<playerCombat>().damageKick = 3f;
		Tap("KickRight");
		Play.Do("wait 1");
		Assert.Equal(97f, Ai.getLife(), 3);
	}

	[Fact]
	public void AKnockOutWinInTheChampionshipPaysAndUnlocksTheNextBoss()
	{
		Play.Fresh();
		// Saved before Again so that the new start reads it; the championship then selects index
		// 4, the fifth enemy.
		PlayerPrefs.SetInt("unlocksRings", 6);
		Play.Again();
		Play.Do("wait 3", "press Championship", "wait 1", "press Continue", "wait 6");
		Assert.Equal(4, Singletone<GameManager>.instance._indexEnemySelected);
		Ai.enabled = false;
		Play.PlaceEnemy(1f);
		Play.Player.GetComponent<playerCombat>().damagePunch = 100f;
		Tap("Punch");
		Play.Do("wait 0.6");
		Assert.Equal("PlayerKO", LevelManager.winner);
		// A knockout pays 200 on top of the 5000 a fresh save holds, and it raises unlocked
		// enemies from 5 to 6.
		Assert.Equal(5000 + 200, Play.Shop.goldCurrency);
		Assert.Equal(6, PlayerPrefs.GetInt("unlocksEnemies"));
		Assert.Equal(6, PlayerPrefs.GetInt("unlocksRings"));

		Play.Do("wait 3.5");
		Assert.Equal("you win", Play.Find<UILabel>("ResultLabel").text);
		Assert.Equal("you have unlocked a new boss battle", Play.Find<UILabel>("ResultDetail").text);
		Assert.Contains("achievement_boxer5_kamikace_joe._defeated", SA_Singleton<GooglePlayManager>.instance.achievements);
		Assert.Equal(100, SA_Singleton<GooglePlayManager>.instance.scores["leaderboard_fight5_kamikace_joe"]);
	}

	[Fact]
	public void RoundsOnTimeGoToMoreRelativeLifeTiesToThePlayerAndTheFightToMoreRounds()
	{
		Play.ToRoundOne(1, false);
		Play.Enemy.GetComponent<AiMecanimScript>().attackLenght = 0f;
		Status.life = 50f;
		// At half life against an untouched enemy, the player loses round 1 on time.
		Play.Do("wait 46");
		Assert.True(Play.Find<UISprite>("Winner1Enemy").enabled);
		Assert.False(Play.Find<UISprite>("Winner1Player").enabled);
		// Back at full life with neither fighter hurt, round 2 ends level, and the player's marker
		// lights.
		Status.life = 100f;
		Play.Do("wait 45");
		Assert.True(Play.Find<UISprite>("Winner1Player").enabled);
		Play.Do("wait 46");
		Assert.Equal("Player", LevelManager.winner);
		Assert.False(LevelManager.isKnockOut);
		int prize = Play.Shop.premiosSPQuick[Singletone<GameManager>.instance._indexEnemySelected];
		Assert.Equal(5000 + prize, Play.Shop.goldCurrency);
		Play.Do("wait 3.5");
		Assert.Equal("you win", Play.Find<UILabel>("ResultLabel").text);
		Assert.Equal("to unlock new bosses, fight in \nchampionship mode", Play.Find<UILabel>("ResultDetail").text);
	}

	[Fact]
	public void AHitVibratesOnlyWhileTheSavedSettingIsOn()
	{
		Play.ToRoundOne();
		Play.Player.SendMessage("Damage", 1f);
		Assert.Equal(1, Play.Count("[device] vibrate"));

		Singletone<GameManager>.instance.ChangeVibration();
		Singletone<GameManager>.instance.SaveVibrateOption();
		// StartRoundOne is used instead of ToRoundOne, because ToRoundOne goes through Fresh,
		// which deletes the saved vibration setting.
		Play.Again();
		Play.StartRoundOne();
		Assert.False(Singletone<GameManager>.instance.GetVibration());
		Play.Player.SendMessage("Damage", 1f);
		Assert.False(Play.Logged("[device] vibrate"));
	}
}
