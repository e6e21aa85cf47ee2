/*
 * Runs one battle. Start finds the fighters by tag, resets them and the static hit stats, then
 * starts the first round. Each round counts seconds down through Clock; when the count hits zero,
 * Update calls TimeOutRound, which gives the round to the fighter with more relative life and
 * starts the next round or ends the game. KO ends the game at once. EndGame works out effectivity,
 * poses the fighters, reports a player win to GameManager and InAppShop, and loads Results after
 * three seconds. The static fields carry the outcome into later scenes.
 */
using System.Collections;
using UnityEngine;

public class LevelManager : Singletone<LevelManager>
{
	private GameObject _player;

	private float _relativePlayerLife;

	private GameObject _enemy;

	private float _relativeEnemyLife;

	private GameObject _ring;

	public AudioClip BellAudio;

	public AudioClip PeopleAudio;

	public AudioClip ApplauseAudio;

	public AudioClip fightAudio;

	public AudioClip gameoverAudio;

	public AudioClip youLoseAudio;

	public AudioClip youWinAudio;

	public GameObject fight;

	public GameObject knock_out;

	public GameObject time_out;

	public GameObject round_one;

	public GameObject round_two;

	public GameObject round_three;

	public int roundsPerGame = 3;

	public int secondsPerRound = 45;

	private int currentRound = 1;

	private int _currentSecond;

	/// <summary>
	/// These statics outlive the scene for later screens to read; Start zeroes them for each
	/// battle.
	/// </summary>
	public static int playerTotalHits;

	public static int playerEffectivity;

	public static int enemySuccessfulHits;

	public static int enemyTotalHits;

	public static int enemyEffectivity;

	public static string winner;

	public static bool isKnockOut;

	/// <summary>
	/// Fighters start in mirrored corners: player at (-3.7, -3.5) with yaw 45 and enemy at (3.7,
	/// 3.5) with yaw -135, 180 degrees apart so they face each other.
	/// </summary>
	private Vector3 playerInitPosition = new Vector3(-3.7f, 0.13f, -3.5f);

	private Vector3 playerInitRotation = new Vector3(0f, 45f, 0f);

	private Vector3 enemyInitPosition = new Vector3(3.7f, 0.13f, 3.5f);

	private Vector3 enemyInitRotation = new Vector3(0f, -135f, 0f);

	private Vector3 ringInitPosition = Vector3.zero;

	private Vector3 ringInitRotation = Vector3.zero;

	public GameObject panelDeathPotion;

    /// <summary>
    /// Time.time at which the opening wait ends; Update will not time out a round until two seconds
    /// after it.
    /// </summary>
    private float timeToWaitInternal;

	public float timeToWait = 3f;

	public static int playerSuccessfulHits = 0;

	public UILabel _debugLabel;

	public UISprite Winner1Player;

    public UISprite Winner2Player;

    public UISprite Winner1Enemy;

    public UISprite Winner2Enemy;

    /// <summary>
    /// Round wins per side; a knockout adds 3 so that the knockout winner always has the higher
    /// count.
    /// </summary>
    private int playerWinCount;

    private int enemyWinCount;

    public GameObject _cubeMap;

    /// <summary>
    /// Captured in LoadResultScene just before Results loads and hidden from the inspector.
    /// </summary>
    [HideInInspector]
	public Vector3 endgameCameraPosition;

	[HideInInspector]
	public Quaternion endgameCameraRotation;

	/// <summary>
	/// Waits the delay, then plays the clip once without replacing the source's current clip.
	/// </summary>
	private IEnumerator PlayAudio(AudioClip _audio, float _timeToWait)
	{
		yield return new WaitForSeconds(_timeToWait);
		audio.PlayOneShot(_audio);
	}

	/// <summary>
	/// Sets the opening deadline before waiting half a second, so the player and enemy objects have
	/// time to exist before the tag lookups.
	/// </summary>
	private IEnumerator Start()
	{
		timeToWaitInternal = Time.time + timeToWait;
		yield return new WaitForSeconds(0.5f);
		UpdatePlayersWinCount();
		winner = string.Empty;
		_player = GameObject.FindWithTag("Player");
		_enemy = GameObject.FindWithTag("Enemy");
		_ring = GameObject.FindWithTag("Scenario");
		// During the opening wait both fighters run RandomFightMecanim with isIA set;
		// StartNewRound removes it again when the round begins.
		if (_player)
		{
			if (_player.GetComponent<AutoRotate>() != null)
			{
				Object.Destroy(_player.GetComponent<AutoRotate>());
			}
			_player.transform.position = playerInitPosition;
			_player.transform.eulerAngles = playerInitRotation;
			_player.GetComponent<playerStatus>().resetLife();
			if (_player.GetComponent<RandomFightMecanim>() == null)
			{
				_player.AddComponent<RandomFightMecanim>();
			}
			_player.GetComponent<RandomFightMecanim>().enabled = true;
			_player.GetComponent<playerAnimationMecanim>().enabled = true;
			_player.GetComponent<playerAnimationMecanim>().isIA = true;
			_player.GetComponent<playerAnimationMecanim>().SetAllToFalse();
			_player.GetComponent<playerAnimationMecanim>().winner = false;
			_player.GetComponent<playerAnimationMecanim>().looser = false;
		}
		if (_enemy)
		{
			if (_enemy.GetComponent<AutoRotate>())
			{
				Object.Destroy(_enemy.GetComponent<AutoRotate>());
			}
			_enemy.transform.position = enemyInitPosition;
			_enemy.transform.eulerAngles = enemyInitRotation;
			_enemy.GetComponent<AiMecanimScript>().resetLife();
			if (_enemy.GetComponent<RandomFightMecanim>() == null)
			{
				_enemy.AddComponent<RandomFightMecanim>();
			}
			_enemy.GetComponent<RandomFightMecanim>().enabled = true;
			_enemy.GetComponent<AiAnimationMecanim>().SetAllToFalse();
			_enemy.GetComponent<AiAnimationMecanim>().winner = false;
			_enemy.GetComponent<AiAnimationMecanim>().looser = false;
			_enemy.GetComponent<AiAnimationMecanim>().enabled = true;
		}
		playerSuccessfulHits = 0;
		playerTotalHits = 0;
		enemySuccessfulHits = 0;
		enemyTotalHits = 0;
		playerEffectivity = 0;
		enemyEffectivity = 0;
		winner = string.Empty;
		isKnockOut = false;
		StartCoroutine(StartNewRound());
	}

	private void Update()
	{
		// _currentSecond is still 0 until the first round sets it, and the +2 guard keeps this
		// from firing early. Example: with timeToWait 3 and Start at t=0, the guard opens at t=5
		// and the round sets the clock at t=3.5. After a knockout, Clock is cancelled with seconds
		// left, so this never fires.
		if (Time.time >= timeToWaitInternal + 2f && _currentSecond <= 0)
		{
			TimeOutRound();
		}
	}

	private IEnumerator StartNewRound()
	{
		Debug.Log("Starting Round: " + currentRound);
		// Only round 1 waits and refills life; later rounds keep the life left over and reset only
		// position and stamina.
		if (currentRound == 1)
		{
			yield return new WaitForSeconds(timeToWait);
		}
		if (currentRound == 1)
		{
			round_one.animation.Play();
			Debug.Log("Player Name: " + _player.name + " -Enemy name: " + _enemy.name);
			if (_enemy.GetComponent<AiMecanimScript>() == null)
			{
				Debug.Log("Cant find AiMecanimScript.");
			}
			_enemy.GetComponent<AiMecanimScript>().resetLife();
			_player.GetComponent<playerStatus>().resetLife();
		}
		else if (currentRound == 2)
		{
			round_two.animation.Play();
		}
		else if (currentRound == 3)
		{
			round_three.animation.Play();
		}
		fight.animation.Play();
		// Disabling first removes leftover AI components, then re-enabling gives control back with
		// the win and loss flags cleared.
		DisablePlayerScripts();
		DisableEnemyScripts();
        StartCoroutine(PlayAudio(fightAudio, 2f));
		_currentSecond = secondsPerRound;
		// Clock first runs one second after this and then every second until it is cancelled.
		InvokeRepeating("Clock", 1f, 1f);
		audio.PlayOneShot(BellAudio);
		EnablePlayerScripts();
		EnableEnemyScripts();
		yield return 0;
	}

	/// <summary>
	/// Stops counting once a winner is set, so a knockout freezes the displayed time.
	/// </summary>
	private void Clock()
	{
		if (winner == string.Empty)
		{
			_currentSecond--;
		}
	}

	/// <summary>
	/// Shows up to two round-win marks per side: 0 wins shows none, 1 shows the first and 2 or more
	/// shows both.
	/// </summary>
	private void UpdatePlayersWinCount()
    {
        if (playerWinCount == 0)
        {
			Winner1Player.enabled=false;
			Winner2Player.enabled= false;
		}
        else if (playerWinCount == 1)
        {
			Winner1Player.enabled = true;
			Winner2Player.enabled = false;
		}
        else if (playerWinCount >= 2)
        {
			Winner1Player.enabled = true;
			Winner2Player.enabled = true;
		}

        if (enemyWinCount == 0)
        {
			Winner1Enemy.enabled = false;
			Winner2Enemy.enabled = false;
		}
        else if (enemyWinCount == 1)
        {
			Winner1Enemy.enabled = true;
			Winner2Enemy.enabled = false;
		}
        else if (enemyWinCount >= 2)
        {
			Winner1Enemy.enabled = true;
			Winner2Enemy.enabled = true;
		}
	}

	/// <summary>
	/// Restoring _currentSecond first makes Update's condition false on the next frame, so this
	/// runs once per timeout.
	/// </summary>
	private void TimeOutRound()
	{
		_currentSecond = secondsPerRound;
		CancelInvoke("Clock");
		audio.PlayOneShot(BellAudio);
		DisablePlayerScripts();
		DisableEnemyScripts();
		currentRound++;
		_relativePlayerLife = _player.GetComponent<playerStatus>().getLifeRelative();
		_relativeEnemyLife = _enemy.GetComponent<AiMecanimScript>().getLifeRelative();
		Debug.Log(_relativePlayerLife + ", " + _relativeEnemyLife);
		// Ties go to the player. Example: with roundsPerGame 3, the third timeout makes
		// currentRound 4, so the game ends.
		if (_relativePlayerLife >= _relativeEnemyLife)
		{
			playerWinCount++;
		}
		else
		{
			enemyWinCount++;
		}
		UpdatePlayersWinCount();

		if (currentRound > roundsPerGame)
		{
			EndGame("timeOut");
			return;
		}
		ResetPlayer();
		ResetEnemy();
		StartCoroutine(StartNewRound());
	}

	/// <summary>
	/// Expects "player" or "enemy"; any other value leaves winner empty and still ends the game as
	/// a knockout with no reward.
	/// </summary>
	public void KO(string loser)
	{
		knock_out.animation.Play();
		CancelInvoke("Clock");
		StartCoroutine(PlayAudio(gameoverAudio, 0.5f));
		if (loser == "player")
		{
			winner = "Enemy";
            // Round wins are at most 2 before a knockout, so adding 3 makes the knockout winner's
            // count higher. Example: player 2, enemy 0; the enemy scores a knockout and has 3.
            enemyWinCount+= 3;
            StartCoroutine(PlayAudio(youLoseAudio, 3f));
		}
		else if (loser == "enemy")
		{
			winner = "Player";
            playerWinCount += 3;
            StartCoroutine(PlayAudio(youWinAudio, 3f));
		}
		EndGame("knockOut");
	}

	/// <summary>
	/// For a timeout, the winner comes from round wins, with ties going to the player. The knockout
	/// winner faces the camera; after a timeout, the loser moves to a fixed spot and plays
	/// random-fight animations.
	/// </summary>
	private void EndGame(string type)
	{
		// Integer percentage, rounded down: 7 hits out of 9 gives 77. When there were no attempts,
		// it stays at the 0 that Start set.
		if (playerTotalHits > 0)
		{
			// Integer percentage, rounded down: 7 hits out of 9 gives 77. When there were no
			// attempts, it stays at the 0 that Start set.
			playerEffectivity = playerSuccessfulHits * 100 / playerTotalHits;
		}
		if (enemyTotalHits > 0)
		{
			enemyEffectivity = enemySuccessfulHits * 100 / enemyTotalHits;
		}
		_relativePlayerLife = _player.GetComponent<playerStatus>().getLifeRelative();

		_relativeEnemyLife = _enemy.GetComponent<AiMecanimScript>().getLifeRelative();
		if (type == "timeOut")
		{
			winner = ((playerWinCount >= enemyWinCount) ? "Player" : "Enemy");
		}
		else if (type == "knockOut")
		{
			isKnockOut = true;
		}
		DisablePlayerScripts();
		DisableEnemyScripts();

		// Both HUD variants are hidden, whichever control mode is active.
		InputMngr inputMngr = Object.FindObjectOfType<InputMngr>();
		inputMngr.transform.root.FindChild("HUDStandard").gameObject.SetActive(false);
		inputMngr.transform.root.FindChild("HUDPro").gameObject.SetActive(false);
		Camera.main.GetComponent<GameCamera>().isEndFight = true;
		if (isKnockOut)
		{
			if (playerWinCount >= enemyWinCount)
			{
				_player.transform.LookAt(Camera.main.transform.position);
				// Keeps only the yaw from LookAt so the fighter stays upright.
				_player.transform.eulerAngles = new Vector3(0f, _player.transform.eulerAngles.y, 0f);
				_player.GetComponent<playerAnimationMecanim>().enabled = true;
				_player.GetComponent<playerAnimationMecanim>().isIA = true;
				_player.GetComponent<playerAnimationMecanim>().SetAllToFalse();
				_player.GetComponent<playerAnimationMecanim>().winner = true;
				_enemy.GetComponent<AiAnimationMecanim>().SetAllToFalse();
				_enemy.GetComponent<AiAnimationMecanim>().looser = true;
				_enemy.GetComponent<AiAnimationMecanim>().enabled = true;
			}
			else
			{
				_player.GetComponent<playerAnimationMecanim>().enabled = true;
				_player.GetComponent<playerAnimationMecanim>().isIA = true;
				_player.GetComponent<playerAnimationMecanim>().SetAllToFalse();
				_player.GetComponent<playerAnimationMecanim>().looser = true;
				_enemy.transform.LookAt(Camera.main.transform.position);
				_enemy.transform.eulerAngles = new Vector3(0f, _enemy.transform.eulerAngles.y, 0f);
				_enemy.GetComponent<AiAnimationMecanim>().SetAllToFalse();
				_enemy.GetComponent<AiAnimationMecanim>().winner = true;
				_enemy.GetComponent<AiAnimationMecanim>().enabled = true;
			}
		}
		else if (playerWinCount >= enemyWinCount)
		{
			_player.transform.rotation = Quaternion.Euler(Vector3.up * 220f);
			_player.GetComponent<playerAnimationMecanim>().enabled = true;
			_player.GetComponent<playerAnimationMecanim>().isIA = true;
			_player.GetComponent<playerAnimationMecanim>().SetAllToFalse();
			_player.GetComponent<playerAnimationMecanim>().winner = true;
			_enemy.transform.position = new Vector3(4.15f, 0.07f, 3.8f);
			_enemy.transform.rotation = Quaternion.Euler(Vector3.up * 220f);
			_enemy.AddComponent<RandomFightMecanim>();
			_enemy.GetComponent<RandomFightMecanim>().enabled = true;
			_enemy.GetComponent<AiAnimationMecanim>().SetAllToFalse();
			_enemy.GetComponent<AiAnimationMecanim>().enabled = true;
		}
		else
		{
			_player.transform.position = new Vector3(4.15f, 0.07f, 3.8f);
			_player.transform.rotation = Quaternion.Euler(Vector3.up * 220f);
			_player.GetComponent<playerAnimationMecanim>().enabled = true;
			_player.GetComponent<playerAnimationMecanim>().isIA = true;
			_player.GetComponent<playerAnimationMecanim>().SetAllToFalse();
			_player.AddComponent<RandomFightMecanim>();
			_player.GetComponent<RandomFightMecanim>().enabled = true;
			_enemy.GetComponent<AiAnimationMecanim>().SetAllToFalse();
			_enemy.GetComponent<AiAnimationMecanim>().winner = true;
			_enemy.GetComponent<AiAnimationMecanim>().enabled = true;
		}
		// Keeps this object through the Results load, along with the end-game camera pose stored
		// on it.
		Object.DontDestroyOnLoad(Singletone<LevelManager>.instance);
		if (winner == "Player")
		{
			// The enemy index comes from the two characters at position 10 of the enemy object's
			// name; Substring throws if the name is shorter than 12. This runs before the rename
			// to "PlayerKO", which the next check also accepts.
			Singletone<GameManager>.instance.endBattle(System.Convert.ToInt32(_enemy.name.Substring(10, 2)));
            if (isKnockOut)
            {
                winner = "PlayerKO";
            }
		}
        if (winner == "Player" || winner == "PlayerKO")
        {
            if (Singletone<GameManager>.instance.isChampionship())
            {
                // The gold prize is taken from the championship or quick table, indexed by the
                // selected enemy.
                Singletone<InAppShop>.instance.AddGold(Singletone<InAppShop>.instance.premiosSPChampion[Singletone<GameManager>.instance._indexEnemySelected]);
            }
            else
            {
                Singletone<InAppShop>.instance.AddGold(Singletone<InAppShop>.instance.premiosSPQuick[Singletone<GameManager>.instance._indexEnemySelected]);
            }
        }
        UpdatePlayersWinCount();
        StartCoroutine(LoadResultScene());
	}

	/// <summary>
	/// The three-second wait lets the end poses and the delayed win or lose audio play before the
	/// scene changes.
	/// </summary>
	private IEnumerator LoadResultScene()
	{
		yield return new WaitForSeconds(3f);
		endgameCameraPosition = Camera.main.transform.position;
		endgameCameraRotation = Camera.main.transform.rotation;
		Application.LoadLevel((int)GameManager.Escenas.Results);
	}

	/// <summary>
	/// Removes the three tagged objects that Start found.
	/// </summary>
	public void QuitGame()
	{
		Object.Destroy(_enemy);
		Object.Destroy(_player);
		Object.Destroy(_ring);
	}

	/// <summary>
	/// Only the HUD child matching the current control mode is toggled; FindChild looks only at
	/// direct children of the InputMngr's root.
	/// </summary>
	public void SetActiveControls(bool _isActive)
	{
		string objectName = "HUDStandard";
		if (Singletone<GameManager>.instance.IsProControllerMode())
		{
			objectName = "HUDPro";
		}
		InputMngr inputMngr = Object.FindObjectOfType<InputMngr>();
        if (inputMngr == null)
        {
            Debug.Log("myInputManager es NULL");
        }
        else
        {
            Debug.Log("myInputManager. Buscando: " + objectName);
        }
		inputMngr.transform.root.FindChild(objectName).gameObject.SetActive(_isActive);
	}

	/// <summary>
	/// Also strips AutoRotate, RandomFight and RandomFightMecanim, so the AI poses from the opening
	/// or the end do not keep running.
	/// </summary>
	private void DisablePlayerScripts()
	{
		SetActiveControls(false);
		_player.GetComponent<playerStatus>().enabled = false;
		_player.GetComponent<playerMovement>().enabled = false;
		_player.GetComponent<playerAnimationMecanim>().enabled = false;
		_player.GetComponent<playerCombat>().enabled = false;
		if (_player.GetComponent<AutoRotate>() != null)
		{
			Object.Destroy(_player.GetComponent<AutoRotate>());
		}
		if (_player.GetComponent<RandomFight>())
		{
			Object.Destroy(_player.GetComponent<RandomFight>());
		}
		if (_player.GetComponent<RandomFightMecanim>())
		{
			Object.Destroy(_player.GetComponent<RandomFightMecanim>());
		}
	}

	private void EnablePlayerScripts()
	{
		SetActiveControls(true);
		_player.GetComponent<playerStatus>().enabled = true;
		_player.GetComponent<playerMovement>().enabled = true;
		_player.GetComponent<playerAnimationMecanim>().enabled = true;
		// Clears the AI flag and the win and loss flags left by the opening or a previous ending.
		_player.GetComponent<playerAnimationMecanim>().isIA = false;
		_player.GetComponent<playerAnimationMecanim>().winner = false;
		_player.GetComponent<playerAnimationMecanim>().looser = false;
		_player.GetComponent<playerCombat>().enabled = true;
		if (_player.GetComponent<RandomFight>())
		{
			Object.Destroy(_player.GetComponent<RandomFight>());
		}
		if (_player.GetComponent<RandomFightMecanim>())
		{
			Object.Destroy(_player.GetComponent<RandomFightMecanim>());
		}
	}

	private void DisableEnemyScripts()
	{
		if (_enemy)
		{
			_enemy.GetComponent<AiMecanimScript>().enabled = false;
			_enemy.GetComponent<AiAnimationMecanim>().enabled = false;
			if (_enemy.GetComponent<RandomFight>())
			{
				Object.Destroy(_enemy.GetComponent<RandomFight>());
			}
			if (_enemy.GetComponent<RandomFightMecanim>())
			{
				Object.Destroy(_enemy.GetComponent<RandomFightMecanim>());
			}
			if (_enemy.GetComponent<AutoRotate>())
			{
				Object.Destroy(_enemy.GetComponent<AutoRotate>());
			}
		}
	}

	private void EnableEnemyScripts()
	{
		if (_enemy)
		{
			_enemy.GetComponent<AiMecanimScript>().enabled = true;
			_enemy.GetComponent<AiAnimationMecanim>().enabled = true;
			_enemy.GetComponent<AiAnimationMecanim>().winner = false;
			_enemy.GetComponent<AiAnimationMecanim>().looser = false;
			if (_enemy.GetComponent<RandomFight>())
			{
				Object.Destroy(_enemy.GetComponent<RandomFight>());
			}
			if (_enemy.GetComponent<RandomFightMecanim>())
			{
				Object.Destroy(_enemy.GetComponent<RandomFightMecanim>());
			}
			if (_enemy.GetComponent<AutoRotate>())
			{
				Object.Destroy(_enemy.GetComponent<AutoRotate>());
			}
		}
	}

	/// <summary>
	/// Restores position, rotation and full stamina only; life carries over between rounds.
	/// </summary>
	private void ResetPlayer()
	{
		_player.transform.position = playerInitPosition;
		_player.transform.rotation = Quaternion.Euler(playerInitRotation);
		_player.GetComponent<playerStatus>().stamina = 100f;

	}

	private void ResetEnemy()
	{
		_enemy.transform.position = enemyInitPosition;
		_enemy.transform.rotation = Quaternion.Euler(enemyInitRotation);
		_enemy.GetComponent<AiMecanimScript>().stamina = 100f;
	}

	/// <summary>
	/// Counts landed hits; AddHit counts attempts, and EndGame divides the two. Unknown names are
	/// ignored.
	/// </summary>
	public void AddSuccessfulHit(string character)
	{
		if (character == "enemy")
		{
			enemySuccessfulHits++;
		}
		else if (character == "player")
		{
			playerSuccessfulHits++;
		}
	}

	public void AddHit(string character)
	{
		if (character == "enemy")
		{
			enemyTotalHits++;
		}
		else if (character == "player")
		{
			playerTotalHits++;
		}
	}

	/// <summary>
	/// Resolves the label on first use from the object tagged "Finish"; add appends text, otherwise
	/// it replaces the text.
	/// </summary>
	public void debugPanel(string text, bool add = true)
	{
		GameObject labelObject = null;
        if (_debugLabel == null)
        {
            labelObject = GameObject.FindWithTag("Finish");
        }
        // Returns without writing only when there is no label at all.
        if (labelObject == null && _debugLabel == null)
        {
            return;
        }
        if (labelObject != null) _debugLabel = labelObject.GetComponent<UILabel>();
        if (!add)
        {
            _debugLabel.text = text;
        }
        else
        {
            _debugLabel.text += text;
        }
	}

	public GameObject getPlayer()
	{
		return _player;
	}

	public GameObject getEnemy()
	{
		return _enemy;
	}

	public GameObject getRing()
	{
		return _ring;
	}

	/// <summary>
	/// Seconds left in the current round.
	/// </summary>
	public int getCurrentTime()
	{
		return _currentSecond;
	}

	/// <summary>
	/// Refreshed at each timeout and in EndGame; it holds 0 until then.
	/// </summary>
	public float getRelativePlayerLife()
	{
		return _relativePlayerLife;
	}

	public float getRelativeEnemyLife()
	{
		return _relativeEnemyLife;
	}
}
