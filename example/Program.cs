using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: sets the menu's choices from the arguments, starts in the loading
/// scene, runs frames of 1/60 s, feeds the input file's key presses and button clicks at their
/// times, stops when the song has ended or the many-miss panel is open, quits and prints what the
/// screens show.
/// </summary>
public static class Program
{
	const float FrameTime = 1 / 60f;
	const float MaxSeconds = 600;

	public static int Main(string[] args)
	{
		List<string> charts = new List<string>();
		string input = null;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--song": MenuGameView.SongID = int.Parse(args[++i]); break;
				case "--level": MenuGameView.LevelMode = int.Parse(args[++i]); break;
				case "--local": MenuGameView.LocalMode = true; break;
				case "--audio": MenuGameView.myClip = new WWW("file://" + Path.GetFullPath(args[++i])); break;
				case "--input": input = args[++i]; break;
				default: charts.Add(args[i]); break;
			}
		}
		if (input == null || charts.Count == 0 || (!MenuGameView.LocalMode && MenuGameView.myClip == null))
		{
			Console.Error.WriteLine("usage: Example [--song N] [--level 0|3|6] (--local | --audio FILE) --input FILE CHART...");
			return 2;
		}
		// The menu screen reads the stored ad delay back, which the gameplay counts down.
		MenuGameView.timeDelayAds = PlayerPrefs.GetFloat("TimeDelayAds");
		Scenes.Register(charts.ToArray());
		Play(File.ReadAllLines(input));
		EngineHost.Quit();
		Print();
		return 0;
	}

	/// <summary>
	/// Each input line: seconds since the start, then "press KEY", "release KEY", "click OBJECT"
	/// or "slide VALUE OBJECT". A click or a slide on an object that isn't shown does nothing.
	/// </summary>
	static void Play(string[] input)
	{
		EngineHost.LoadScene(Scenes.Loading);
		int next = 0;
		for (float time = 0; time < MaxSeconds; time += FrameTime)
		{
			for (; next < input.Length; next++)
			{
				string[] parts = input[next].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length < 3 || parts[0].StartsWith("#"))
				{
					continue;
				}
				if (Scenes.Number(parts[0]) > time)
				{
					break;
				}
				int first = parts[1] == "slide" ? 3 : 2;
				string target = string.Join(" ", parts, first, parts.Length - first);
				if (parts[1] == "click" || parts[1] == "slide")
				{
					GameObject obj = GameObject.Find(target);
					if (obj != null && parts[1] == "click")
					{
						obj.GetComponent<Button>().onClick.Invoke();
					}
					else if (obj != null)
					{
						obj.GetComponent<Slider>().value = Scenes.Number(parts[2]);
					}
				}
				else if (parts[1] == "press")
				{
					EngineHost.Press((KeyCode)Enum.Parse(typeof(KeyCode), target));
				}
				else
				{
					EngineHost.Release((KeyCode)Enum.Parse(typeof(KeyCode), target));
				}
			}
			EngineHost.Frame(FrameTime);
			if (Open(Scenes.ResultPanel) || Open(Scenes.ManyMissPanel))
			{
				return;
			}
		}
	}

	static bool Open(GameObject panel)
	{
		return panel && panel.active;
	}

	static string Shown(string name)
	{
		GameObject obj = GameObject.Find(name);
		return obj == null ? "-" : obj.GetComponent<Text>().text;
	}

	static void Print()
	{
		Console.WriteLine("scene: " + Application.loadedLevelName);
		if (Application.loadedLevelName == Scenes.Loading)
		{
			Console.WriteLine("local song: " + Shown("Local Song Name"));
			return;
		}
		GUIText multiplier = GameObject.Find("GUI Multiplier").guiText;
		Console.WriteLine("score label: " + Shown("Score Label"));
		Console.WriteLine("multiplier: " + multiplier.text + (multiplier.enabled ? "" : " (hidden)"));
		Console.WriteLine("settings: music volume " + GameObject.Find("Guitar").GetComponent<AudioSource>().volume + ", stored MusicVolumeValue " + PlayerPrefs.GetFloat("MusicVolumeValue")
			+ ", VolumeValue " + PlayerPrefs.GetFloat("VolumeValue") + ", vibrate " + (MenuGameView.VibrateStatus ? "on" : "off"));
		Console.WriteLine("panels open: result " + Open(Scenes.ResultPanel) + ", many-miss " + Open(Scenes.ManyMissPanel) + ", options " + Open(Scenes.OptionsPanel));
		if (GameObject.Find("Guitar").GetComponent<GameResult>() != null)
		{
			GameObject panel = Open(Scenes.ManyMissPanel) ? Scenes.ManyMissPanel : Scenes.ResultPanel;
			foreach (string stat in Scenes.StatNames)
			{
				Console.WriteLine("  " + stat.ToLowerInvariant() + ": " + panel.transform.Find(stat).GetComponent<Text>().text);
			}
			Console.WriteLine("many-miss meter: " + GameObject.Find("Many Miss Meter").GetComponent<Slider>().value.ToString("0.00"));
		}
		Console.WriteLine("progress: " + Shown("Progress Label") + "%");
		string key = "BestSong" + MenuGameView.SongID + "_" + new[] { "Easy", "Standard", "Expert" }[MenuGameView.LevelMode / 3] + "Mode";
		Console.WriteLine("best score " + key + ": " + PlayerPrefs.GetFloat(key));
	}
}
