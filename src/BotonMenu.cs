/*
 * Handles the menu buttons: the inspector value _boton decides what a release does, from loading a
 * scene or paging through the camera's IManager to opening Google Play leaderboards and
 * achievements, opening store pages or resetting data. Start caches the IManager on the main
 * camera, relabels the next-battle button and asks for the results-screen video ad. OnPress shows
 * an interstitial on every scene except Results and then dispatches on _boton.
 */
using UnityEngine;

public class BotonMenu : MonoBehaviour
{
	public enum Botones
	{
		eSelectBattle,
		eChampionship,
		eOpciones,
		eIrAEscena,
		eLeft,
		eRight,
		eContinue,
		eBack,
		eResetSaveData,
		eNextBattle,
		Leaderboard,
		Achievements,
		MoreGames,
		Pro,
		Reset,
	}
	
	/// <summary>
	/// Chosen in the inspector; selects both the setup in Start and the action in OnPress.
	/// </summary>
	public Botones _boton;
	/// <summary>
	/// Target scene, read only by the eIrAEscena case.
	/// </summary>
	public GameManager.Escenas _indiceDeEscenaAIr;
	
	/// <summary>
	/// Found on the main camera in Start; the arrow, continue, back and next-battle buttons call
	/// into it, so the main camera must carry a component implementing IManager.
	/// </summary>
	private IManager _cam;
	
	//==================================================================
	// Called from leaderboards button in menu
	public void LoadLeaderBoardsUI()
	{
		Singletone<ConnectGooglePlay>.instance.ShowLeaderBoardsUI();
	}

	//==================================================================
	// Called from achievements button in menu
	public void LoadAchivmentsUI()
	{
		Singletone<ConnectGooglePlay>.instance.ShowAchivmentsUI();
	}
	
	void Start()
	{
		_cam = (IManager)Camera.main.gameObject.GetComponent(typeof(IManager));
		
		int levelId;
		
		switch(_boton)
		{
			case Botones.eNextBattle:
				// Converts the two characters at index 10 of the enemy's name to an integer;
				// Substring throws if the name is shorter than 12 characters, and Convert.ToInt32
				// throws if those characters are not a number.
				levelId = System.Convert.ToInt32(Singletone<LevelManager>.instance.getEnemy().name.Substring(10,2));
				
				if(Singletone<GameManager>.instance.isQuickFight())
				{
					this.GetComponentInChildren<UILabel>().text = "random\nfight";
				}
				
				break;
		}
		
		// Only the result screen's Continue button requests the video ad, and the result screen
		// never shows the interstitial on release.
		if(Application.loadedLevel == (int)GameManager.Escenas.Results && _boton == Botones.eContinue){
				
				Singletone<AdManager>.instance.mostrar_video(false);
		}
	}
	
	void OnPress(bool isDown)
	{
		// Only the release acts.
		if(isDown)
			return;

		if(Application.loadedLevel != (int)GameManager.Escenas.Results){
			Singletone<AdManager>.instance.mostrar_interstitial();
		}
		
		switch(_boton)
		{
	
		case Botones.eIrAEscena:
			// The mode flag is set before loading because Championship is redirected below to the
			// same QuickGame scene that quick match loads.
			if(_indiceDeEscenaAIr == GameManager.Escenas.Championship)
			{		
				Singletone<GameManager>.instance.setModeGame(false);// Championship
			}
			else if(_indiceDeEscenaAIr == GameManager.Escenas.QuickGame)
			{
			 	Singletone<GameManager>.instance.setModeGame(true);// QUICK MATCH
			}
			
			// Asks the camera object to show its loading message before the load starts.
			Camera.main.gameObject.SendMessage("ShowLoadingMsg");
			
			if(_indiceDeEscenaAIr == GameManager.Escenas.Championship)
			{
				_indiceDeEscenaAIr = GameManager.Escenas.QuickGame;
			}

			Application.LoadLevel((int)_indiceDeEscenaAIr);
			break;
		

		case Botones.eLeft:			
			_cam.pressedLeft(0);
			break;
		
		case Botones.eRight:
			_cam.pressedRight(0);
			break;
			
		case Botones.eContinue:
			_cam.pressedContinue();
			break;
		
		case Botones.eBack:
			// Shows the loading label, if the scene has one, before going back.
			if(GameObject.Find("LoadingLabel") != null)
			{
				GameObject.Find("LoadingLabel").GetComponent<UILabel>().enabled = true;
			}

			_cam.pressedBack();
			break;
			
		case Botones.eResetSaveData:
			Singletone<GameManager>.instance.resetSaveData();
			break;
			
		case Botones.eNextBattle:
			_cam.pressedRight(0);
			break;
			
		case Botones.Leaderboard:
			LoadLeaderBoardsUI();
			break;
			
		case Botones.Achievements:
			LoadAchivmentsUI();
			break;
			
		case Botones.MoreGames:
			Application.OpenURL("https://play.google.com/store/apps/developer?id=Mitato");
			break;
		
		case Botones.Pro:
			Application.OpenURL("https://play.google.com/store/apps/details?id=net.mitato.xtremefightinggame");
			break;
		
		case Botones.Reset:
			Singletone<InAppShop>.instance.ResetAll();
			break;
		}
	}
}
