/*
 * Scene controller whose loading label is hidden at Start; only pressedBack does anything, showing
 * the label and then loading the main menu scene.
 */
using UnityEngine;

public class InAppManager : MonoBehaviour, IManager
{
	public UILabel loadingLbl;

	private void Start()
	{
		loadingLbl.gameObject.SetActive(false);
	}

	private void ShowLoadingMsg()
	{
		loadingLbl.gameObject.SetActive(true);
	}

	public void pressedLeft(int value = 0)
	{
	}

	public void pressedRight(int value = 0)
	{
	}

	public void pressedContinue()
	{
	}

	private void LoadBattleLevel()
	{
	}

	public void pressedBack()
	{
		ShowLoadingMsg();
		Application.LoadLevel((int)GameManager.Escenas.MainMenu);
	}
}
