/*
 * Runs the continue step of the selection screen. After charging the minimum gas it spawns fresh
 * copies of the chosen enemy, scenario and skin from GameManager's lists and keeps them across
 * scene loads. It then scales the skin's combat, life, speed and stamina values by the upgrade
 * levels bought for that skin, plays a fade and loads the battle 2.1 seconds later. checkUnlocked,
 * called every frame and on left or right presses, hides all three lock sprites and sets continue
 * back to allowed.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using System.Collections;

public class SelectionManager : MonoBehaviour , IManager
{
	public UISprite _candadoEnemy;
	public UISprite _candadoStage;
	public UISprite _candadoSkin;

	public bool _canPressContinue = true;
	
	public GameObject _cubeMap;
	
	public Animation FadeIn;
	private GameObject _enemySelected;
	private GameObject _scenarioSelected;
	private GameObject _skinSelected;
    public GameObject ShopPanel;
		
	void Start ()
	{
	}
	
	void Update ()
	{
		checkUnlocked ();			
	}
	
	public void pressedLeft ( int value = 0 )
	{	

		checkUnlocked ();
	
	}
	
	/// <summary>
	/// Waits 0.4 seconds, then asks the spawned scenario to swap its skybox material; nothing
	/// happens if no scenario has been spawned.
	/// </summary>
	IEnumerator changeSkyBox(){		
		yield return new WaitForSeconds(0.4f);
		if (_scenarioSelected != null){
			_scenarioSelected.GetComponent<RingSkybox> ().changeSkyBoxMaterial ();
		}
	}

	public void pressedRight ( int value = 0 )
	{
	
		checkUnlocked ();
		
	}

	public void pressedContinue ()
	{		           
		
		// The IsInvoking check blocks a second press during the fade, which would otherwise charge
		// gas twice and spawn a second set.
		if (!_canPressContinue || IsInvoking("LoadBattleLevel")) return;
		int cost = Singletone<InAppShop>.instance.GetMinimumGasToPlay();
		// Without enough gas the shop panel opens and nothing is charged or spawned.
		if (Singletone<InAppShop>.instance.gasTank < cost)
		{
		    ShopPanel.SetActive(true);
            return;
		}
		Debug.Log("SelectionManager: Sustracting gas: " + cost);
		Singletone<InAppShop>.instance.SustractGas(cost);
			
		// The label is looked up by name, and this step is skipped if no object named LoadingLabel
		// exists.
		if (GameObject.Find("LoadingLabel") != null) GameObject.Find("LoadingLabel").GetComponent<UILabel>().enabled = true;  
		       
		if (Singletone<GameManager>.instance.getWithCubeMap())
		{					
			// The cube map is placed far below the scene, turned 270 degrees on X, scaled to 0.11
			// and parented here; it is found again later by its CubeMap tag and moved under the
			// new scenario so it persists with it.
			GameObject _entornoScenario = (GameObject) Instantiate(_cubeMap, new Vector3(4f, -50.0f,-6.5f),Quaternion.Euler(new Vector3 (270,0,0) ));	
			_entornoScenario.transform.parent = this.transform;
			_entornoScenario.transform.localScale = new Vector3 (0.11f,0.11f,0.11f);								
		}
					
		// Copies from an earlier press are destroyed so only one set is kept across the load.
		if (_enemySelected != null)  Destroy (_enemySelected);
		if (_scenarioSelected != null)  Destroy (_scenarioSelected);
		if (_skinSelected != null)  Destroy (_skinSelected);
		
		_enemySelected = (GameObject) Instantiate(Singletone<GameManager>.instance._enemies[Singletone<GameManager>.instance._indexEnemySelected]);
		_scenarioSelected = (GameObject) Instantiate(Singletone<GameManager>.instance._scenarios[Singletone<GameManager>.instance._indexScenarioSelected]);
		_skinSelected = (GameObject) Instantiate(Singletone<GameManager>.instance._skins[Singletone<GameManager>.instance._indexSkinSelected]);
		
		// Each spawn is detached to root level, since only root objects survive DontDestroyOnLoad.
		_enemySelected.transform.parent = null;
		_scenarioSelected.transform.parent = null;
		_skinSelected.transform.parent = null;
		
		if (Singletone<GameManager>.instance._withCubeMap){
			GameObject.FindWithTag("CubeMap").transform.parent = _scenarioSelected.transform;			
		}
	
		DontDestroyOnLoad(_enemySelected);
		DontDestroyOnLoad(_scenarioSelected);
		DontDestroyOnLoad(_skinSelected);
		
		// A purchased level that casts to int n reads entry n - 1 of its improvement table; for
		// example force level 2 multiplies punch, kick and combo1 damage by
		// ImprovementForce[1].value.
		if(Singletone<InAppShop>.instance.purchasedList[Singletone<GameManager>.instance._indexSkinSelected].purchasedForce != InAppShop.Level.None)
		{
		   float damageInc = Singletone<InAppShop>.instance.ImprovementForce[(int)Singletone<InAppShop>.instance.purchasedList[Singletone<GameManager>.instance._indexSkinSelected].purchasedForce-1].value;
		   Debug.Log("SelectionManager: Upgrading Force Level: " + Singletone<InAppShop>.instance.purchasedList[Singletone<GameManager>.instance._indexSkinSelected].purchasedForce + " Amount: " + damageInc);
		   // The multipliers change only the new instance, so the prefab's base values stay
		   // unchanged for later spawns.
		   _skinSelected.GetComponent<playerCombat>().damagePunch  *= damageInc;
		   _skinSelected.GetComponent<playerCombat>().damageKick   *= damageInc;
		   _skinSelected.GetComponent<playerCombat>().damageCombo1 *= damageInc;				
		}

		// Health, speed and stamina follow the same pattern, each with its own table and
		// component.
		if(Singletone<InAppShop>.instance.purchasedList[Singletone<GameManager>.instance._indexSkinSelected].purchasedLife != InAppShop.Level.None)
		{
		   float healthInc = Singletone<InAppShop>.instance.ImprovementHealth[(int)Singletone<InAppShop>.instance.purchasedList[Singletone<GameManager>.instance._indexSkinSelected].purchasedLife-1].value;
		   Debug.Log("SelectionManager: Upgrading HP Level: " + Singletone<InAppShop>.instance.purchasedList[Singletone<GameManager>.instance._indexSkinSelected].purchasedLife + " Amount: " + healthInc);
		   _skinSelected.GetComponent<playerStatus>().life *= healthInc;				
		}

		if(Singletone<InAppShop>.instance.purchasedList[Singletone<GameManager>.instance._indexSkinSelected].purchasedSpeed != InAppShop.Level.None)
		{
		   float speedInc = Singletone<InAppShop>.instance.ImprovementSpeed[(int)Singletone<InAppShop>.instance.purchasedList[Singletone<GameManager>.instance._indexSkinSelected].purchasedSpeed-1].value;
		   Debug.Log("SelectionManager: Upgrading Speed Level: " + Singletone<InAppShop>.instance.purchasedList[Singletone<GameManager>.instance._indexSkinSelected].purchasedSpeed + " Amount: " + speedInc);
		   _skinSelected.GetComponent<playerMovement>().movSpeed *= speedInc;				
		}

		if(Singletone<InAppShop>.instance.purchasedList[Singletone<GameManager>.instance._indexSkinSelected].purchasedStamina != InAppShop.Level.None)
		{
		   float staminaInc = Singletone<InAppShop>.instance.ImprovementStamina[(int)Singletone<InAppShop>.instance.purchasedList[Singletone<GameManager>.instance._indexSkinSelected].purchasedStamina-1].value;
		   Debug.Log("SelectionManager: Upgrading Stamina Level: " + Singletone<InAppShop>.instance.purchasedList[Singletone<GameManager>.instance._indexSkinSelected].purchasedStamina + " Amount: " + staminaInc);
		   _skinSelected.GetComponent<playerStatus>().stamina *= staminaInc;				
		}	
		
		FadeIn.gameObject.SetActive(true);
		FadeIn.Play();     
		// The 2.1 second delay lets the fade animation play before the battle loads.
		Invoke("LoadBattleLevel", 2.1f);
				
	}
   
    /// <summary>
    /// Called by name through Invoke, and checked by name with IsInvoking, so renaming it means
    /// changing both strings.
    /// </summary>
    private void LoadBattleLevel()
    {
        Application.LoadLevel((int)GameManager.Escenas.Battle);
    }

	public void pressedBack ()
	{
		Application.LoadLevel((int)GameManager.Escenas.MainMenu);
	}
	
	/// <summary>
	/// Hides every lock sprite and allows continue without any condition, so no selection is
	/// treated as locked here.
	/// </summary>
	private void checkUnlocked ()
	{
		_candadoEnemy.gameObject.SetActive(false);
		_candadoStage.gameObject.SetActive(false);
		_candadoSkin.gameObject.SetActive(false);
		
		_canPressContinue = true;
		
	}
	
}
