// Stand-in for the leaderboard and achievement services: always signed in; submitted scores and
// unlocked achievements are kept in memory and printed, and the two "show" screens print what is
// held.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class GooglePlayConnection
{
	public static bool CheckState() { return true; }
}

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour, new()
{
	private static T cached;

	public static T instance
	{
		get
		{
			if (cached == null) cached = FindObjectOfType<T>();
			if (cached == null)
			{
				GameObject holder = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(holder);
				cached = holder.AddComponent<T>();
			}
			return cached;
		}
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public readonly Dictionary<string, int> scores = new Dictionary<string, int>();
	public readonly List<string> achievements = new List<string>();

	/// <summary>
	/// The last score sent to a board replaces the one held, even when it is lower, whereas a Play
	/// Games leaderboard keeps the player's best score.
	/// </summary>
	public void SubmitScore(string leaderboardId, int score)
	{
		scores[leaderboardId] = score;
		Debug.Log("[play services] score " + score + " submitted to " + leaderboardId);
	}

	public void UnlockAchievement(string achievementId)
	{
		if (!achievements.Contains(achievementId)) achievements.Add(achievementId);
		Debug.Log("[play services] achievement unlocked: " + achievementId);
	}
}

public class ConnectGooglePlay : Singletone<ConnectGooglePlay>
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void ShowLeaderBoardsUI()
	{
		Dictionary<string, int> scores = SA_Singleton<GooglePlayManager>.instance.scores;
		Debug.Log("[play services] leaderboards: " + (scores.Count == 0 ? "no scores" : string.Join(", ", scores.Select(s => s.Key + " = " + s.Value))));
	}

	public void ShowAchivmentsUI()
	{
		List<string> unlocked = SA_Singleton<GooglePlayManager>.instance.achievements;
		Debug.Log("[play services] achievements: " + (unlocked.Count == 0 ? "none unlocked" : string.Join(", ", unlocked)));
	}
}
