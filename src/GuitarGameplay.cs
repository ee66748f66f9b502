/*
 * Runs a three-string rhythm game round: it spawns one note object per song note, slides each note
 * down the neck from the player's current beat, grades presses by how far along the neck the note
 * is, and keeps score, streak, multiplier and a per-difficulty life counter. Update drives this
 * once per frame while the SongPlayer plays, clearing the per-string hit flags before moving and
 * judging notes. NoteObjects is indexed in step with Player.Song.Notes, and Colors must be filled
 * before notes are created because notes and trails take their colour from it. Running out of
 * lives or reaching the song end shows an end panel, and best scores are kept in PlayerPrefs per
 * song and difficulty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using DG.Tweening;
using UnityEngine.UI;
public class GuitarGameplay : MonoBehaviour
{
	
	/// <summary>
	/// Prefab spawned by creatImagaEffect for each grading popup (miss, bad, good, great, perfect).
	/// </summary>
	public GameObject textEff;
	/// <summary>
	/// Prefab spawned by createComboEffect; a new one is made every frame that UpdateGuiMultiplier
	/// runs with a nonzero streak.
	/// </summary>
	public GameObject comboEff;
	public GameObject NotePrefab;
	public SongData[] Playlist;
	public AudioClip manymiss;

	public Texture trailTexture;

	protected GameObject GuitarNeckObject;
	protected ControlInput ControlInput;
	protected SongPlayer Player;
	protected List<GameObject> NoteObjects;
	/// <summary>
	/// One colour per string, read from the StringButton objects by UpdateColorsArray; notes and
	/// trails index it by StringIndex, so it must hold exactly three entries before any note is
	/// created.
	/// </summary>
	protected Color[] Colors;
	public GameObject TurnOnVibrate;
	public GameObject TurnOffVibrate;
	/// <summary>
	/// Variables de estado para la logica del juego
	/// </summary>
	/// 
	protected float Score;
	/// <summary>
	/// Best stored score for the current song and level mode, loaded once in Start; SetBestScore
	/// compares Score against it every frame.
	/// </summary>
	protected float BestScore;
	protected float Streak;
	protected float MaxStreak;
	
	protected float NumNotesHit;
	protected float NumNotesMissed;
	/// <summary>
	/// Life counter for the round: set to 15, 8 or 3 by InitNumManyMiss for level modes 0, 3 and 6,
	/// lowered on each miss and raised on great or perfect hits; at zero or below DisplayManyMiss
	/// ends the round.
	/// </summary>
	protected float NumManyMiss;
	
	protected float NumMiss;
	protected float NumBad;
	protected float NumGood;
	protected float NumGreat;
	protected float NumPerfect;
	/// <summary>
	/// Recomputed every frame in UpdateGuiMultiplier from Streak, so the reset to 1 on a bad hit or
	/// a miss only lasts until the next frame's recomputation.
	/// </summary>
	protected float Multiplier = 1f;
	/// <summary>
	/// Copied from the static menu value when the component is created, so a later change to
	/// MenuGameView.LevelMode does not reach this round's life rules; GetBestScore and SetBestScore
	/// read the static value directly.
	/// </summary>
	protected int levelMode = MenuGameView.LevelMode;
	public GameObject ManyMissGui;
	public GameObject ResultGui;
	public GameObject PauseButton;
	public GameObject Audioslider;
	public GameObject hud;
	
	/// <summary>
	/// Grading sprites indexed by result: 0 miss, 1 bad, 2 good, 3 great, 4 perfect, so at least
	/// five entries are needed.
	/// </summary>
	public Sprite[] imageEFF;
	public Sprite comboEFF;

	public bool paused=true;

    /// <summary>
    /// One flag per string, cleared at the start of each playing frame, so a single press registers
    /// at most one note per string even when two notes of that string are in the hit zone.
    /// </summary>
    protected bool[] HasHitNoteOnStringIndexThisFrame;

    public Slider SoundSlider;

    public Slider MusicSlider;

    public Text Scorelb;

    /// <summary>
    /// Set once the stored ad delay has dropped below zero; gates the interstitial shown on game
    /// over and at song end.
    /// </summary>
    private bool showads;
	
	
	
	private void Awake()
	{
		
		MenuGameView.isBack=true;
		paused=true;

		
		// Both sliders default to full volume (1) when no value has been saved yet.
		SoundSlider.value=PlayerPrefs.GetFloat("VolumeValue",1);
		MusicSlider.value=PlayerPrefs.GetFloat("MusicVolumeValue",1);

		// Only the music slider applies its value live; the sound slider is just stored when
		// SetVolume is called.
		MusicSlider.onValueChanged.AddListener(delegate(float value){ChangeValue(value);});
		
		audio.volume=PlayerPrefs.GetFloat("MusicVolumeValue",1);
		
		if(MenuGameView.VibrateStatus==true) 
		{
			TurnOnVibrate.SetActive(true);
			TurnOffVibrate.SetActive(false);	
		}else{
			
			
			TurnOnVibrate.SetActive(false);
			TurnOffVibrate.SetActive(true);	
		}
		

		// Lives are set here as well as in ResetGameStateValues, so the counter holds a valid
		// value before StartPlaying runs.
		InitNumManyMiss();
		
		
	}
	public void ChangeValue(float value)
	{
		// Reads the slider itself rather than the passed value; both are the same when called from
		// the slider's listener.
		audio.volume=MusicSlider.value;
	}
	public void SetVolume()
	{
		// Persists the sound slider immediately so the next Awake restores it.
		PlayerPrefs.SetFloat("VolumeValue",SoundSlider.value);
		PlayerPrefs.Save();
	}
	public void SetMusicVolume()
	{
		PlayerPrefs.SetFloat("MusicVolumeValue",MusicSlider.value);
		PlayerPrefs.Save();
	}
	
	
	public void SetVibratePlay()
	{
		// Flips the shared static vibrate flag and swaps which of the two toggle buttons is
		// visible, keeping the button state matched to the flag.
		if(MenuGameView.VibrateStatus==true) {
			
			TurnOffVibrate.SetActive(true);
			TurnOnVibrate.SetActive(false);
			MenuGameView.VibrateStatus=false;
		}else{
			
			TurnOnVibrate.SetActive(true);
			TurnOffVibrate.SetActive(false);
			MenuGameView.VibrateStatus=true;
		}
	}

	public void creatImagaEffect(Sprite _image){
		
		// Parented under the object named GamePlay and placed at a fixed local position, so the
		// popup always appears at the same spot on that canvas.
		GameObject texteffeckt =(GameObject)Instantiate(textEff,new Vector3(0,0,0), Quaternion.identity);
		texteffeckt.transform.parent = GameObject.Find("GamePlay").transform;
		texteffeckt.transform.localScale = new Vector3(1, 1, 1);
		texteffeckt.transform.localPosition = new Vector3(-7, 286, 0);
		Image image = texteffeckt.GetComponent<Image>();
		image.sprite=_image;


		
		
	}

	public void createComboEffect(Sprite _combo){
	
		GameObject combo =(GameObject)Instantiate(comboEff,new Vector3(0,0,0), Quaternion.identity);
		combo.transform.parent = GameObject.Find("GamePlay").transform;
		combo.transform.localScale = new Vector3(1, 1, 1);
		
		// Picks the popup height from the camera's width-to-height ratio: a band around 0.75 uses
		// 400, the bands 0.55–0.58 and 0.59–0.63 use 500, and every other ratio uses 450.
		if(Camera.main.aspect < 0.76f && Camera.main.aspect >0.74){
			combo.transform.localPosition = new Vector3(0,400, 0);
		}else if((Camera.main.aspect < 0.58f && Camera.main.aspect > 0.55) || (Camera.main.aspect < 0.63f && Camera.main.aspect > 0.59)){
			combo.transform.localPosition = new Vector3(0, 500, 0);
		}else{
			combo.transform.localPosition = new Vector3(0, 450, 0);
			
		}
		
		Image image = combo.GetComponent<Image>();
		image.sprite=_combo;

	}
	
	
	
	
	
	private void Start()
	{
		SingletonAds.Instance.HideBanner();
		SingletonAds.Instance.ShowLoadedInterstitial();

        // References are wired here rather than in Awake; UpdateColorsArray must run before
        // CreateNoteObjects because note instantiation reads Colors.
        ControlInput = GameObject.Find("Guitar").GetComponent<ControlInput>();
		GuitarNeckObject = transform.Find("Guitar Neck").gameObject;
		Player = GetComponent<SongPlayer>();
		NoteObjects = new List<GameObject>();
		// Three entries, one per string, matching the three string buttons.
		HasHitNoteOnStringIndexThisFrame = new bool[3];

		UpdateColorsArray();
		

		// Loads the stored best for the song and level mode chosen in the menu, before play starts
		// comparing against it.
		GetBestScore();
	}
	public void RevertPaused()
	{
		paused = true;
	}
		
	protected void Update()
	{
		
		// Counts the stored ad delay down by frame time while it is positive and saves it each
		// frame so the countdown survives restarts; once the stored value is below zero, ads are
		// allowed for this round.
		if (PlayerPrefs.GetFloat("TimeDelayAds") > 0)
		{
			MenuGameView.timeDelayAds -= Time.deltaTime;
			PlayerPrefs.SetFloat("TimeDelayAds",	MenuGameView.timeDelayAds);
			PlayerPrefs.Save();
			
		}
		if (PlayerPrefs.GetFloat("TimeDelayAds") < 0) {
			showads=true;	
		}

		// All gameplay steps run only while the song is playing, so pausing the SongPlayer freezes
		// notes, scoring and the neck scroll together.
		if (Player.IsPlaying())
		{

            Scorelb.text = Mathf.Floor(Score).ToString();
			ShowInGameMenuOnKeypress();
			// The hit flags must be cleared before UpdateNotes judges this frame's presses.
			ResetHasHitNoteOnStringIndexArray();
			
			UpdateNeckTextureOffset();
			UpdateNotes();
			
			UpdateGuiMultiplier();
			DisplayManyMiss();
			SetBestScore();
			MoveHud();
		}

	 

	   
	}	
	
	//**** NOTE VISUALIZATION AND PARTICLES
	
	public void UpdateColorsArray()
	{
		// Rebuilds the array if it is missing or the wrong size, then copies each StringButton's
		// colour; materials are only changed when a colour differs, and because sharedMaterial is
		// used the change reaches every renderer sharing that material.
		if (Colors == null || Colors.Length != 3)
		{
			Colors = new Color[3];
		}
		
		for (int index = 0; index < 3; index++)
		{	
			GameObject stringButtonObject = GameObject.Find("StringButton" + (index+1));
			Color newColor = stringButtonObject.GetComponent<StringButton>().Color;
			
			if (newColor != Colors[index])
			{
				Colors[index] = newColor;
				
				stringButtonObject.transform.Find("Paddle").renderer.sharedMaterial.color = newColor;
				stringButtonObject.transform.Find("Socket").renderer.sharedMaterial.color = newColor;
				stringButtonObject.transform.Find("KeyCode Label").renderer.enabled = false;
			}
		}
	}
	
	public void StartPlaying(int playlistIndex)
	{
		// Song must be set before CreateNoteObjects, which reads its note list; the state reset
		// also refills the life counter.
		Player.Song = Playlist[playlistIndex];
		ResetGameStateValues();
		
		SetInGameUserInterfaceVisibility(true);
		CreateNoteObjects();
		
		Player.Play();
		
		// Started by name so StopCountdown can stop it by the same name.
		StartCoroutine("DisplayCountdown");
	}
	
	public void StopPlaying()
	{
		SetInGameUserInterfaceVisibility(false);
		DestroyNoteObjects();
		
		// Also stops any running trail, particle and text coroutines, so trails held when the
		// round stops are left as they were.
		StopAllCoroutines();
	}
	
	protected void SetInGameUserInterfaceVisibility(bool show)
	{
		// Only the multiplier text is toggled; UpdateGuiMultiplier overrides this each frame based
		// on the streak.
		GameObject.Find("GUI Multiplier").GetComponent<GUIText>().enabled = show;

	}
	
	protected IEnumerator StartAudio(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		Player.Play();
	}
	

	
	protected void CreateNoteObjects()
	{
		// Creates one object per song note in the same order, so a note's index in
		// Player.Song.Notes is its index in NoteObjects; every per-note method relies on this.
		NoteObjects.Clear();
		for (int noteIndex = 0; noteIndex < Player.Song.Notes.Count; noteIndex++)
		{
			GameObject noteObject = InstantiateNoteFromPrefab(Player.Song.Notes[noteIndex].StringIndex);
			CreateTrailObject(noteObject, Player.Song.Notes[noteIndex]);
			
			// Each note starts hidden and inactive; UpdateNotePosition turns it on six beats
			// before its time.
			noteObject.renderer.enabled = false;
			noteObject.active = false;
			
			NoteObjects.Add(noteObject);
		}
	}
	
	protected void DestroyNoteObjects()
	{
		for (int index = 0; index < NoteObjects.Count; index++)
		{
			Destroy(NoteObjects[index]);
		}
		
		NoteObjects.Clear();
	}

	public SongData[] GetPlaylist()
	{
		return Playlist;
	}
	
	protected IEnumerator DisplayCountdown()
	{
		
		
		// Waits half a beat, then shows 3, 2, 1 one beat apart and finally "Let's Go" for 1.5
		// beats with the last beat fading; beat lengths follow the song's BPM.
		yield return new WaitForSeconds( MyMath.BeatsToSeconds(0.5f, Player.Song.BeatsPerMinute));
		StartCoroutine(DisplayText("3", 1 ));
		yield return new WaitForSeconds( MyMath.BeatsToSeconds(1, Player.Song.BeatsPerMinute));
		StartCoroutine(DisplayText("2", 1));
		yield return new WaitForSeconds( MyMath.BeatsToSeconds(1, Player.Song.BeatsPerMinute));
		StartCoroutine(DisplayText("1", 1));
		yield return new WaitForSeconds( MyMath.BeatsToSeconds(1, Player.Song.BeatsPerMinute));
		StartCoroutine(DisplayText("Let's Go", 1.5f, 1));	
	}
	
	protected void StopCountdown()
	{
		// Besides the countdown, this pauses the song, opens the options panel and pauses the
		// audio slider, so it acts as the in-game pause.
		StopCoroutine("DisplayCountdown"); // stop "3,2,1,go" countdown
		GameObject.Find("GUI Text").guiText.text = string.Empty; // remove whatever text is being displayed
		
		GetComponent<SongPlayer>().Pause();
		PauseButton.GetComponent<OpenOptions>().openOption();
		Audioslider.GetComponent<AudioSlider> ().pauseSlider ();
		
	}
	
	
	
	protected void ResetHasHitNoteOnStringIndexArray()
	{
		for (int stringIndex = 0; stringIndex < 3; stringIndex++)
		{
			HasHitNoteOnStringIndexThisFrame[stringIndex] = false;
		}
	}
	
	protected void ShowInGameMenuOnKeypress()
	{
		// GetKey is true on every frame the key is held, so this pause path runs repeatedly while
		// Escape or Menu stays down.
		if (Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Menu))
		{
			StopCountdown();
		}
	}

	
	

	void OnApplicationPause(bool pauseStatus)
	{
	}

	IEnumerator WaitForPause()
	{
		// Flips the paused flag after a tenth of a second.
		yield return new WaitForSeconds(0.1f);
		
		paused = !paused;

		
		
	}

	protected void UpdateNotes()
	{
		for (int noteIndex = 0; noteIndex < NoteObjects.Count; noteIndex++)
		{
			// Position is updated before judging, so the hit and miss checks see this frame's z
			// value.
			UpdateNotePosition(noteIndex);

			if (IsNoteHit(noteIndex) == true)
			{
				HideNote (noteIndex);
				// Streak was already raised inside IsNoteHit, so comparing it here records the new
				// maximum.
				NumNotesHit ++;
				
				if (Streak > MaxStreak)
				{
					MaxStreak = Streak;
				}
				
				// Notes with a length are held notes and start the trail routine; taps only show
				// the flame burst.
				if (Player.Song.Notes[noteIndex].Length > 0)
				{
					StartTrailHitRoutineForNote(noteIndex);
				} 
				else 
				{
					ShowFireParticlesForNote(noteIndex);
				}

			}

			if (WasNoteMissed(noteIndex) == true)
			{
				HideNote (noteIndex);
				// A miss clears the streak and multiplier; the life counter drops only while it
				// lies within the mode's range (0–40, 0–20 or 0–10 for modes 0, 3 and 6).
				Streak = 0;
				Multiplier = 1;
				
				NumNotesMissed++;
				if(levelMode==0 && NumManyMiss >=0 && NumManyMiss<=40){NumManyMiss -=1;}
				if(levelMode==3 && NumManyMiss >=0 && NumManyMiss<=20){NumManyMiss -=1;}
				if(levelMode==6 && NumManyMiss >=0 && NumManyMiss<=10){NumManyMiss -=1;}
				
				
			}

		}
	}

		  
	
	
	
	protected void StartTrailHitRoutineForNote(int index)
	{
		// Relies on CreateTrailObject having named the child "Trail"; only notes with a length
		// have one.
		GameObject trailObject = NoteObjects[index].transform.Find("Trail").gameObject;
		StartCoroutine( TrailHitRoutine(index, trailObject) );
	}
	
	
	
	protected void ShowFireParticlesForNote(int index)
	{
	
		StartCoroutine(ShowFireParticles(Player.Song.Notes[index].StringIndex));
		
	}
	protected IEnumerator ShowFireParticles(int stringIndex)
	{
		// Vibration happens only when the player turned it on in the menu or the in-game toggle.
		if(MenuGameView.VibrateStatus==true){
			
			Vibration.Vibrate(100);
		}
		
		
	
			// Emits four flame particles on the hit frame; the second call on the next frame emits
			// none.
			ControlInput.GetStringButton(stringIndex).transform.Find("Flame").particleSystem.Emit(4);
			yield return null;
			ControlInput.GetStringButton(stringIndex).transform.Find("Flame").particleSystem.Emit(0);
		
		
		
	
		

	}
	
	protected IEnumerator TrailHitRoutine(int noteIndex, GameObject trail)
	{
		Note note = Player.Song.Notes[noteIndex];
		
		// Brightens the trail from the dimmed creation colour to the full string colour while it
		// is being held.
		trail.renderer.material.color = Colors[note.StringIndex];
		ControlInput.GetStringButton(note.StringIndex).transform.Find("RingRing").particleSystem.Play();
		
		Vector3 trailScale = trail.transform.localScale;
		Vector3 trailPosition = trail.transform.localPosition;
	
		// Keeps running while the string button stays pressed and one beat ahead of the current
		// beat is still within the note's end; releasing early or reaching the end falls through
		// to hiding the trail.
		while (ControlInput.IsButtonPressed(note.StringIndex) && Player.GetCurrentBeat(false) + 1 <= (note.Time + note.Length))
		{
			// Fraction of the hold used up, measured one beat ahead; for a note at beat 8 of
			// length 2 at current beat 7.5, (1 + 7.5 - 8) / 2 = 0.25, so the trail keeps 75% of
			// its length.
			float progress = Mathf.Clamp01((1 + Player.GetCurrentBeat(false) - note.Time) / note.Length);
			
			trail.transform.localScale = new Vector3
			(
				trailScale.x,
				trailScale.y,
				trailScale.z * (1-progress)
			);
			
			trail.transform.localPosition = new Vector3
			(
				trailPosition.x,
				trailPosition.y + (trailPosition.y * progress),
				trailPosition.z
			);
			
			if (progress > 0)
			{
				
				// Each held frame adds 10 points per second scaled by the multiplier plus another
				// 10 points per second unscaled, so a frame at 60 fps with multiplier 3 adds about
				// (30 + 10) / 60 ≈ 0.67 points.
				Score += 10 * Multiplier * Time.deltaTime;
				
				Score+=10*Time.deltaTime;
				
				
				
			}
			
			yield return null;
		}
		
		// The trail is hidden after the hold ends whether it was finished or released early.
		trail.renderer.enabled = false;
		ControlInput.GetStringButton(note.StringIndex).transform.Find("RingRing").particleSystem.Stop();
	}
	
	
	protected void HideNote(int index)
	{
		// Only the renderer is turned off; the object stays active, and a disabled renderer is how
		// IsNoteHit and WasNoteMissed skip notes already judged.
		NoteObjects[index].renderer.enabled = false;
	}
	
	protected bool IsNoteHit(int index)
	{
		
		
		Note note = Player.Song.Notes[index];
		
	
		
		// Checks run cheapest first: a fresh press on this note's string, no other note already
		// taken on that string this frame, and the note still visible.
		if (!ControlInput.WasButtonJustPressed(note.StringIndex) == true)
		{
			
			
			return false;
		}
		
		if (HasHitNoteOnStringIndexThisFrame[note.StringIndex] == true)
		{
			return false;
		}
		
		if (NoteObjects[index].renderer.enabled == false)
		{
			return false;
		}
		
	
		
		// The hit zone is z between 0.95 and 3.95; within it, grades are chosen by z: bad above
		// 3.5, good above 2.8 up to 3.5, great above 2.1 up to 2.8, perfect from 1.4 up to 2.1. A
		// press with z between 0.95 and 1.4 still returns true as a hit but gives no grade, score
		// or streak.
		if (IsInHitZone(NoteObjects[index]) == true)
		{
			//Record that the player has hit a note on this string this frame
			HasHitNoteOnStringIndexThisFrame[note.StringIndex] = true;
			
			//z 4.3 - 3.5 bad
			if(NoteObjects[index].transform.position.z<4.3f)
				if(NoteObjects[index].transform.position.z>3.5f ){
				creatImagaEffect(imageEFF[1]);
				// A bad hit still scores 100 times the multiplier, but breaks the streak and
				// resets the multiplier.
				this.Score += 100 * Multiplier;
				NumBad++;
				Streak = 0;
				Multiplier = 1;
				
			}
			
			//z 3.5 - 2.8 good
			if(NoteObjects[index].transform.position.z<=3.5f)
				if(NoteObjects[index].transform.position.z>2.8f ){
				creatImagaEffect(imageEFF[2]);
				this.Score += 200 * Multiplier;
				NumGood++;
				Streak ++;
				
				
			}
			
			//z 2.8 - 2.1 great
			if(NoteObjects[index].transform.position.z<=2.8f)
				if(NoteObjects[index].transform.position.z>2.1f ){
				
				creatImagaEffect(imageEFF[3]);	
				this.Score += 300 * Multiplier;
				
				// Great hits restore a life in modes 0 and 3 up to their caps of 40 and 20; mode 6
				// gets no life from a great.
				if(levelMode==0 && NumManyMiss <40){	NumManyMiss+=1;}
				else if(levelMode==3 && NumManyMiss <20){	NumManyMiss+=1;}
				
				
				NumGreat++;
				Streak ++;
				
				
			}
			
			//z 2.1 - 1.4 perfect 
			if(NoteObjects[index].transform.position.z<=2.1f)
				if(NoteObjects[index].transform.position.z>=1.4f){
				
				creatImagaEffect(imageEFF[4]);
				
				
				this.Score += 500 * Multiplier;
				
				
				// Perfect hits restore a life in all three modes, up to 40, 20 or 10.
				if(levelMode==0 && NumManyMiss <40){	NumManyMiss+=1;}
				else if(levelMode==3 && NumManyMiss <20){	NumManyMiss+=1;}
				else if(levelMode==6 && NumManyMiss <10){	NumManyMiss+=1;}
				
				NumPerfect++;
				Streak ++;
				
				
			}
			
			
			
			
			return true;
		}
		
		return false;
	}
	
	protected bool WasNoteMissed(int index)
	{
		// A note counts as missed once it reaches z 0 or below while still visible; a hit note is
		// hidden first, so it never counts as missed.
		if (NoteObjects[index].transform.position.z <= 0)
		{
			if (NoteObjects[index].renderer.enabled == true)
			{
				
				
				// With z already at most 0 here, this branch runs for each missed note, showing
				// the miss popup and counting it.
				if(NoteObjects[index].transform.position.z<1.4f ){
					creatImagaEffect(imageEFF[0]);
					NumMiss++;
				}
				
				return true;
			}
		
		}
		
		return false;
	}
	
	protected void ResetGameStateValues()
	{
		// The per-grade counters (NumBad, NumGood and the rest) are not cleared here.
		Score = 0;
		Streak = 0;
		MaxStreak = 0;
		Multiplier = 1;
		NumNotesMissed = 0;
		NumNotesHit = 0;
		
		InitNumManyMiss();
	}
	
	protected void InitNumManyMiss()
	{
		// Level modes other than 0, 3 and 6 leave the counter unchanged.
		if(levelMode==0){
			NumManyMiss =15;
		}else if(levelMode==3){
			NumManyMiss=8;
		}else if(levelMode==6){
			NumManyMiss=3;
		}
	}
	
	protected void UpdateNotePosition(int index)
	{
		Note note = Player.Song.Notes[index];
		
		// A note enters the neck once it is less than six beats away.
		if (note.Time < Player.GetCurrentBeat(false) + 6)
		{
			//Activate the game object once it is ready to be created.
			if (NoteObjects[index].active == false)
			{
				NoteObjects[index].active = true;
				NoteObjects[index].renderer.enabled = true;
				
				if (Player.Song.Notes[index].Length > 0)
				{
					NoteObjects[index].transform.Find("Trail").renderer.enabled = true;
				}
			}
			
			// Maps beats remaining to a fraction of the neck: six beats ahead plus half a beat is
			// the far end (z 20), and half a beat before the note's time is z 0. For a note at
			// beat 10 and current beat 4.5, (10 - 4.5 - 0.5) / 6 = 5/6, so z ≈ 16.7; the perfect
			// window z 1.4–2.1 corresponds to about 0.92–1.13 beats before the note.
			float progress = (note.Time - Player.GetCurrentBeat(false) - 0.5f) / 6f;
			
			Vector3 position = NoteObjects[index].transform.position;
			position.z = progress * (GetGuitarNeckLength());
			NoteObjects[index].transform.position = position;
		}
	}
	
	

	
	protected void UpdateGuiScore()
	{
		
		GameObject.Find("GUI Score").guiText.text = Mathf.Floor(Score).ToString();
	}
	
	
	
	protected void UpdateGuiManyMiss()
	{
		GameObject.Find("GUI ManyMiss").guiText.text = Mathf.Floor(NumManyMiss).ToString();
	}
	
	protected void UpdateGuiMultiplier()
	{
		
		// Dividing by 1 leaves the streak as is, so the multiplier equals the streak clamped to
		// 1–99: a streak of 5 gives x5, and a streak of 0 gives x1.
		Multiplier = Mathf.Ceil(Streak/1);
		
		Multiplier = Mathf.Clamp(Multiplier, 1, 99);
		
		GameObject.Find("GUI Multiplier").guiText.text = "x" + Mathf.Floor(Multiplier).ToString();
		
		// The multiplier text shows only while a streak is running, and a combo popup is spawned
		// on each such frame.
		if(Streak!=0)
		{
			GameObject.Find("GUI Multiplier").GetComponent<GUIText>().enabled=true;
			createComboEffect(comboEFF);
			
		}
		else
		{
			GameObject.Find("GUI Multiplier").GetComponent<GUIText>().enabled=false;
			
			
			
		}
	}
	
	//**** NECK MOVEMENT
	
	protected void UpdateNeckTextureOffset()
	{
		// Uses the same (beat - 0.5) / 6 term as note positions, so the neck texture scrolls one
		// full repeat every six beats in step with the notes.
		Vector2 offset = GuitarNeckObject.renderer.material.GetTextureOffset("_MainTex");
		
		offset.y = 1 - ((Player.GetCurrentBeat(false) - 0.5f) / 6);
		
		GuitarNeckObject.renderer.material.SetTextureOffset("_MainTex", offset);
	}
	
	protected float GetNeckMoveOffset()
	{
		// Per-frame scroll amount from BPM: at 120 BPM and 1/60 s per frame, 1/60 × 120 / 360 ≈
		// 0.0056.
		return Time.deltaTime * Player.Song.BeatsPerMinute * (1f / 360f);
	}
	
	protected bool IsInHitZone(GameObject note)
	{
		// Both bounds are strict, so a note at exactly 3.95 or 0.95 is outside the zone.
		return note.transform.position.z < GetHitZoneBeginning()
			&& note.transform.position.z > GetHitZoneEnd();
	}
	
	
	
	protected float GetGuitarNeckLength()
	{
		// Fixed neck length in world units; note spawn z and the position mapping both use it.
		return 20;
	}

	
	
	public Color GetColor(int index)
	{
		// Fills Colors on demand so callers can ask for a colour before Start has run.
		if (Colors == null || Colors.Length != 3)
		{
			UpdateColorsArray();
		}
		
		return Colors[index];
	}
	
	public float GetScore()
	{
		return Score;
	}
	
	public float GetMaximumStreak()
	{
		return MaxStreak;
	}
	
	public float GetNumNotesHit()
	{
		return NumNotesHit;
	}
	
	public float GetNumNotesMissed()
	{
		return NumNotesMissed;
	}
	public float GetNumManyMiss()
	{
		return NumManyMiss;
	}
	
	public float GetNumPerfect()
	{
		return NumPerfect;
	}
	
	public float GetNumGreat()
	{
		return NumGreat;
	}
	
	public float GetNumGood()
	{
		return NumGood;
	}
	public float GetNumBad()
	{
		return NumBad;
	}


	public float GetNumMiss()
	{
		return NumMiss;
	}
	
	protected void DisplayManyMiss(){
		
		if(NumManyMiss<=0){
			// Game over when lives reach zero: the song and slider stop, notes are destroyed, the
			// end-of-song menu is hidden in favour of the game-over panel, and an ad is shown only
			// if the ad delay has run out.
			Audioslider.GetComponent<AudioSlider> ().pauseSlider ();
			GetComponent<EndOfSongMenu>().HideMenu();
			StopPlaying();
			GetComponent<SongPlayer>().Stop();
			ManyMissGui.SetActive(true);
			if (showads == true) {
				SingletonAds.Instance.ShowGameOverInterstitial();
				SingletonAds.Instance.InitializeGameOver();	
			}
		}
		
	}
	
	
	
	protected Vector3 GetStartPosition(int stringIndex)
	{
		if(stringIndex==2){
			// Lane x positions: string 0 at -1.6, string 1 at 0, string 2 at 1.6, all starting at
			// the far end of the neck (z 20).
			return new Vector3(stringIndex-0.4f, 0, GetGuitarNeckLength());
		}else if(stringIndex==0){
			return new Vector3(stringIndex-1.6f, 0, GetGuitarNeckLength());
		}else{
			return new Vector3(stringIndex-1, 0, GetGuitarNeckLength());
		}
	}
	
	protected GameObject InstantiateNoteFromPrefab(int stringIndex)
	{
		

		GameObject noteObject = Instantiate(NotePrefab, GetStartPosition(stringIndex), Quaternion.identity) as GameObject;
		
		// Colors must already be filled, or this indexing fails for the string.
		noteObject.renderer.material.color = Colors[stringIndex];
		noteObject.transform.Rotate(new Vector3(-90,0,0));
		
		return noteObject;
	}
	
	protected GameObject CreateTrailObject(GameObject noteObject, Note note)
	{
		// Tap notes get no trail and null is returned; CreateNoteObjects does not use the return
		// value.
		if (note.Length == 0)
		{
			return null;
		}
		
		GameObject trail = GameObject.CreatePrimitive(PrimitiveType.Cube);
		// The collider is removed so the trail cube is visual only.
		Destroy(trail.GetComponent<BoxCollider>());
		
		// Trail length grows with note length at 0.33 units per beat; a two-beat note gives 0.66.
		float trailLength = 0.33f * note.Length;
		
		trail.transform.localScale = new Vector3(0.03f, 1.0f, trailLength);
		trail.transform.parent = noteObject.transform;
		trail.transform.localPosition = new Vector3(0f, -(8.5f * trailLength / 2), 0.015f);

		// Multiplying by (0.2, 0.2, 0.2, 1) dims the colour to 20% brightness while keeping its
		// alpha; TrailHitRoutine restores the full colour when held.
		trail.renderer.material.color = Colors[note.StringIndex] * new Vector4(0.2f, 0.2f, 0.2f, 1f);
		trail.renderer.material.shader = Shader.Find("Transparent/Diffuse");
		trail.renderer.material.mainTexture = trailTexture;
		
		trail.renderer.enabled = false;
		// The name is how StartTrailHitRoutineForNote and UpdateNotePosition find the trail.
		trail.name = "Trail";
		
		return trail;
	}
	
	protected float GetHitZoneBeginning()
	{
		return 3.95f;
	}
	
	protected float GetHitZoneEnd()
	{
		return 0.95f;
	}


	
	/// <summary>
	/// Method Callback used for when a song has ran all the way through to the end.
	/// </summary>
	public void OnSongFinished()
	{

		// Called when the song plays through: hides the multiplier, shows the results panel and an
		// ad when the delay has run out.
		GameObject.Find("GUI Multiplier").GetComponent<GUIText>().enabled=false;
		ResultGui.SetActive(true);
		if (showads == true) {
			SingletonAds.Instance.ShowGameOverInterstitial();
			SingletonAds.Instance.InitializeGameOver();	
		}
	}

	/// <summary>
	///  Displays and object in the GUI text box.
	/// </summary>
	/// <param name="text">Text to be displayed on screen</param>
	/// <param name="duration">Beats text will be displayed on screen</param>
	/// <param name="fade">Beats fade will be active before removal</param>
	protected IEnumerator DisplayText(string text, float duration, float fade = 0)
	{
		// Looks the text object up by name on each call, so several overlapping calls write to the
		// same text.
		GameObject guiTextObject = GameObject.Find("GUI Text");
		guiTextObject.guiText.text = text;

		Color newColor = guiTextObject.guiText.material.color;
		newColor.a = 1;
		guiTextObject.guiText.material.color = newColor;

		// Waits the display time minus the fade time, both in beats; with no fade, the full
		// duration passes and the fade loop is skipped.
		yield return new WaitForSeconds( MyMath.BeatsToSeconds( duration - fade, Player.Song.BeatsPerMinute) );
		
		float fadeTime = MyMath.BeatsToSeconds( fade, Player.Song.BeatsPerMinute);
		float totalFadeTime = fadeTime;
		// Fades alpha linearly from 1 to 0 over the fade time, stopping early if another call has
		// replaced the text.
		while (fadeTime > 0 && guiTextObject.guiText.text == text)
		{
			newColor = guiTextObject.guiText.material.color;
			newColor.a = fadeTime / totalFadeTime;
			guiTextObject.guiText.material.color = newColor;
			
			fadeTime -= Time.deltaTime;
			yield return null;
		}
				
		// Clears only its own text, so a countdown number shown by a later call is not wiped when
		// an earlier one ends.
		if (guiTextObject.guiText.text == text)
		{
			guiTextObject.guiText.text = string.Empty; // If there's nothing else to display, just remove the text.
		}
	}
	
	protected void MoveHud()
	{
		// Scrolls the HUD texture with the same beat-based offset as the neck.
		Vector2 offset = hud.renderer.material.GetTextureOffset("_MainTex");
		offset.y = 1 - ((Player.GetCurrentBeat(false) - 0.5f) / 6);

		hud.renderer.material.SetTextureOffset("_MainTex", offset);
	}
	
	/// <summary>
	/// Function used to get the best score for the selected song and level mode
	/// </summary>
	/// 
	public void GetBestScore()
	{
		// Reads the key for the current song (0–8) and level mode (0 Easy, 3 Standard, 6 Expert);
		// PlayerPrefs returns 0 for an unsaved key, and any other song or mode leaves BestScore
		// unchanged.
		if(MenuGameView.SongID ==0){
			
			
			if(MenuGameView.LevelMode==0){
				
				BestScore=PlayerPrefs.GetFloat("BestSong0_EasyMode");
				
			}else if(MenuGameView.LevelMode ==3){
				
				BestScore=PlayerPrefs.GetFloat("BestSong0_StandardMode");
				
			}else if(MenuGameView.LevelMode ==6){
				
				BestScore=PlayerPrefs.GetFloat("BestSong0_ExpertMode");
				
			}
			
			
			
		}if(MenuGameView.SongID ==1){
			
			
			if(MenuGameView.LevelMode==0){
				
				BestScore=PlayerPrefs.GetFloat("BestSong1_EasyMode");
				
			}else if(MenuGameView.LevelMode ==3){
				
				BestScore=PlayerPrefs.GetFloat("BestSong1_StandardMode");
				
			}else if(MenuGameView.LevelMode ==6){
				
				BestScore=PlayerPrefs.GetFloat("BestSong1_ExpertMode");
				
			}
			
			
			
		}if(MenuGameView.SongID ==2){
			
			
			if(MenuGameView.LevelMode==0){
				BestScore=PlayerPrefs.GetFloat("BestSong2_EasyMode");
			}else if(MenuGameView.LevelMode ==3){
				BestScore=PlayerPrefs.GetFloat("BestSong2_StandardMode");
			}else if(MenuGameView.LevelMode ==6){
				BestScore=PlayerPrefs.GetFloat("BestSong2_ExpertMode");
			}
			
			
			
		}if(MenuGameView.SongID ==3){
			
			
			
			if(MenuGameView.LevelMode==0){
				BestScore=PlayerPrefs.GetFloat("BestSong3_EasyMode");
			}else if(MenuGameView.LevelMode ==3){
				BestScore=PlayerPrefs.GetFloat("BestSong3_StandardMode");
			}else if(MenuGameView.LevelMode ==6){
				BestScore=PlayerPrefs.GetFloat("BestSong3_ExpertMode");
			}

		}if(MenuGameView.SongID ==4){
			
			
			
			if(MenuGameView.LevelMode==0){
				BestScore=PlayerPrefs.GetFloat("BestSong4_EasyMode");
			}else if(MenuGameView.LevelMode ==3){
				BestScore=PlayerPrefs.GetFloat("BestSong4_StandardMode");
			}else if(MenuGameView.LevelMode ==6){
				BestScore=PlayerPrefs.GetFloat("BestSong4_ExpertMode");
			}
			
		}if(MenuGameView.SongID ==5){
			
			
			
			if(MenuGameView.LevelMode==0){
				BestScore=PlayerPrefs.GetFloat("BestSong5_EasyMode");
			}else if(MenuGameView.LevelMode ==3){
				BestScore=PlayerPrefs.GetFloat("BestSong5_StandardMode");
			}else if(MenuGameView.LevelMode ==6){
				BestScore=PlayerPrefs.GetFloat("BestSong5_ExpertMode");
			}
			
		}if(MenuGameView.SongID ==6){
			
			
			
			if(MenuGameView.LevelMode==0){
				BestScore=PlayerPrefs.GetFloat("BestSong6_EasyMode");
			}else if(MenuGameView.LevelMode ==3){
				BestScore=PlayerPrefs.GetFloat("BestSong6_StandardMode");
			}else if(MenuGameView.LevelMode ==6){
				
				BestScore=PlayerPrefs.GetFloat("BestSong6_ExpertMode");
			}
			
		}if(MenuGameView.SongID ==7){
			
			
			
			if(MenuGameView.LevelMode==0){
				BestScore=PlayerPrefs.GetFloat("BestSong7_EasyMode");
			}else if(MenuGameView.LevelMode ==3){
				BestScore=PlayerPrefs.GetFloat("BestSong7_StandardMode");
			}else if(MenuGameView.LevelMode ==6){
				BestScore=PlayerPrefs.GetFloat("BestSong7_ExpertMode");
			}
			
		}if(MenuGameView.SongID == 8){
			
			
			
			if(MenuGameView.LevelMode==0){
				BestScore=PlayerPrefs.GetFloat("BestSong8_EasyMode");
			}else if(MenuGameView.LevelMode ==3){
				BestScore=PlayerPrefs.GetFloat("BestSong8_StandardMode");
			}else if(MenuGameView.LevelMode ==6){
				BestScore=PlayerPrefs.GetFloat("BestSong8_ExpertMode");
			}
			
		}
		
		
		
	}
	/// <summary>
	/// Function used to set the best score for the selected song and level mode
	/// </summary>
	/// 
	public void SetBestScore()
	{
		
		
		
		// Runs every playing frame; BestScore is not raised here, so once the loaded best is
		// passed the current score is written again on each frame for this song and mode.
		if(Score > BestScore){
			
			if(MenuGameView.SongID ==0 && MenuGameView.LevelMode == 0){
				
				PlayerPrefs.SetFloat("BestSong0_EasyMode", Score);
				
			}else if(MenuGameView.SongID ==1 && MenuGameView.LevelMode == 0){
				
				PlayerPrefs.SetFloat("BestSong1_EasyMode", Score);
				
			}else if(MenuGameView.SongID ==2 && MenuGameView.LevelMode == 0){
				
				PlayerPrefs.SetFloat("BestSong2_EasyMode", Score);
				
			}else if(MenuGameView.SongID ==3 && MenuGameView.LevelMode == 0){
				
				PlayerPrefs.SetFloat("BestSong3_EasyMode", Score);
				
				
				
			}else if(MenuGameView.SongID ==4 && MenuGameView.LevelMode == 0){
				
				PlayerPrefs.SetFloat("BestSong4_EasyMode", Score);
				
				
				
			}else if(MenuGameView.SongID ==5 && MenuGameView.LevelMode == 0){
				
				PlayerPrefs.SetFloat("BestSong5_EasyMode", Score);
				
				
				
			}else if(MenuGameView.SongID ==6 && MenuGameView.LevelMode == 0){
				
				PlayerPrefs.SetFloat("BestSong6_EasyMode", Score);
				
			}else if(MenuGameView.SongID ==7 && MenuGameView.LevelMode == 0){
				
				PlayerPrefs.SetFloat("BestSong7_EasyMode", Score);
				
			}else if(MenuGameView.SongID ==8 && MenuGameView.LevelMode == 0){
				
				PlayerPrefs.SetFloat("BestSong8_EasyMode", Score);
				
			}
			
			
			
			
			if(MenuGameView.SongID ==0 && MenuGameView.LevelMode == 3){
				
				PlayerPrefs.SetFloat("BestSong0_StandardMode", Score);
				
			}else if(MenuGameView.SongID ==1 && MenuGameView.LevelMode == 3){
				
				PlayerPrefs.SetFloat("BestSong1_StandardMode", Score);
				
			}else if(MenuGameView.SongID ==2 && MenuGameView.LevelMode == 3){
				
				PlayerPrefs.SetFloat("BestSong2_StandardMode", Score);
				
			}else if(MenuGameView.SongID ==3 && MenuGameView.LevelMode == 3){
				
				PlayerPrefs.SetFloat("BestSong3_StandardMode", Score);
				
				
				
			}else if(MenuGameView.SongID ==4 && MenuGameView.LevelMode == 3){
				
				PlayerPrefs.SetFloat("BestSong4_StandardMode", Score);
				
				
				
			}else if(MenuGameView.SongID ==5 && MenuGameView.LevelMode == 3){
				
				PlayerPrefs.SetFloat("BestSong5_StandardMode", Score);
				
				
				
			}else if(MenuGameView.SongID ==6 && MenuGameView.LevelMode == 3){
				
				PlayerPrefs.SetFloat("BestSong6_StandardMode", Score);
				
				
			}else if(MenuGameView.SongID ==7 && MenuGameView.LevelMode == 3){
				
				PlayerPrefs.SetFloat("BestSong7_StandardMode", Score);
				
				
			}else if(MenuGameView.SongID ==8 && MenuGameView.LevelMode == 3){
				
				PlayerPrefs.SetFloat("BestSong8_StandardMode", Score);
				
			}
			
			
			
			
			
			
			if(MenuGameView.SongID ==0 && MenuGameView.LevelMode == 6){
				
				PlayerPrefs.SetFloat("BestSong0_ExpertMode", Score);
				
			}else if(MenuGameView.SongID ==1 && MenuGameView.LevelMode == 6){
				
				PlayerPrefs.SetFloat("BestSong1_ExpertMode", Score);
				
			}else if(MenuGameView.SongID ==2 && MenuGameView.LevelMode == 6){
				
				PlayerPrefs.SetFloat("BestSong2_ExpertMode", Score);
				
			}else if(MenuGameView.SongID ==3 && MenuGameView.LevelMode == 6){
				
				PlayerPrefs.SetFloat("BestSong3_ExpertMode", Score);
				
				
				
			}else if(MenuGameView.SongID ==4 && MenuGameView.LevelMode == 6){
				
				PlayerPrefs.SetFloat("BestSong4_ExpertMode", Score);
				
				
				
			}else if(MenuGameView.SongID ==5 && MenuGameView.LevelMode == 6){
				
				PlayerPrefs.SetFloat("BestSong5_ExpertMode", Score);
				
				
				
			}else if(MenuGameView.SongID ==6 && MenuGameView.LevelMode == 6){
				
				PlayerPrefs.SetFloat("BestSong6_ExpertMode", Score);
				
			}
			
			else if(MenuGameView.SongID ==7 && MenuGameView.LevelMode == 6){
				
				PlayerPrefs.SetFloat("BestSong7_ExpertMode", Score);
				
			}
			
			else if(MenuGameView.SongID ==8 && MenuGameView.LevelMode == 6){
				
				PlayerPrefs.SetFloat("BestSong8_ExpertMode", Score);
				
			}
		}
		
		
	}
	
	
}
