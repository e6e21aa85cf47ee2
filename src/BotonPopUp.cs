/*
 * Drives the pause popup's buttons. Continue restores the HUD that matches the control mode and
 * resumes the music. Retry reloads the battle, Exit quits through the LevelManager and returns to
 * the main menu, and Combos and Close show or hide panels. Enabling the popup stops the
 * GameManager's music.
 */
using UnityEngine;

public class BotonPopUp : MonoBehaviour
{
	public enum BotonesMenuPause
	{
		eContinue,
		eRetry,
		eExit,
		Combos,
		Close,
	}
	
	public BotonesMenuPause _boton;
	public LevelManager _levelManager;
	public GameManager _gameManager;
	public GameObject CombosPanel;

	void Start()
    {
		// References left empty in the inspector are looked up by tag or by object name.
		if(_levelManager == null)
		{
			_levelManager = GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>();
		}
		
		if(_gameManager == null)
		{
			_gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		}
	}
	
	void OnEnable()
	{
		if (_gameManager == null) 
		{
			_gameManager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		}

		if(_gameManager != null)
		{
			_gameManager.audio.Stop();
		}
	}
	
	void OnPress(bool isDown)
	{
		if(isDown)
			return;
		
		// Combos and Close leave Time.timeScale unchanged, so the game stays paused while those
		// panels are used.
		if(_boton != BotonesMenuPause.Combos && _boton != BotonesMenuPause.Close)
		{
			Time.timeScale = 1.0f;
		}
		
		switch (_boton)
		{
		case BotonesMenuPause.eContinue:
			InputMngr im = FindObjectOfType<InputMngr>();
			// The control mode picks which HUD comes back; ElementoHUD.pause uses the same check
			// to hide it.
			if(Singletone<GameManager>.instance.getControlMode())
				im.transform.root.FindChild("HUDStandard").gameObject.SetActive(true);				
			else
				im.transform.root.FindChild("HUDPro").gameObject.SetActive(true);			
	
			gameObject.transform.parent.gameObject.SetActive(false);
			
			if(_gameManager != null)
			{
				_gameManager.audio.Play();
			}
			break;
			
		case BotonesMenuPause.eRetry:
			Application.LoadLevel((int)GameManager.Escenas.Battle);
			break;
			
		case BotonesMenuPause.eExit:
			_levelManager.QuitGame();
			// Destroy removes only the LevelManager component, not its GameObject.
			Destroy(_levelManager);
			Application.LoadLevel((int)GameManager.Escenas.MainMenu);
			break;
		
		case BotonesMenuPause.Combos:
			CombosPanel.SetActive(true);
			break;
			
		case BotonesMenuPause.Close:
			transform.parent.gameObject.SetActive(false);
			break;
		}
	}
}
