/*
 * Lets the player switch between two controller modes kept in GameManager's control mode flag.
 * Each mode has two background objects, and the one that shows background 2 marks the current
 * choice. Start mirrors the stored flag, pressedLeft stores false and pressedRight stores true,
 * and each press swaps all four backgrounds before saving. pressedBack returns to the main menu.
 */
using UnityEngine;

public class OptionManager : MonoBehaviour , IManager	
{
	
	public UIButton _proController;
	public UIButton _standardController;
	public GameObject _proControllerBackground1;
	public GameObject _standardControllerBackground1;
	public GameObject _proControllerBackground2;
	public GameObject _standardControllerBackground2;
	
	void Start ()
	{
		if (Singletone<GameManager>.instance.getControlMode ())
		{
			_proControllerBackground1.SetActive(false);
			_proControllerBackground2.SetActive(true);
			_standardControllerBackground1.SetActive(true);
			_standardControllerBackground2.SetActive(false);
		}
		else
		{
			_proControllerBackground1.SetActive(true);
			_proControllerBackground2.SetActive(false);
			_standardControllerBackground1.SetActive(false);
			_standardControllerBackground2.SetActive(true);
		}
	}
	
	public void pressedLeft (int value = 0)
	{
		_proControllerBackground1.SetActive(true);
		_proControllerBackground2.SetActive(false);
		_standardControllerBackground1.SetActive(false);
		_standardControllerBackground2.SetActive(true);
		Singletone<GameManager>.instance.setControlMode (false);
	}

	public void pressedRight (int value = 0)
	{
		_proControllerBackground1.SetActive(false);
		_proControllerBackground2.SetActive(true);
		_standardControllerBackground1.SetActive(true);
		_standardControllerBackground2.SetActive(false);
		Singletone<GameManager>.instance.setControlMode (true);
	}

	/// <summary>
	/// Has no body, so continue does nothing on this screen.
	/// </summary>
	public void pressedContinue ()
	{
	}

	public void pressedBack ()
	{
		Application.LoadLevel((int)GameManager.Escenas.MainMenu);
	}	
}
