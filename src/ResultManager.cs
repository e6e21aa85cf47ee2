/*
 * Drives the screen shown after a fight. Start moves this object to the LevelManager's end-game
 * camera pose, posts the player's rounded remaining life as a score to a per-fighter Google Play
 * leaderboard, and picks messages and achievements from LevelManager.winner: "Player", "PlayerKO",
 * or anything else as a loss. The buttons then start a rematch against the kept enemy, start a
 * fight with a newly chosen enemy and ring, or destroy the objects kept from the fight and return
 * to the main menu. Both fight paths charge the minimum gas first and open the shop instead when
 * the tank is short.
 */
using System;
using UnityEngine;
using Object  = UnityEngine.Object;
using Random = UnityEngine.Random;


public class ResultManager : MonoBehaviour , IManager
{
	public UILabel _textLabel;
	public UILabel _textLabelAuxiliar;
	public GameObject _continueButton;
	public GameObject _worldChampionPanel;
	public GameObject _winPanel;
	
	private GameObject _enemy;
	private GameObject _ring;
	private GameObject _player;
    public GameObject ShopPanel;

    private int level;
	void Start ()
	{
		transform.position = Singletone<LevelManager>.instance.endgameCameraPosition;
		transform.rotation = Singletone<LevelManager>.instance.endgameCameraRotation;

		_textLabelAuxiliar.text = string.Empty;		
		// Level is 1-based: enemy index 0 gives level 1, which matches case 1 in both Google Play
		// switches.
		int enemy = Singletone<GameManager>.instance._indexEnemySelected + 1;
		level = enemy;
		// The score is the life the player has left, rounded to the nearest integer; for example
		// 42.6 becomes 43.
		int score = Mathf.RoundToInt(Singletone<LevelManager>.instance.getPlayer().GetComponent<playerStatus>().getLife());
		Debug.Log("ResultManager - Enemy :" + level + ", score: " + score);
		
		// Posted before the winner is checked, so a loss also submits a score.
		SubmitScoreGooglePlayAndroid(score);


		// A win without a knockout reports the defeated-boss achievement but never the world
		// championship one.
		if (LevelManager.winner == "Player")
		{
			_textLabel.text = "you win";

			if (Singletone<GameManager>.instance.isChampionship ()){
				_textLabelAuxiliar.text = "win with k.o. to unlock a new boss";
			}else{
				_textLabelAuxiliar.text = "to unlock new bosses, fight in \nchampionship mode";
			}
			
			ReportAchievement();
			
			
		}
		
		else if (LevelManager.winner == "PlayerKO")
		{
			_textLabel.text = "you win";
			
			if (Singletone<GameManager>.instance.isChampionship ()){
			
				// Beating the last enemy in championship mode, with level equal to or above the
				// enemy count, swaps the win panel for the world champion panel and also unlocks
				// that achievement.
				if (enemy >= Singletone<GameManager>.instance.getNumEnemies())
				{
					_worldChampionPanel.SetActive(true);
					_winPanel.SetActive(false);
					_textLabelAuxiliar.text = "congratulations";
					
					ReportAchievement(true);
					
				}
				else
				{
					// The value getUnlockEnemy returns picks between the new-boss message and the
					// win-again message.
					if (Singletone<GameManager>.instance.getUnlockEnemy ()){
					
						_textLabelAuxiliar.text = "you have unlocked a new boss battle";
						
							
					}else{
						_textLabelAuxiliar.text = "congratulations, you win again";
					}
				
					ReportAchievement();
				}
		
			}else{
			
				// Outside championship mode a knockout still reports the defeated achievement, but
				// the text only points the player to that mode.
				_textLabelAuxiliar.text = "to unlock bosses, fight in \nchampionship mode";
				
				ReportAchievement();
			}
		
		}
		else
		{
			_textLabel.text = "you lose";
			_textLabelAuxiliar.text = "try again to unlock a new boss";
			// A loss hides the continue button that offers the rematch.
			_continueButton.SetActive(false);
		}	
		
	}

	/// <summary>
	/// Has no body, so the left press does nothing on this screen.
	/// </summary>
	public void pressedLeft ( int value = 0 )
	{
	
	}

	public void pressedRight ( int value = 0 )
	{
		Debug.Log("Pressed Right");
				
		int numEnemy = 0;
		
		// When getModeGame is true the next enemy is random over all enemies, since Random.Range
		// with ints excludes the upper bound and so picks 0 to count minus one; otherwise it is
		// the last unlocked one, so 3 unlocked enemies give index 2.
		if(Singletone<GameManager>.instance.getModeGame ()){
		
			numEnemy = Random.Range (0, Singletone<GameManager>.instance.getNumEnemies());
			Singletone<GameManager>.instance._indexEnemySelected = numEnemy;
				
		}else{
		
			numEnemy = Singletone<GameManager>.instance.getUnlocksEnemies () - 1;
			Singletone<GameManager>.instance._indexEnemySelected = numEnemy;			
			
		}

        Debug.Log(Singletone<GameManager>.instance._indexSkinSelected + 1);
        // The enemy index is already written to GameManager at this point, so it stays changed
        // even when the shop opens and no fight starts.
        int cost = Singletone<InAppShop>.instance.GetMinimumGasToPlay();
        if (Singletone<InAppShop>.instance.gasTank < cost)
        {
            ShopPanel.SetActive(true);
            return;
        }
        Debug.Log("SelectionManager: Sustracting gas: " + cost);
        Singletone<InAppShop>.instance.SustractGas(cost);

        // The old ring, enemy and LevelManager are destroyed while the player object is kept for
        // the next battle.
        Destroy (Singletone<LevelManager>.instance.getRing());
		Destroy (Singletone<LevelManager>.instance.getEnemy());
		Destroy (Singletone<LevelManager>.instance.gameObject);		
			 
				
        _enemy = (GameObject) Instantiate(Singletone<GameManager>.instance._enemies[numEnemy]);
        Debug.Log("NumFighter: " + numEnemy + ", Ring: " + (numEnemy % 5));
        // Rings repeat every five enemies: enemy index 7 gets ring 7 % 5 = 2.
        _ring = (GameObject) Instantiate(Singletone<GameManager>.instance._scenarios[numEnemy % 5]);
        
		// Detached to root level, because DontDestroyOnLoad only keeps root objects across a scene
		// load.
		_enemy.transform.parent = null;
		_ring.transform.parent = null;
			
			
		_enemy.SetActive(true);
		
		_ring.SetActive(true);

		// The new enemy and ring must outlive the scene load, or the battle would start without them.
		DontDestroyOnLoad(_enemy);
		DontDestroyOnLoad(_ring);
			
		Application.LoadLevel((int)GameManager.Escenas.Battle);
		
	}

	public void pressedContinue ()
	{	
	    // Same gas check as the next-fight path; without enough gas the shop opens and nothing is
	    // spent.
	    int cost = Singletone<InAppShop>.instance.GetMinimumGasToPlay();
        if (Singletone<InAppShop>.instance.gasTank < cost)
        {
            ShopPanel.SetActive(true);
            return;
        }
        Debug.Log("SelectionManager: Sustracting gas: " + cost);
        Singletone<InAppShop>.instance.SustractGas(cost);

		// The rematch re-enables the existing enemy and destroys only the LevelManager, keeping
		// the ring, player and enemy from the last fight.
		Singletone<LevelManager>.instance.getEnemy().SetActive(true);
		
		Destroy (Singletone<LevelManager>.instance.gameObject);
		
		Application.LoadLevel((int)GameManager.Escenas.Battle);
	}

	public void pressedBack ()
	{
		// Leaving for the menu destroys every object kept alive for the fight, plus the
		// LevelManager, before the load.
		Destroy (Singletone<LevelManager>.instance.getRing());
		Destroy (Singletone<LevelManager>.instance.getPlayer());
		Destroy (Singletone<LevelManager>.instance.getEnemy());
		Destroy (Singletone<LevelManager>.instance.gameObject);
		
		Application.LoadLevel((int)GameManager.Escenas.MainMenu);
	}
	
	/// <summary>
	/// Posts only when GooglePlayConnection.CheckState passes; each level from 1 to 16 has its own
	/// leaderboard id, and any other level posts nothing.
	/// </summary>
	private void SubmitScoreGooglePlayAndroid(int _score){
	
		Debug.Log("Submitting Score: " +_score + " Level: " + level);
			
		if(GooglePlayConnection.CheckState()) {
			switch (level)
			{
			case 1:
				SA_Singleton<GooglePlayManager>.instance.SubmitScore("leaderboard_fight1_carcosa", _score);
				break;
			case 2:
				SA_Singleton<GooglePlayManager>.instance.SubmitScore("leaderboard_fight2_mary_mares", _score);
				break;
			case 3:
				SA_Singleton<GooglePlayManager>.instance.SubmitScore("leaderboard_fight3_streetbot", _score);
				break;
			case 4:
				SA_Singleton<GooglePlayManager>.instance.SubmitScore("leaderboard_fight4_matt_cross", _score);
				break;
			case 5:
				SA_Singleton<GooglePlayManager>.instance.SubmitScore("leaderboard_fight5_kamikace_joe", _score);
				break;
			case 6:
				SA_Singleton<GooglePlayManager>.instance.SubmitScore("leaderboard_fight6_kristin", _score);
				break;
			case 7:
				SA_Singleton<GooglePlayManager>.instance.SubmitScore("leaderboard_fight7_mad_frank", _score);
				break;
			case 8:
				SA_Singleton<GooglePlayManager>.instance.SubmitScore("leaderboard_fight8_breaksteel", _score);
				break;
			case 9:
				SA_Singleton<GooglePlayManager>.instance.SubmitScore("leaderboard_fight9_frank_rola", _score);
				break;
			case 10:
				SA_Singleton<GooglePlayManager>.instance.SubmitScore("leaderboard_fight10_maxine", _score);
				break;
			case 11:
				SA_Singleton<GooglePlayManager>.instance.SubmitScore("leaderboard_fight11_paul_shark", _score);
				break;
			case 12:
				SA_Singleton<GooglePlayManager>.instance.SubmitScore("leaderboard_fight12_metalpump", _score);
				break;
			case 13:
				SA_Singleton<GooglePlayManager>.instance.SubmitScore("leaderboard_fight13_lindsey",_score );
				break;
			case 14:
				SA_Singleton<GooglePlayManager>.instance.SubmitScore("leaderboard_fight14_clyde", _score);
				break;
			case 15:
				SA_Singleton<GooglePlayManager>.instance.SubmitScore("leaderboard_fight15_fury_kathy", _score);
				break;
			case 16:
				SA_Singleton<GooglePlayManager>.instance.SubmitScore("leaderboard_fight16_iron_montain", _score);
				break;
			default:
				break;
			}
		}
	}
	/// <summary>
	/// Has no body, so calling it submits nothing.
	/// </summary>
	private void SubmitScoreGooglePlayIOS(int _score){
	}

	/// <summary>
	/// Unlocks the defeated achievement for the current level from 1 to 16, after the world
	/// championship achievement when the flag is set; other levels unlock no defeated achievement.
	/// </summary>
	private void ReportAchievement(bool isWorldChampionship = false){
		if(isWorldChampionship) {
			SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_world_championship");
		}


		Debug.Log ("Reportando logro a GooglePlay. Level: " + level);
		switch (level)
		{
		case 1:
			SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_boxer1_carcosa._defeated");
			break;
		case 2:
			SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_boxer2_mary_mares._defeated");
			break;
		case 3:
			SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_boxer3_streetbot._defeated");
			break;
		case 4:
			SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_boxer4_matt_cross._defeated");
			break;
		case 5:
			SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_boxer5_kamikace_joe._defeated");
			break;
		case 6:
			SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_boxer6_kristin._defeated");
			break;
		case 7:
			SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_boxer7_mad_frank._defeated");
			break;
		case 8:
			SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_boxer8_breaksteel._defeated");
			break;
		case 9:
			SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_boxer9_frank_rola_defeated");
			break;
		case 10:
			SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_boxer10_maxine_defeated");
			break;
		case 11:
			SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_boxer11_paul_shark._defeated");
			break;
		case 12:
			SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_boxer12_metalpump._defeated");
			break;
		case 13:
			SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_boxer13_lindsey._defeated");
			break;
		case 14:
			SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_boxer14_clyde._defeated");
			break;
		case 15:
			SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_boxer15_fury_kathy._defeated");
			break;
		case 16:
			SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_boxer16_iron_montain._defeated");
			break;
		default:
			break;
		}
		
	}
}
