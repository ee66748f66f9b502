using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a folder of its own for the PlayerPrefs and the music, the menu's defaults, and
/// the example's scenes, driven with the host's frame, key and click calls.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected const float Step = 1 / 60f;
	protected static readonly string Wav = Path.Combine(AppContext.BaseDirectory, "silence.wav");
	protected readonly string Folder = Directory.CreateTempSubdirectory("guitar").FullName;
	protected readonly string Music;

	protected GameTest()
	{
		Music = Directory.CreateDirectory(Path.Combine(Folder, "Music")).FullName;
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
		Environment.SetEnvironmentVariable("XDG_MUSIC_DIR", Music);
		MenuGameView.LevelMode = MenuGameView.SongID = 0;
		MenuGameView.LocalMode = MenuGameView.VibrateStatus = false;
		MenuGameView.timeDelayAds = 0;
		MenuGameView.stateGame = MenuGameView.States.Menu;
		MenuGameView.myClip = new WWW("file://" + Wav);
	}

	public void Dispose()
	{
		EngineHost.Quit();
	}

	protected string Chart(string text)
	{
		string path = Path.Combine(Folder, Guid.NewGuid() + ".chart");
		File.WriteAllText(path, text);
		return path;
	}

	/// <summary>
	/// Loads the playlist scene with the chart as song 0 up to song; MainMenu starts it on the
	/// first frame.
	/// </summary>
	protected GuitarGameplay Play(string chart, int level = 0, int song = 0)
	{
		MenuGameView.LevelMode = level;
		MenuGameView.SongID = song;
		Scenes.Register(Enumerable.Repeat(Chart(chart), song + 1).ToArray());
		EngineHost.LoadScene(Scenes.Playlist);
		EngineHost.Frame(Step);
		return Guitar.GetComponent<GuitarGameplay>();
	}

	/// <summary>
	/// Puts the sample song in the music folder under the name, then picks it and clicks play in
	/// the loading scene of local mode. An empty name leaves the folder empty, null removes it.
	/// </summary>
	protected void PickLocalSong(string fileName)
	{
		if (fileName == null)
		{
			Directory.Delete(Music);
		}
		else if (fileName != "")
		{
			File.Copy(Wav, Path.Combine(Music, fileName));
		}
		MenuGameView.LocalMode = true;
		Scenes.Register(Chart("120\n4 0 0\n"));
		EngineHost.LoadScene(Scenes.Loading);
		Click("Pick Local Song");
		Click("Play");
		Frames(2);
	}

	protected static GameObject Guitar { get { return GameObject.Find("Guitar"); } }

	protected static float Beat { get { return Guitar.GetComponent<SongPlayer>().GetCurrentBeat(false); } }

	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			EngineHost.Frame(Step);
		}
	}

	protected static void RunTo(float beat)
	{
		for (int i = 0; i < 5000 && Beat < beat; i++)
		{
			EngineHost.Frame(Step);
		}
	}

	/// <summary>
	/// Presses the key for one frame once the song has reached the beat. A note at beat b is
	/// perfect from b - 1, great from b - 1.25, good from b - 1.45 and bad from b - 1.62.
	/// </summary>
	protected static void Tap(KeyCode key, float beat)
	{
		RunTo(beat);
		EngineHost.Press(key);
		EngineHost.Frame(Step);
		EngineHost.Release(key);
	}

	protected static void Finish()
	{
		for (int i = 0; i < 5000 && !Scenes.ResultPanel.activeSelf && !Scenes.ManyMissPanel.activeSelf; i++)
		{
			EngineHost.Frame(Step);
		}
	}

	protected static void Click(string button)
	{
		GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
	}

	protected static string Shown(string name)
	{
		return GameObject.Find(name).GetComponent<Text>().text;
	}

	protected static string[] Stats(GameObject panel)
	{
		return Scenes.StatNames.Select(stat => panel.transform.Find(stat).GetComponent<Text>().text).ToArray();
	}
}
