/*
 * Builds the game's three scenes as object trees for the engine host, with no art. Register gives
 * EngineHost one builder per scene name, and each builder runs only when its scene loads, so chart
 * files are read then. The loading scene's Play button calls the loader's loadScene2 in LocalMode
 * and its loadScene otherwise. The two gameplay builders put their scripts on one "Guitar" object
 * and then call BuildCommon, which sets the gameplay script's HUD, options, prefab and effect
 * fields. BuildCommon also stores the result, many-miss and options panels in static fields, which
 * Program reads between frames.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects as the scene files would, with the values set in the editor. Art
/// is left blank.
/// </summary>
public static class Scenes
{
	public const string Loading = "Loading";
	public const string Playlist = "GuitarPlaylist";
	public const string Local = "GuitarUnity";

	/// <summary>
	/// BuildCommon sets these on each gameplay scene load, so they are null before that. After
	/// another scene loads they still point at destroyed objects, which test false through Object's
	/// bool conversion.
	/// </summary>
	public static GameObject ResultPanel, ManyMissPanel, OptionsPanel;

	/// <summary>
	/// The order matters: BuildPlaylist maps index 0 to 7 onto the result and many-miss fields.
	/// Program looks each name up as a child of a panel.
	/// </summary>
	public static readonly string[] StatNames = { "Score", "Hit Rate", "Combo", "Perfect", "Great", "Good", "Bad", "Miss" };

	/// <summary>
	/// The playlist scene plays the charts in order; the local scene plays the first.
	/// </summary>
	public static void Register(params string[] chartFiles)
	{
		// Registering runs no builder yet. The lambdas below read their chart files again on each
		// load of their scene.
		EngineHost.RegisterScene(Loading, BuildLoading);
		EngineHost.RegisterScene(Playlist, () => BuildPlaylist(chartFiles.Select(ReadChart).ToArray()));
		// The local scene plays only the first chart. Program refuses to start without at least
		// one chart.
		EngineHost.RegisterScene(Local, () => BuildLocal(ReadChart(chartFiles[0])));
	}

	/// <summary>
	/// A chart file: the BPM, then one note a line: beat, string (0 to 2), length in beats.
	/// </summary>
	public static SongData ReadChart(string path)
	{
		// The first line must be the BPM, or Number throws.
		string[] lines = File.ReadAllLines(path);
		SongData song = new SongData { BeatsPerMinute = Number(lines[0]) };
		foreach (string line in lines.Skip(1))
		{
			string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			// Any line without exactly three fields is skipped, such as a blank line. Notes stay
			// in file order, and SongPlayer takes the list's last entry as the song's end.
			if (parts.Length == 3)
			{
				song.Notes.Add(new Note { Time = Number(parts[0]), StringIndex = int.Parse(parts[1]), Length = Number(parts[2]) });
			}
		}
		return song;
	}

	public static float Number(string text)
	{
		// The invariant culture reads a dot as the decimal point whatever the machine's locale, so
		// "1.5" is one and a half everywhere.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static GameObject Make(string name, GameObject parent = null)
	{
		// The GameObject constructor adds the object to the loaded scene's list.
		GameObject obj = new GameObject(name);
		obj.transform.parent = parent == null ? null : parent.transform;
		return obj;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component, new()
	{
		return Make(name, parent).AddComponent<T>();
	}

	static void BuildLoading()
	{
		// Every AddComponent here runs while EngineHost is loading, so Awake is held back until
		// the build ends. That means the fields set after each AddComponent are in place when the
		// scripts wake.
		LoadingScene loader = Add<LoadingScene>("Loading");
		loader.levelToLoad = Playlist;
		loader.levelToLoad2 = Local;
		loader.backGround = Make("Loading Background");
		loader.backGround.SetActive(false);
		LoadingText loading = Add<LoadingText>("Loading Text");
		loading.loading = loading.gameObject.AddComponent<Text>();
		loading.TextArray = new[] { "Loading", "Loading.", "Loading..", "Loading..." };
		Add<RotateImage>("Spinner").LoadingBg = Make("Spinner Image");
		Button play = Add<Button>("Play");
		// The local-song objects exist only in LocalMode. Otherwise Program prints "-" for "Local
		// Song Name". The chained assignment gives the picker and the loader one shared Text.
		if (MenuGameView.LocalMode)
		{
			OpenLocalSong local = Add<OpenLocalSong>("Local Song");
			local.NameLocalSong = loader.NameSong = Add<Text>("Local Song Name");
			local.ClickLocalSong = Add<Button>("Pick Local Song");
			play.onClick.AddListener(loader.loadScene2);
		}
		else
		{
			play.onClick.AddListener(loader.loadScene);
		}
	}

	static void BuildPlaylist(SongData[] songs)
	{
		GameObject guitar = Make("Guitar");
		guitar.AddComponent<AudioSource>();
		GuitarGameplay game = guitar.AddComponent<GuitarGameplay>();
		game.Playlist = songs;
		guitar.AddComponent<SongPlayer>();
		guitar.AddComponent<ControlInput>();
		guitar.AddComponent<MainMenu>();
		guitar.AddComponent<EndOfSongMenu>();
		GameResult result = guitar.AddComponent<GameResult>();
		ManyMissManager manyMiss = guitar.AddComponent<ManyMissManager>();
		Make("AudioMain").AddComponent<AudioSource>().gameObject.AddComponent<PlayMainAudio>();
		// BuildCommon has to run before Stats, because it creates the two panels that the stat
		// texts go into.
		BuildCommon(game, guitar);
		Text[] r = Stats(ResultPanel), m = Stats(ManyMissPanel);
		result.Scores = r[0]; result.HitRates = r[1]; result.Combos = r[2]; result.Perfects = r[3];
		result.Greats = r[4]; result.Goods = r[5]; result.Bads = r[6]; result.Misses = r[7];
		manyMiss.Score = m[0]; manyMiss.HitRate = m[1]; manyMiss.Combo = m[2]; manyMiss.Perfect = m[3];
		manyMiss.Great = m[4]; manyMiss.Good = m[5]; manyMiss.Bad = m[6]; manyMiss.Miss = m[7];
		Slider meter = Add<Slider>("Many Miss Meter");
		meter.gameObject.AddComponent<ManyMissSlider>().manyMissSlider = meter;
	}

	static void BuildLocal(SongData song)
	{
		GameObject guitar = Make("Guitar");
		guitar.AddComponent<AudioSource>();
		GuitarLocalSongGameplay game = guitar.AddComponent<GuitarLocalSongGameplay>();
		// Here the chart goes straight to SongPlayer, while the playlist scene hands its charts to
		// the gameplay script.
		guitar.AddComponent<SongPlayer>().Song = song;
		guitar.AddComponent<ControlInput>();
		guitar.AddComponent<EndOfSongMenu>();
		BuildCommon(game, guitar);
		// In the local scene play begins only when this button is clicked, so the input file must
		// click "Start Button".
		Add<Button>("Start Button").onClick.AddListener(() => game.StartPlaying(0));
	}

	static Text[] Stats(GameObject panel)
	{
		// These are children of the panel, so they stay inactive in the hierarchy, and hidden from
		// GameObject.Find, while the panel is closed.
		return StatNames.Select(name => Add<Text>(name, panel)).ToArray();
	}

	/// <summary>
	/// What both gameplay scenes hold beside the gameplay class, whose fields are set here.
	/// </summary>
	static void BuildCommon(dynamic game, GameObject guitar)
	{
		// The gameplay script is typed dynamic so that both gameplay classes can be filled by the
		// same code. A member they lack fails at run time, when the scene loads.
		Make("Guitar Neck", guitar).AddComponent<Renderer>();
		// The colors and keys line up by string index: string 0 gets green and A, 1 gets red and
		// S, and 2 gets yellow and D, matching ControlInput's "StringButton" plus index plus one.
		Color[] colors = { new Color(0, 1, 0, 1), new Color(1, 0, 0, 1), new Color(1, 1, 0, 1) };
		KeyCode[] keys = { KeyCode.A, KeyCode.S, KeyCode.D };
		for (int i = 0; i < 3; i++)
		{
			StringButton button = Add<StringButton>("StringButton" + (i + 1));
			button.Color = colors[i];
			button.Key = keys[i];
			foreach (string part in new[] { "Paddle", "Socket", "KeyCode Label" })
			{
				Make(part, button.gameObject).AddComponent<Renderer>();
			}
			Add<ParticleSystem>("Flame", button.gameObject);
			Add<ParticleSystem>("RingRing", button.gameObject);
		}
		Add<GUIText>("GUI Text");
		Add<GUIText>("GUI Multiplier");
		Make("GamePlay");
		game.hud = Add<Renderer>("Hud").gameObject;
		game.Scorelb = Add<Text>("Score Label");
		game.ResultGui = ResultPanel = Make("Result Panel");
		game.ManyMissGui = ManyMissPanel = Make("Many Miss Panel");
		Slider progress = Add<Slider>("Progress");
		AudioSlider audioSlider = progress.gameObject.AddComponent<AudioSlider>();
		audioSlider.audioSlider = progress;
		audioSlider.percentTxt = Add<Text>("Progress Label");
		game.Audioslider = progress.gameObject;

		GameObject options = OptionsPanel = Make("Options Panel");
		Slider sound = game.SoundSlider = Add<Slider>("Sound Slider", options);
		Slider music = game.MusicSlider = Add<Slider>("Music Slider", options);
		// The slider's new value is dropped, because these handlers take no argument. The Slider
		// stub fires only when the clamped value changes.
		sound.onValueChanged.AddListener(value => game.SetVolume());
		music.onValueChanged.AddListener(value => game.SetMusicVolume());
		Button vibrateOn = Add<Button>("Vibrate On", options), vibrateOff = Add<Button>("Vibrate Off", options);
		vibrateOn.onClick.AddListener(() => game.SetVibratePlay());
		vibrateOff.onClick.AddListener(() => game.SetVibratePlay());
		game.TurnOnVibrate = vibrateOn.gameObject;
		game.TurnOffVibrate = vibrateOff.gameObject;
		// Listeners run in the order they were added: the song clock resumes, then the progress
		// slider, then the gameplay's RevertPaused, and last the panel closes.
		Button resume = Add<Button>("Resume", options);
		resume.onClick.AddListener(guitar.GetComponent<SongPlayer>().Play);
		resume.onClick.AddListener(audioSlider.resumeSlider);
		resume.onClick.AddListener(() => game.RevertPaused());
		resume.onClick.AddListener(() => options.SetActive(false));
		OpenOptions pause = Add<OpenOptions>("Pause Button");
		pause.optionsPanel = options;
		Button pauseButton = pause.gameObject.AddComponent<Button>();
		// Pausing mirrors resuming: clock, slider, then opening the options panel.
		pauseButton.onClick.AddListener(guitar.GetComponent<SongPlayer>().Pause);
		pauseButton.onClick.AddListener(audioSlider.pauseSlider);
		pauseButton.onClick.AddListener(pause.openOption);
		game.PauseButton = pause.gameObject;
		// The panels are hidden only after their children exist. Until one is shown, Program's
		// Open reports it closed.
		foreach (GameObject panel in new[] { ResultPanel, ManyMissPanel, options })
		{
			panel.SetActive(false);
		}

		GameObject note = Make("Note");
		note.AddComponent<Renderer>();
		// MakePrefab takes the note out of the scene list, so it gets no Start or Update and Find
		// skips it. Only the clones that the gameplay instantiates take part.
		game.NotePrefab = Prefab(note);
		game.textEff = Effect("Text Effect");
		game.comboEff = Effect("Combo Effect");
		// The sprites carry names only.
		game.imageEFF = new[] { new Sprite { name = "Miss" }, new Sprite { name = "Bad" }, new Sprite { name = "Good" }, new Sprite { name = "Great" }, new Sprite { name = "Perfect" } };
		game.comboEFF = new Sprite { name = "Combo" };
	}

	static GameObject Effect(string name)
	{
		GameObject effect = Make(name);
		effect.AddComponent<Image>();
		effect.AddComponent<DestroyImageEff>();
		// Each effect clone ends itself through EffectClip, which sends DestroyImage half a second
		// after its Start.
		effect.AddComponent<EffectClip>();
		return Prefab(effect);
	}

	static GameObject Prefab(GameObject obj)
	{
		// The same object is returned so that callers can assign it in one expression.
		EngineHost.MakePrefab(obj);
		return obj;
	}
}
