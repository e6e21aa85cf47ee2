/*
 * Hides the loading label at Start; ShowLoadingMsg shows it again.
 */
using UnityEngine;

public class MainMenuManager : MonoBehaviour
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
}
