/*
 * Handles one of three buttons on a death-potion popup, chosen by _boton: close and accept death,
 * spend a potion to regenerate, or watch a rewarded video. Enabling any of the three stops the
 * GameManager's audio. Only the video button listens to AdManager.OnVideoEnd, and it stops
 * listening when disabled so a hidden popup never reacts. A finished video grants one potion and
 * 13 gas, uses up one video and asks every UI element to refresh its labels.
 */
using UnityEngine;

public class BotonDeathPotion : MonoBehaviour
{
	
	public enum BotonesPotion {WatchVideo, Close, UsePotion};
	
	public BotonesPotion _boton = BotonesPotion.Close; 
	
	void OnEnable()
	{
		Singletone<GameManager>.instance.audio.Stop();
		if (_boton == BotonesPotion.WatchVideo)
			AdManager.OnVideoEnd += this.VideoEnd;
	}
	
	void OnDisable()
	{
		if (_boton == BotonesPotion.WatchVideo)
			AdManager.OnVideoEnd -= this.VideoEnd;
	}
	
	void VideoEnd()
	{
		switch (Singletone<AdManager>.instance.get_video_state())
		{
			case UnityEngine.Advertisements.ShowResult.Finished:
				Debug.Log("The ad was successfully shown.");
				Singletone<InAppShop>.instance.AddDeathPotion(1);
		        Singletone<InAppShop>.instance.AddGas(13);
		        Singletone<InAppShop>.instance.SustractVideos(1);
		        GameObject.Find("UI Root").BroadcastMessage("TimedUpdateLabel");
                break;
			case UnityEngine.Advertisements.ShowResult.Skipped:
				Debug.Log("The ad was skipped before reaching the end.");
                break;
			case UnityEngine.Advertisements.ShowResult.Failed:
				Debug.LogError("The ad failed to be shown.");
                break;
		}
	}
	
	void OnPress(bool isDown)
	{
		// Acts only on release; the press-down event is ignored.
		if(isDown) return;
		
		switch (_boton)
		{
		case BotonesPotion.WatchVideo:
			if (Singletone<InAppShop>.instance.videos > 0) 
				Singletone<AdManager>.instance.mostrar_video(false);
			break;
		case BotonesPotion.UsePotion:
			if (Singletone<InAppShop>.instance.deathPotion > 0) {
				// Time is set back to normal speed before the player regenerates and the popup's
				// parent is hidden, here and in the close case.
				Time.timeScale = 1.0f;
				Singletone<InAppShop>.instance.SustractDeathPotion(1);
				Singletone<LevelManager>.instance.getPlayer().GetComponent<playerStatus>().SetPlayerRegenerate();
				transform.parent.gameObject.SetActive(false);
			}	
			break;			
		case BotonesPotion.Close:
			Time.timeScale = 1.0F;
			Singletone<LevelManager>.instance.getPlayer().GetComponent<playerStatus>().SetPlayerDeath();
			transform.parent.gameObject.SetActive(false);			
			break;			
		}
	}
	
}
