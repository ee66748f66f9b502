/*
 * End-to-end checks that drive whole scenes through the GameTest helpers. Each test loads a scene
 * with Play, PickLocalSong or EngineHost.LoadScene, advances it in 1/60 s frames, presses keys or
 * clicks buttons found by name, then reads panels, component state or PlayerPrefs. The static
 * MenuGameView fields and the PlayerPrefs folder are reset by the base constructor, and parallel
 * runs are turned off in GameTest because the tests share these statics.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests : GameTest
{
	[Fact]
	public void PlaylistSongPlaysToItsResult()
	{
		// In these tests keys A, S and D act on strings 0, 1 and 2, so the taps hit the notes at 4
		// (perfect at b - 1), 5 (great at b - 1.25) and 6 (perfect), and the note at 7 goes
		// unplayed.
		Play("120\n4 0 0\n5 1 0\n6 2 0\n7 0 0\n");
		Tap(KeyCode.A, 3);
		Tap(KeyCode.S, 3.75f);
		Tap(KeyCode.D, 5);
		Finish();

		Assert.True(Scenes.ResultPanel.activeSelf);
		// The values match 75 percent of four notes, three hits, two perfect, one great, no good,
		// no bad and one miss.
		Assert.Equal(new[] { "1,800", "75", "3", "2", "1", "0", "0", "1" }, Stats(Scenes.ResultPanel));
	}

	[Fact]
	public void LocalSongIsPickedLoadedAndScored()
	{
		// The copy keeps the .wav name, which the local scene accepts, unlike the .ogg case in
		// RuleTests.
		PickLocalSong("mine.wav");
		Assert.Equal(Scenes.Local, Application.loadedLevelName);
		Assert.Equal("mine.wav", OpenLocalSong.namelocalsong);

		Click("Start Button");
		Tap(KeyCode.A, 3);
		Assert.True(Guitar.GetComponent<AudioSource>().isPlaying);
		// PickLocalSong's chart has one note at beat 4, so the tap at 3 is a single perfect worth
		// 500 with a streak of 1.
		Assert.Equal(500, Guitar.GetComponent<GuitarLocalSongGameplay>().GetScore());
		Assert.Equal(1, Guitar.GetComponent<GuitarLocalSongGameplay>().GetMaximumStreak());
	}

	[Fact]
	public void LoadingSceneCyclesTurnsAndLoadsThePlaylist()
	{
		Scenes.Register(Chart("120\n4 0 0\n"));
		EngineHost.LoadScene(Scenes.Loading);
		List<string> shown = new List<string>();
		// Sixty frames is one second, enough for the text to pass through every dot count and wrap
		// back.
		for (int i = 0; i < 60; i++)
		{
			EngineHost.Frame(Step);
			shown.Add(Shown("Loading Text"));
		}
		Assert.Equal(new[] { "Loading", "Loading.", "Loading..", "Loading..." }, shown.Distinct());
		// After the longest text, the plain "Loading" shows again, which proves the cycle
		// restarts.
		Assert.Contains("Loading", shown.SkipWhile(text => text != "Loading..."));
		Assert.Equal(-300, GameObject.Find("Spinner Image").transform.eulerAngles.z);

		// The click sets the state and shows the background at once, but the playlist scene is
		// loaded only on the next frame.
		Click("Play");
		Assert.Equal(MenuGameView.States.Playing, MenuGameView.stateGame);
		Assert.True(GameObject.Find("Loading Background").activeSelf);
		EngineHost.Frame(Step);
		Assert.Equal(Scenes.Playlist, Application.loadedLevelName);
	}

	[Fact]
	public void TooManyMissesEndTheSong()
	{
		// Level 6 starts with three allowed misses, and the meter shows 3 of the cap of 10 as 0.3.
		// The untapped notes at 4, 5 and 6 use up the allowance long before the note at 20.
		Play("120\n4 0 0\n5 0 0\n6 0 0\n20 0 0\n", 6);
		Slider meter = GameObject.Find("Many Miss Meter").GetComponent<Slider>();
		Assert.Equal(0.3f, meter.value, 3);
		Assert.Equal("0", Stats(Scenes.ManyMissPanel)[1]);
		Finish();

		Assert.True(Scenes.ManyMissPanel.activeSelf);
		Assert.False(Scenes.ResultPanel.activeSelf);
		Assert.False(Guitar.GetComponent<SongPlayer>().IsPlaying());
		Assert.Equal(new[] { "0", "0", "0", "0", "0", "0", "0", "3" }, Stats(Scenes.ManyMissPanel));
		Assert.Equal(0, meter.value);
	}

	[Fact]
	public void BestScoreIsKeptPerSongAndMode()
	{
		string chart = "120\n4 0 0\n5 0 0\n";
		// Song 1 registers the chart twice, so it is stored under index 1, and its two notes are
		// spawned as clones.
		Play(chart, 3, 1);
		Assert.Equal(2, EngineHost.scene.Count(obj => obj.name == "Note(Clone)"));
		Tap(KeyCode.A, 3);
		Tap(KeyCode.A, 4);
		Finish();
		EngineHost.Quit();
		// The second run scores only 500, so the best score of 1000 from the first run must
		// survive. The key for song 0 was never written and reads 0.
		Play(chart, 3, 1);
		Tap(KeyCode.A, 3);
		Finish();
		EngineHost.Quit();

		Assert.Equal(1000, PlayerPrefs.GetFloat("BestSong1_StandardMode"));
		Assert.Equal(0, PlayerPrefs.GetFloat("BestSong0_StandardMode"));
	}

	[Fact]
	public void EscapePausesAndResumeGoesOn()
	{
		Play("120\n8 0 0\n");
		RunTo(1);
		// Holding Escape for one frame pauses the song. Over the next 30 frames neither the beat
		// nor the progress label may move.
		EngineHost.Press(KeyCode.Escape);
		Frames(1);
		EngineHost.Release(KeyCode.Escape);
		float beat = Beat;
		string percent = Shown("Progress Label");
		Frames(30);
		Assert.Equal(beat, Beat);
		Assert.Equal(percent, Shown("Progress Label"));
		Assert.True(Scenes.OptionsPanel.activeSelf);

		Click("Resume");
		Frames(30);
		Assert.False(Scenes.OptionsPanel.activeSelf);
		Assert.True(Beat > beat);
		Assert.NotEqual(percent, Shown("Progress Label"));
	}

	[Fact]
	public void PauseButtonOpensTheSettingsWhichAreStored()
	{
		GuitarGameplay game = Play("120\n8 0 0\n");
		RunTo(1);
		Click("Pause Button");
		float beat = Beat;
		string percent = Shown("Progress Label");
		// The music slider sets the guitar's volume straight away. After Quit both slider values
		// are read back from PlayerPrefs.
		GameObject.Find("Music Slider").GetComponent<Slider>().value = 0.25f;
		GameObject.Find("Sound Slider").GetComponent<Slider>().value = 0.5f;
		Assert.Equal(0.25f, Guitar.GetComponent<AudioSource>().volume);
		Click("Vibrate Off");
		Assert.True(MenuGameView.VibrateStatus);
		Assert.True(game.TurnOnVibrate.activeSelf);
		Assert.False(game.TurnOffVibrate.activeSelf);
		Frames(30);
		Assert.Equal(beat, Beat);
		Assert.Equal(percent, Shown("Progress Label"));
		EngineHost.Quit();

		Assert.Equal(0.25f, PlayerPrefs.GetFloat("MusicVolumeValue"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("VolumeValue"));
	}

	[Fact]
	public void HeldNoteAddsSustainScore()
	{
		// The note at 4 is two beats long. Pressing at 3 is a perfect worth 500, and holding until
		// 5.5 adds about 20 for the sustain. The range allows for frame timing.
		GuitarGameplay game = Play("120\n4 0 2\n");
		RunTo(3);
		EngineHost.Press(KeyCode.A);
		RunTo(5.5f);
		EngineHost.Release(KeyCode.A);

		Assert.InRange(game.GetScore(), 518, 522);
	}

	[Fact]
	public void AudioStartsAfterItsDelayAndProgressFollows()
	{
		Play("120\n20 0 0\n");
		AudioSource main = GameObject.Find("AudioMain").GetComponent<AudioSource>();
		// The main audio starts between frames 175 and 185, that is between about 2.92 and 3.08
		// seconds after the first frame.
		Frames(175);
		Assert.False(main.isPlaying);
		Frames(10);
		Assert.True(main.isPlaying);
		Assert.Equal("44", Shown("Progress Label"));

		GameObject sound = new GameObject("Click Sound");
		sound.AddComponent<AudioSource>().clip = new WWW("file://" + Wav).GetAudioClip(false, false);
		sound.AddComponent<PlayaudioBtn>();
		Frames(1);
		Assert.True(sound.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void EffectsAndNoteList()
	{
		Play("120\n4 0 0\n5 0 0\n");
		Tap(KeyCode.A, 3);
		GameObject effect = GameObject.Find("Text Effect(Clone)");
		Assert.Equal("Perfect", effect.GetComponent<Image>().sprite.name);
		GameObject combo = GameObject.Find("Combo Effect(Clone)");
		effect.GetComponent<DestroyImageEff>().DisableGuitext();
		Assert.False(GameObject.Find("GUI Multiplier").guiText.enabled);
		// Both effects still exist 28 frames after the tap and are gone by 32. A destroyed Unity
		// object converts to false.
		Frames(28);
		Assert.True(effect && combo);
		Frames(4);
		Assert.False(effect || combo);

		NoteList list = new GameObject("Notes").AddComponent<NoteList>();
		list.NoteObjects = new List<GameObject>();
		// Adding the same object twice gives two entries, so AddNote keeps duplicates.
		list.AddNote(Guitar);
		list.AddNote(Guitar);
		Assert.Equal(2, list.NoteObjects.Count);
	}
}
