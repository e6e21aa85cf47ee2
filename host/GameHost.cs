// The start: builds the prefabs, registers the scenes, loads scene 0 and carries out the typed
// commands (press, slide, stick, touch, release, wait, show, scene, quit).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Host
{
	public static class GameHost
	{
		/// <summary>
		/// The axis set by the stick command. Wait copies it into every live EasyJoystick before
		/// each frame, so it holds until the next stick command or Boot sets it back to zero.
		/// </summary>
		static Vector2 stickAxis;

		/// <summary>A new start: everything cleared, PlayerPrefs read from the given file when one is given.</summary>
		public static void Boot(int seed, string prefsFile = null)
		{
			// Engine is reset before anything else. Register must come before LoadScene(0),
			// because every scene builder reads the Prefabs instance that Register stores.
			Engine.Reset(seed);
			if (prefsFile != null) PlayerPrefs.path = prefsFile;
			stickAxis = new Vector2(0, 0);
			Scenes.Register(new Prefabs());
			Engine.LoadScene(0);
		}

		/// <summary>
		/// Invariant culture, so "0.5" reads the same whatever the machine's locale is.
		/// </summary>
		static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

		/// <summary>Carries out one command line; false for quit.</summary>
		public static bool Execute(string line)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines starting with '#' are skipped and keep the command loop
			// running.
			if (words.Length == 0 || words[0].StartsWith("#")) return true;
			try
			{
				switch (words[0])
				{
					case "press":
						// A finger needs a frame on the screen before and after a tap.
						Wait(Engine.FrameStep);
						// The optional third word is a 1-based index among the active objects with
						// that name. "press Close 2" skips one match and takes the second; 0 or a
						// negative number becomes a Skip of zero or less, which takes the first.
						int nth = words.Length > 2 ? int.Parse(words[2]) : 1;
						GameObject target = Engine.FindAll(words[1]).Skip(nth - 1).FirstOrDefault();
						Engine.Print(target == null ? "[touch] no active " + words[1] + " to press"
							: Engine.Tap(target) ? "[touch] pressed " + words[1] : "[touch] " + words[1] + " does not take touches now");
						Wait(Engine.FrameStep);
						break;
					case "slide":
						UISlider slider = Engine.FindAll(words[1]).Select(g => g.GetComponent<UISlider>()).FirstOrDefault(s => s != null);
						if (slider == null) Engine.Print("[touch] no slider " + words[1]);
						else slider.value = Number(words[2]);
						break;
					case "stick":
						stickAxis = new Vector2(Number(words[1]), Number(words[2]));
						break;
					case "touch":
					case "release":
						// Every match with an EasyButton is set: touch makes isTouched true and
						// release makes it false. The button stays held across later waits until
						// it is released.
						var fightButtons = Engine.FindAll(words[1]).Select(g => g.GetComponent<EasyButton>()).Where(b => b != null).ToList();
						if (fightButtons.Count == 0) Engine.Print("[touch] no fight button " + words[1]);
						foreach (EasyButton b in fightButtons) b.isTouched = words[0] == "touch";
						break;
					case "wait":
						Wait(Number(words[1]));
						break;
					case "show":
						Engine.Print(Show());
						break;
					case "scene":
						Engine.LoadScene(int.Parse(words[1]));
						break;
					case "quit":
						return false;
					default:
						Engine.Print("[host] unknown command: " + words[0]);
						break;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Engine.Print("[host] cannot read: " + line);
			}
			return true;
		}

		public static void Wait(float seconds)
		{
			// The seconds are rounded to whole frames, so a wait shorter than about half a
			// FrameStep runs no frame, and a negative wait also runs none.
			int frames = (int)Math.Round(seconds / Engine.FrameStep);
			for (int i = 0; i < frames; i++)
			{
				foreach (GameObject go in Engine.LiveObjects())
					if (go.GetComponent<EasyJoystick>() is EasyJoystick stick) stick.JoystickAxis = stickAxis;
				Engine.Step();
			}
		}

		/// <summary>The loaded scene and what each active object shows.</summary>
		public static string Show()
		{
			StringBuilder text = new StringBuilder("[show] scene " + Application.loadedLevel);
			// Only objects with no parent start a walk; Describe goes down through the children
			// from there.
			foreach (GameObject root in Engine.LiveObjects().Where(g => g.transform.parent == null))
				Describe(root, 1, text);
			GameObject gm = GameObject.Find("GameManager");
			// Music is reported only when the object named GameManager has an AudioSource that is
			// playing.
			AudioSource music = gm != null ? gm.GetComponent<AudioSource>() : null;
			text.Append("\n  music: " + (music != null && music.isPlaying ? music.clip.name : "none") + ", volume " + AudioListener.volume.ToString("0.00", CultureInfo.InvariantCulture));
			return text.ToString();
		}

		static void Describe(GameObject go, int depth, StringBuilder text)
		{
			// An inactive object is skipped together with its whole subtree.
			if (!go.activeSelf) return;
			string shown = "";
			// A label's line breaks are printed as \n so each object stays on one output line.
			if (go.GetComponent<UILabel>() is UILabel label && label.enabled) shown += " \"" + label.text.Replace("\n", "\\n") + "\"" + (label.color.ToString() == "red" ? " (red)" : "");
			if (go.GetComponent<UISprite>() is UISprite sprite && sprite.enabled && sprite.spriteName != go.name)
				shown += " [" + sprite.spriteName + "]" + (sprite.fillAmount < 1f ? " " + (sprite.fillAmount * 100f).ToString("0") + "%" : "");
			if (go.GetComponent<UISlider>() is UISlider slider) shown += " value " + slider.value.ToString("0.00", CultureInfo.InvariantCulture);
			if (go.GetComponent<UIButton>() is UIButton button && !button.isEnabled) shown += " (off)";
			if (go.name.EndsWith("Panel") || go.name.EndsWith("Popup")) shown += " (open)";
			if (go.tag == "Player" || go.tag == "Enemy")
				shown += " at " + go.transform.position;
			// An object is printed only if it had something to show. Its children are still walked
			// either way, one level deeper, two spaces per level.
			if (shown.Length > 0) text.Append("\n" + new string(' ', depth * 2) + go.name + shown);
			foreach (Transform child in go.transform) Describe(child.gameObject, depth + 1, text);
		}
	}
}
