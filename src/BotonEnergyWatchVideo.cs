/*
 * Button that plays a rewarded video to recharge energy: while enabled it listens to
 * AdManager.OnVideoEnd, and a finished video adds 13 gas, uses one video and refreshes UI labels.
 */
using UnityEngine;
using System.Collections;

public class BotonEnergyWatchVideo : MonoBehaviour
{		
	
	void OnEnable()
	{
			AdManager.OnVideoEnd += this.VideoEnd;
	}
	
	void OnDisable()
	{
			AdManager.OnVideoEnd -= this.VideoEnd;
	}
	
	void VideoEnd()
	{
		switch (Singletone<AdManager>.instance.get_video_state())
		{
			case UnityEngine.Advertisements.ShowResult.Finished:
				Debug.Log("The ad was successfully shown.");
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
		if(isDown) return;
		if (Singletone<InAppShop>.instance.videos > 0) 
			Singletone<AdManager>.instance.mostrar_video(false);
	    // The popup closes one second later whether or not a video started, since the coroutine
	    // runs even when no videos remain.
	    StartCoroutine("ClosePopup");
	}
    private IEnumerator ClosePopup ()
    {
    // WaitForSeconds runs on scaled time, so this delay stretches if timeScale is lowered.
    yield return new WaitForSeconds(1);
    Singletone<InAppShop>.instance.videoForRechargeEnergy = false;	
	transform.parent.gameObject.SetActive(false);
    }
}
