/*
 * Runs a two-step championship picker: the player first chooses an enemy, then a skin, while this
 * object glides toward the chosen item. Left and right presses cycle a wrapping index in the
 * current step, update the title label and recheck the padlock against unlock counts from
 * GameManager. Continue and back move through the Scene enum by adding or subtracting one.
 * Confirming a skin detaches the enemy, the skin and that enemy's RingSkybox scenario, keeps them
 * across level loads, and loads the battle level after a fade. Stepping back past the enemy step
 * loads the main menu.
 */
using UnityEngine;
using System.Collections;

public class ChampionshipGameManager : MonoBehaviour, IManager
{
    /// <summary>
    /// The picker moves by adding or subtracting one, so navigation relies on the declaration order
    /// eBack, eEnemy, eSkin, eFinish.
    /// </summary>
    private enum Scene
    {
        eBack,
        eEnemy,
        eSkin,
        eFinish
    }
    /// <summary>
    /// Starts on the enemy step, and Start builds the first title from it.
    /// </summary>
    private Scene _currentScene = Scene.eEnemy;
    public GameObject[] _enemies;
    /// <summary>
    /// Index into _enemies; the wrap-around in pressedLeft and pressedRight keeps it within
    /// 0.._enemies.Length-1.
    /// </summary>
    private int _indexEnemySelected;
    /// <summary>
    /// Offset added to the selected enemy's world position to get the point this object moves
    /// toward.
    /// </summary>
    public Vector3 _fixedPositionEnemy;
    public Vector3 _fixedRotationEnemy;
    /// <summary>
    /// Rate used by the Lerp in Update; larger values close the gap faster.
    /// </summary>
    public float _speedTransition = 5f;
    private GameObject _enemySelected;

    /// <summary>
    /// Holds one RingSkybox object per enemy, in the same order as _enemies; Start fills it.
    /// </summary>
    private GameObject[] _scenarios;

    public GameObject[] _skins;
    /// <summary>
    /// Reset to 0 each time the skin step is entered.
    /// </summary>
    private int _indexSkinSelected;
    public Vector3 _fixedPositionSkin;
    public Vector3 _fixedRotationSkin;
    private GameObject _skinSelected;

    private Transform _transform;
    private Vector3 _moveToPosition;
    public UILabel _topText;
    public UISprite _candado;
    /// <summary>
    /// Set by checkUnlocked; pressedContinue does nothing while it is false.
    /// </summary>
    public bool _canPressContinue = true;
    private Skybox _skybox;
    public GameObject _cubeMap;
    public GameObject skinRing;
    public Animation FadeIn;

    void Start()
    {
        _transform = transform;
        // Only the target is set here; the object starts where it was placed and Update moves it
        // toward the first enemy.
        _moveToPosition = _enemies[0].transform.position + _fixedPositionEnemy;
        transform.rotation = Quaternion.Euler(_fixedRotationEnemy);
        _topText.text = textTitle(_currentScene);
        skinRing.SetActive(false);

        // Each enemy needs a RingSkybox on itself or a child; otherwise GetComponentInChildren
        // returns null and the .gameObject access throws.
        _scenarios = new GameObject[_enemies.Length];
        for (int i = 0; i < _enemies.Length; i++)
        {
            _scenarios[i] = _enemies[i].GetComponentInChildren<RingSkybox>().gameObject;
        }

        if (Singletone<GameManager>.instance.getWithCubeMap())
        {
            // The cube map is created only when GameManager enables it. It is parented to this
            // object, so it moves with it until the finish step reparents it.
            GameObject cubeMap = (GameObject)Object.Instantiate(_cubeMap, new Vector3(4f, -50f, -6.5f), Quaternion.Euler(new Vector3(270f, 0, 0)));
            cubeMap.transform.parent = transform;
        }

        // Applies the first enemy's skybox, since _indexEnemySelected is still 0 here.
        _scenarios[_indexEnemySelected].GetComponent<RingSkybox>().changeSkyBoxMaterial();

        ShowPubli();
    }

    public void ShowPubli()
    {
        Singletone<AdManager>.instance.mostrar_interstitial();
    }

    void Update()
    {
        // Covers a fixed fraction of the remaining distance each frame, which gives an ease-out.
        // With speed 5 at 60 fps, each frame covers about 5/60, roughly 8% of the gap, so the
        // object closes in but never lands exactly on the target.
        _transform.position = Vector3.Lerp(_transform.position, _moveToPosition, _speedTransition * Time.deltaTime);
    }

    IEnumerator changeSkyBox()
    {
        // Reads the index only after the 0.4 s wait, so several quick presses all end on the
        // latest selection.
        yield return new WaitForSeconds(0.4f);
        _scenarios[_indexEnemySelected].GetComponent<RingSkybox>().changeSkyBoxMaterial();
    }

    public void pressedLeft(int value = 0)
    {
        switch (_currentScene)
        {
            case Scene.eEnemy:
                // Wraps backward: with 8 enemies, index 0 becomes 7.
                _indexEnemySelected--;
                if (_indexEnemySelected < 0)
                {
                    _indexEnemySelected = _enemies.Length - 1;
                }
                _moveToPosition = _enemies[_indexEnemySelected].transform.position + _fixedPositionEnemy;
                _topText.text = textTitle(_currentScene);
                StartCoroutine(changeSkyBox());
                // Applies scenario 0's material at once; the coroutine started above replaces it
                // with the selected enemy's material after 0.4 s.
                _scenarios[0].GetComponent<RingSkybox>().changeSkyBoxMaterial();
                break;
            case Scene.eSkin:
                _indexSkinSelected--;
                if (_indexSkinSelected < 0)
                {
                    _indexSkinSelected = _skins.Length - 1;
                }
                _moveToPosition = _skins[_indexSkinSelected].transform.position + _fixedPositionSkin;
                _topText.text = textTitle(_currentScene);
                break;
        }

        // Runs in every step, so the padlock and the continue permission follow the new index.
        checkUnlocked();
    }

    public void pressedRight(int value = 0)
    {
        switch (_currentScene)
        {
            case Scene.eEnemy:
                _indexEnemySelected++;
                // Wraps forward: with 8 enemies, index 7 becomes 0.
                if (_indexEnemySelected == _enemies.Length)
                {
                    _indexEnemySelected = 0;
                }
                _moveToPosition = _enemies[_indexEnemySelected].transform.position + _fixedPositionEnemy;
                _topText.text = textTitle(_currentScene);
                StartCoroutine(changeSkyBox());
                _scenarios[0].GetComponent<RingSkybox>().changeSkyBoxMaterial();
                break;
            case Scene.eSkin:
                _indexSkinSelected++;
                if (_indexSkinSelected == _skins.Length)
                {
                    _indexSkinSelected = 0;
                }
                _moveToPosition = _skins[_indexSkinSelected].transform.position + _fixedPositionSkin;
                _topText.text = textTitle(_currentScene);
                break;
        }

        checkUnlocked();
    }

    public void pressedContinue()
    {
        if (!_canPressContinue) return;

        // Advances one step in the enum: eEnemy goes to eSkin, and eSkin goes to eFinish.
        _currentScene++;

        switch (_currentScene)
        {
            case Scene.eSkin:
                skinRing.SetActive(true);
                _scenarios[0].GetComponent<RingSkybox>().changeSkyBoxMaterial();
                // Remembers the chosen enemy so the finish step can detach it.
                _enemySelected = _enemies[_indexEnemySelected];
                _indexSkinSelected = 0;
                _moveToPosition = _skins[0].transform.position + _fixedPositionSkin;
                _transform.rotation = Quaternion.Euler(_fixedRotationSkin);
                _topText.text = textTitle(_currentScene);
                break;
            case Scene.eFinish:
                // Each kept object is detached below because Unity's DontDestroyOnLoad works only
                // on root objects. Without clearing their parents, they would be destroyed with
                // this scene.
                _skinSelected = _skins[_indexSkinSelected];

                _enemySelected.transform.parent = null;
                _skinSelected.transform.parent = null;
                GameObject _scenario = _scenarios[_indexEnemySelected];
                _scenario.transform.parent = null;
                // An object tagged CubeMap only exists if getWithCubeMap was true at start.
                GameObject cubeMap = GameObject.FindWithTag("CubeMap");
                // Parenting the cube map under the kept scenario lets it survive the load along
                // with the scenario.
                if (cubeMap != null) cubeMap.transform.parent = _scenario.transform;

                DontDestroyOnLoad(_enemySelected);
                DontDestroyOnLoad(_skinSelected);
                DontDestroyOnLoad(_scenario);

                FadeIn.Play();
                // Waits 2.1 s so the fade animation can play before the battle loads.
                Invoke("LoadBattleLevel", 2.1f);

                break;
        }
    }

    /// <summary>
    /// Called only through Invoke by its string name, so renaming it means changing the string in
    /// pressedContinue too.
    /// </summary>
    private void LoadBattleLevel()
    {
        Application.LoadLevel((int)GameManager.Escenas.Battle);
    }

    public void pressedBack()
    {
        // Stepping back from eEnemy reaches eBack and leaves to the main menu.
        _currentScene--;

        switch (_currentScene)
        {
            case Scene.eBack:
                Application.LoadLevel((int)GameManager.Escenas.MainMenu);
                break;
            case Scene.eEnemy:
                skinRing.SetActive(false);
                _scenarios[_indexEnemySelected].GetComponent<RingSkybox>().changeSkyBoxMaterial();
                _moveToPosition = _enemies[_indexEnemySelected].transform.position + _fixedPositionEnemy;
                _transform.rotation = Quaternion.Euler(_fixedRotationEnemy);
                _topText.text = textTitle(_currentScene);
                break;
        }

        // After a move to eBack, checkUnlocked matches no step, compares 0 >= 0 and shows the
        // padlock.
        checkUnlocked();
    }


    private string textTitle(Scene _scene)
    {
        // Stays empty and is returned for the steps without a title, eBack and eFinish.
        string textTitle = string.Empty;
        switch (_scene)
        {
            case Scene.eEnemy:
                textTitle = _enemies[_indexEnemySelected].name;
                // Drops the first 12 characters of the enemy's object name, so every enemy name
                // must be at least 12 characters long or Substring throws. The position is shown
                // 1-based: index 2 of 8 reads "( 3 de 8 )". The [FF0000] and [-] NGUI color tags
                // show the name in red.
                return "Select Boss    ( " + (_indexEnemySelected + 1) + " de " + _enemies.Length + " )\n[FF0000]" + textTitle.Substring(12, textTitle.Length - 12) + "[-]";
            case Scene.eSkin:
                return "Select Skin    ( " + (_indexSkinSelected + 1) + " de " + _skins.Length + " )\n";
        }

        return textTitle;
    }

    private void checkUnlocked()
    {
        // In steps other than eEnemy and eSkin both values stay 0, so the check below blocks
        // continue.
        int unlocks = 0;
        int indexSelected = 0;
        switch (_currentScene)
        {
            case Scene.eEnemy:
                unlocks = Singletone<GameManager>.instance.getUnlocksEnemies();
                indexSelected = _indexEnemySelected;
                break;
            case Scene.eSkin:
                unlocks = Singletone<GameManager>.instance.getUnlocksSkins();
                indexSelected = _indexSkinSelected;
                break;
        }

        // An item is open when its index is below the unlock count. With 3 unlocks, indices 0–2
        // are open, while index 3 shows the padlock and blocks continue.
        if (indexSelected >= unlocks)
        {
            _candado.gameObject.SetActive(true);
            _canPressContinue = false;
        }
        else
        {
            _candado.gameObject.SetActive(false);
            _canPressContinue = true;
        }
    }
}
