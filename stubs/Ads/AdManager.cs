// Stand-in for the ad service. Nothing is shown: an interstitial is a printed line, and a rewarded
// video plays at once to its end (state Finished), then OnVideoEnd is raised. The ad type (and so
// the banner layout) comes from the defaultAd setting.
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : Singletone<AdManager>
{
	public enum default_ad { StartApp, Pro }

	public static event Action OnVideoEnd;

	public default_ad defaultAd = default_ad.StartApp;
	private ShowResult videoState = ShowResult.Failed;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void mostrar_interstitial()
	{
		Debug.Log("[ads] interstitial shown");
	}

	public void mostrar_video(bool rewarded)
	{
		Debug.Log("[ads] video shown to the end");
		videoState = ShowResult.Finished;
		if (OnVideoEnd != null) OnVideoEnd();
	}

	public ShowResult get_video_state() { return videoState; }

	public default_ad get_default_ads() { return defaultAd; }
}
