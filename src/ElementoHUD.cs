/*
 * Each instance is one HUD element chosen by _me. Bars follow the player's or the enemy's life and
 * stamina, the time label shows LevelManager's current time, and the pause element stops time and
 * swaps the HUD for the pause panel. Start finds the tagged fighter and the child widget, and
 * Update copies the relative value into the bar every frame.
 */
using UnityEngine;

public class ElementoHUD : MonoBehaviour
{
	public enum HUDElements
	{
		eNone,
		ePause,
		eLifePlayer,
		eLifeEnemy,
		eStaminaPlayer,
		eStaminaEnemy,
		eTime,
	}
	
	public HUDElements _me;
	
	private UILabel _label;
	private UISprite _bar;
	
	private playerStatus _playerStatus;
	private AiMecanimScript _enemyStatus;
	
	public GameObject panelPause;

	void Start ()
	{
		switch(_me)
		{
			case HUDElements.eLifePlayer:
			case HUDElements.eStaminaPlayer:
				// The fighter is found by tag once, so the tagged object must exist when Start
				// runs.
				_playerStatus = GameObject.FindWithTag("Player").GetComponent<playerStatus>();
				_bar = gameObject.GetComponentInChildren<UISprite>();
				// Bars show full until the first Update sets their real value.
				_bar.fillAmount = 1;
				break;
			case HUDElements.eLifeEnemy:
			case HUDElements.eStaminaEnemy:
				_enemyStatus = GameObject.FindWithTag("Enemy").GetComponent<AiMecanimScript>();
				_bar = gameObject.GetComponentInChildren<UISprite>();
				_bar.fillAmount = 1;
				break;
			case HUDElements.eTime:
				_label = gameObject.GetComponentInChildren<UILabel>();
				break;
		}
	}
	
	void Update ()
	{
		switch(_me)
		{
			case HUDElements.eLifePlayer:
				if(_playerStatus != null)
				{
					_bar.fillAmount = _playerStatus.getLifeRelative();
				}
				break;
				
			case HUDElements.eStaminaPlayer:
				if(_playerStatus != null)
				{
					_bar.fillAmount = _playerStatus.getStaminaRelative();
				}
				break;
					
			case HUDElements.eLifeEnemy:
				if(_enemyStatus != null)
				{
					_bar.fillAmount = _enemyStatus.getLifeRelative();
				}
				break;
				
			case HUDElements.eStaminaEnemy:
				if(_enemyStatus != null)
				{
					_bar.fillAmount = _enemyStatus.getStaminaRelative();
				}
				break;
				
			case HUDElements.eTime:
				_label.text = Singletone<LevelManager>.instance.getCurrentTime().ToString();
				// Adding the int 0 to a string concatenates, so a single-digit time gets a leading
				// zero: 7 becomes "07", while 42 stays "42".
				_label.text = (_label.text.Length < 2) ? 0 + _label.text : _label.text;
				break;
		}
	}
	
	void OnPress(bool isDown)
	{
		if(isDown) 
			return;
		
		// Every release on any HUD element asks for an interstitial, not only the pause button.
		Singletone<AdManager>.instance.mostrar_interstitial();
		
		switch(_me){
			case HUDElements.ePause:
				pause();
				break;
		}
	}
	
	public void pause(){
		// A timeScale of 0 freezes scaled time; the pause popup's buttons set it back to 1.
		Time.timeScale = 0.0f;
		InputMngr im = FindObjectOfType<InputMngr>();
		
		
		if(Singletone<GameManager>.instance.getControlMode())
			im.transform.root.FindChild("HUDStandard").gameObject.SetActive(false);				
		else
			im.transform.root.FindChild("HUDPro").gameObject.SetActive(false);
		
		panelPause.SetActive(true);
	}
}
