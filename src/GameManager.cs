/*
 * Keeps game-wide state across scenes: unlock counters, selected indices, quick or championship
 * mode, control mode, volume and vibration. Awake loads these from PlayerPrefs, replaces stored
 * zero counters, then applies the inspector reset and unlock-all flags in that order. endBattle
 * raises the unlock counters after a championship win and sets a flag that getUnlockEnemy reports
 * once. OnLevelWasLoaded switches between menu and battle music by scene index and reapplies the
 * saved volume.
 */
using System;
using UnityEngine;

public class GameManager : Singletone<GameManager>
{
	/// <summary>
	/// Values are cast to and from scene build indices, so their order must match the build list:
	/// MainMenu is 1, Battle is 5 and Results is 6.
	/// </summary>
	public enum Escenas
	{
		None,
		MainMenu,
		QuickGame,
		Championship,
		Options,
		Battle,
		Results,
		Improvements,
		Shop
	}

    public bool _withCubeMap;

    /// <summary>
    /// Set by endBattle and cleared by the first getUnlockEnemy call that reads it.
    /// </summary>
    private bool _unlockNewEnemy;

    /// <summary>
    /// Read only in Awake; when set, all saved progress and options go back to defaults on each
    /// launch.
    /// </summary>
    public bool _deleteData;

    /// <summary>
    /// Read only in Awake; it raises the counters in memory only, but any later saveData call
    /// writes them out.
    /// </summary>
    public bool _unlockAll;

	public AudioClip menuMusic;

	public AudioClip battleMusic;

	public Vector3 _fixedPositionEnemy;

	public Vector3 _fixedRotationEnemy;

	public Vector3 _fixedPositionScenario;

	public Vector3 _fixedRotationScenario;

	public Vector3 _fixedPositionSkin;

	public Vector3 _fixedRotationSkin;

	public int _indexEnemySelected;

	public int _indexScenarioSelected;

	public int _indexSkinSelected;

	/// <summary>
	/// Inspector defaults for these three counters are overwritten by loadData in Awake.
	/// </summary>
	public int _unlocksEnemies = 1;

	public int _unlocksRings = 1;

	public int _unlocksSkins = 1;

	public int _numEnemies = 7;

	public int _numRings = 7;

	public int _numSkins = 7;

	/// <summary>
	/// Persisted under "mode" as 0 for standard and 1 for the pro controller.
	/// </summary>
	private bool _standardMode = true;

	public bool _isQuickMode = true;

	public string[] _mechasNames = new string[16];

	public string[] _stagesNames = new string[6];

	public GameObject[] _enemies = new GameObject[16];

	public GameObject[] _scenarios = new GameObject[6];

	public GameObject[] _skins = new GameObject[16];

	public Texture2D[] _skinBodies = new Texture2D[16];

	public float volume = 1f;

	public bool vibrate = true;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		Application.targetFrameRate = 60;
		loadData();
		// loadData already supplies 5, 1 and 5 when a key is missing, so this only catches a
		// stored 0; it saves only when something was replaced.
		if (_unlocksEnemies == 0 || _unlocksRings == 0 || _unlocksSkins == 0)
		{
			if (_unlocksEnemies == 0)
			{
				_unlocksEnemies = 5;
			}
			if (_unlocksRings == 0)
			{
				_unlocksRings = 1;
			}
			if (_unlocksSkins == 0)
			{
				_unlocksSkins = 5;
			}
			saveData();
		}
		// Runs after the repair, so the reset values win over anything loaded.
		if (_deleteData)
		{
			resetSaveData();
		}
		if (_unlockAll)
		{
			_unlocksRings = _numRings;
			_unlocksEnemies = _numEnemies;
			_unlocksSkins = _numSkins;
		}
	}

	public void Vibrate()
	{
		if (vibrate)
		{
			Handheld.Vibrate();
		}
	}

	public void SetVibration(bool _vibrate)
	{
		vibrate = _vibrate;
	}

	public bool GetVibration()
	{
		return vibrate;
	}

	public void ChangeVibration()
	{
		SetVibration(!vibrate);
	}

	public void SetVolume(float _vol)
	{
		volume = _vol;
		// AudioListener.volume scales every audio source in the scene.
		AudioListener.volume = _vol;
	}

    public bool getWithCubeMap()
    {
        return _withCubeMap;
    }

    public void setModeGame(bool mode)
	{
		_isQuickMode = mode;
	}

	public bool getModeGame()
	{
		return _isQuickMode;
	}

	public bool isChampionship()
	{
		return !_isQuickMode;
	}

	public bool isQuickFight()
	{
		return _isQuickMode;
	}

	public int getUnlocksEnemies()
	{
		return _unlocksEnemies;
	}

	public int getUnlocksRings()
	{
		return _unlocksRings;
	}

	public int getUnlocksSkins()
	{
		return _unlocksSkins;
	}

	public bool getControlMode()
	{
		return _standardMode;
	}

	public bool IsProControllerMode()
	{
		return !_standardMode;
	}

	public void setControlMode(bool standardMode)
	{
		_standardMode = standardMode;
		saveData();
	}

	/// <summary>
	/// One-shot read: a true result clears the flag, so a second call returns false.
	/// </summary>
	public bool getUnlockEnemy()
	{
		if (_unlockNewEnemy)
		{
			_unlockNewEnemy = false;
			return true;
		}
		return false;
	}

	public int getNumEnemies()
	{
		return _numEnemies;
	}

	/// <summary>
	/// Counts only in championship mode and only when the beaten index reaches past the current
	/// unlocks. Example: with 5 enemies unlocked, beating index 5 gives 6 enemies, one more ring
	/// and one more skin.
	/// </summary>
	public void endBattle(int indexEnemy)
	{
		if (!_isQuickMode && indexEnemy >= _unlocksEnemies)
		{
			_unlocksEnemies++;
			_unlocksRings++;
			// Stops at _numRings once every ring is unlocked.
			_unlocksRings = Mathf.Min(_unlocksRings, _numRings);
			_unlocksSkins++;
			_unlockNewEnemy = true;
			saveData();
		}
	}

	/// <summary>
	/// Vibration and volume are stored only by these two methods; saveData does not write them.
	/// </summary>
	public void SaveVibrateOption()
	{
		PlayerPrefs.SetString("Vibracion", vibrate.ToString());
	}

	public void SaveMusicVolume()
	{
		PlayerPrefs.SetFloat("Volumen General", volume);
	}

	public void loadData()
	{
		// bool.ToString gives "True" or "False", so any other stored string reads as off.
		vibrate = PlayerPrefs.GetString("Vibracion", "True") == "True";
		volume = PlayerPrefs.GetFloat("Volumen General", 1f);
		_indexSkinSelected = PlayerPrefs.GetInt("skinSelected", 0);
		_unlocksEnemies = PlayerPrefs.GetInt("unlocksEnemies", 5);
		_unlocksRings = PlayerPrefs.GetInt("unlocksRings", 1);
		_unlocksSkins = PlayerPrefs.GetInt("unlocksSkins", 5);
		// A missing key gives 0, so the default is standard mode.
		_standardMode = PlayerPrefs.GetInt("mode") == 0;
	}

	public void saveData()
	{
		PlayerPrefs.SetInt("skinSelected", _indexSkinSelected);
		PlayerPrefs.SetInt("unlocksEnemies", _unlocksEnemies);
		PlayerPrefs.SetInt("unlocksRings", _unlocksRings);
		PlayerPrefs.SetInt("unlocksSkins", _unlocksSkins);
		PlayerPrefs.SetInt("mode", (!_standardMode) ? 1 : 0);
	}

	/// <summary>
	/// Writes the default keys, then the same values in memory; the closing saveData writes those
	/// values once more.
	/// </summary>
	public void resetSaveData()
	{
		SetVolume(1f);
		SaveMusicVolume();
		vibrate = true;
		SaveVibrateOption();
		PlayerPrefs.SetInt("skinSelected", 0);
		PlayerPrefs.SetInt("unlocksEnemies", 5);
		PlayerPrefs.SetInt("unlocksRings", 1);
		PlayerPrefs.SetInt("unlocksSkins", 5);
		PlayerPrefs.SetInt("mode", 0);
		_indexSkinSelected = 0;
		_unlocksEnemies = 5;
		_unlocksRings = 1;
		_unlocksSkins = 5;
		_standardMode = true;
		saveData();
	}

	/// <summary>
	/// The Battle scene gets battleMusic and every other scene gets menuMusic. The clip is only
	/// swapped and restarted when it differs, so music runs on between menu scenes; the second
	/// check restarts a stopped source.
	/// </summary>
	private void OnLevelWasLoaded(int level)
	{
		switch ((Escenas)level)
		{
		case Escenas.Battle:
			if (audio.clip != battleMusic)
			{
				audio.clip = battleMusic;
				audio.Play();
			}
			if (!audio.isPlaying)
			{
				audio.Play();
			}
			break;
		default:
			if (audio.clip != menuMusic)
			{
				audio.clip = menuMusic;
				audio.Play();
			}
			if (!audio.isPlaying)
			{
				audio.Play();
			}
			break;
		}
		SetVolume(volume);
	}
}
