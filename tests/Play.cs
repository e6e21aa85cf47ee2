using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the host's own scenes, on a PlayerPrefs file of the test's own.</summary>
static class Play
{
	public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "fightgame-tests.prefs.json");

	/// <summary>A first run: no saved data.</summary>
	public static void Fresh(int seed = 1)
	{
		File.Delete(PrefsFile);
		Again(seed);
	}

	/// <summary>A new start that keeps what was saved.</summary>
	public static void Again(int seed = 1)
	{
		Engine.Output = TextWriter.Null;
		GameHost.Boot(seed, PrefsFile);
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands) GameHost.Execute(command);
	}

	public static T Find<T>(string name, int nth = 1) { return Engine.FindAll(name)[nth - 1].GetComponent<T>(); }

	public static bool Logged(string text) { return Engine.Lines.Any(l => l.Contains(text)); }

	public static int Count(string text) { return Engine.Lines.Count(l => l.Contains(text)); }

	public static GameObject Player { get { return GameObject.FindWithTag("Player"); } }

	public static GameObject Enemy { get { return GameObject.FindWithTag("Enemy"); } }

	public static InAppShop Shop { get { return Singletone<InAppShop>.instance; } }

	public static AudioSource Music { get { return GameObject.Find("GameManager").GetComponent<AudioSource>(); } }

	/// <summary>From the splash to round 1 of a quick fight, the AI held still so that the test decides.</summary>
	public static void ToRoundOne(int seed = 1, bool holdEnemy = true)
	{
		Fresh(seed);
		StartRoundOne(holdEnemy);
	}

	/// <summary>From the splash to round 1 of a quick fight, on what was saved.</summary>
	public static void StartRoundOne(bool holdEnemy = true)
	{
		Do("wait 3", "press QuickGame", "wait 1", "press Continue", "wait 6");
		if (holdEnemy) Enemy.GetComponent<AiMecanimScript>().enabled = false;
	}

	public static void PlaceEnemy(float distance)
	{
		Player.transform.position = new Vector3(0, 0, 0);
		Enemy.transform.position = new Vector3(0, 0, distance);
		Enemy.GetComponent<AiMecanimScript>().isCovered = false;
	}
}
