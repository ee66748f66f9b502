/*
 * Runs one play-through of a locally loaded song on a three-string guitar neck. Start loads the
 * clip and finds the input, neck and song player; StartPlaying resets the counters, builds one
 * hidden note object per song note and starts the countdown. While the SongPlayer reports playing,
 * each Update scrolls the neck and HUD textures with the current beat, moves notes along z toward
 * the player, grades presses by z band, treats notes past z = 0 as missed and refreshes the score
 * and multiplier text. A per-mode life counter, NumManyMiss, rises on strong hits and falls on
 * misses, and at zero the run stops and the fail screen appears. NoteObjects[i] always stands for
 * Player.Song.Notes[i], so both must come from the same song.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GuitarLocalSongGameplay : MonoBehaviour
{
	public GameObject textEff;
	public GameObject comboEff;

	public GameObject NotePrefab;

	public Texture trailTexture;

	protected GameObject GuitarNeckObject;

	protected ControlInput ControlInput;

	protected SongPlayer Player;

	protected List<GameObject> NoteObjects;

	protected Color[] Colors;
	
	//Vibrate

	public GameObject TurnOnVibrate;
	public GameObject TurnOffVibrate;
	
	// Game state values
	protected float Score;
	protected float BestScore;
	
	protected float Multiplier = 1.0f;          
	protected float Streak;		                
	
	protected float MaxStreak;		            
	protected float NumNotesHit;		        
	protected float NumNotesMissed;		        
	
	protected float NumManyMiss;
	protected float NumMiss;
	protected float NumBad;
	protected float NumGood;
	protected float NumGreat;
	protected float NumPerfect;
	
	public GameObject ManyMissGui;
	public GameObject ResultGui;
	
	public GameObject PauseButton;
	public GameObject Audioslider;
	
	public GameObject hud;

	public Sprite[] imageEFF;
	public Sprite comboEFF;
	
	public AudioClip manymiss;
	
	/// <summary>
	/// One flag per string, cleared at the start of each playing frame, so one press judges at most
	/// one note on that string even when several notes sit in the hit zone.
	/// </summary>
	protected bool[] HasHitNoteOnStringIndexThisFrame;
	
	public Slider SoundSlider, MusicSlider;
	
	/// <summary>
	/// Read once when the component is created; a later change to MenuGameView.LevelMode is not
	/// seen here.
	/// </summary>
	protected int levelMode = MenuGameView.LevelMode;
	public bool paused = true;
	public Text Scorelb;

	/// <summary>
	/// Set once the stored ad delay drops below zero; nothing in this class sets it back to false.
	/// </summary>
	private bool showads;
	
	private void Awake ()
	{
		MenuGameView.isBack = true;
		paused = true;
		// Both sliders default to 1 when no value has been stored yet.
		SoundSlider.value = PlayerPrefs.GetFloat ("VolumeValue", 1);
		MusicSlider.value = PlayerPrefs.GetFloat ("MusicVolumeValue", 1);

		// Dragging changes the playing volume at once, but the value is only persisted when
		// SetMusicVolume runs.
		MusicSlider.onValueChanged.AddListener (delegate {
			ChangeValue (MusicSlider.value);
		});
		GetComponent<AudioSource> ().volume = PlayerPrefs.GetFloat ("MusicVolumeValue", 1);

		//Vibrate
		if (MenuGameView.VibrateStatus == true) {
			TurnOnVibrate.SetActive (true);
			TurnOffVibrate.SetActive (false);
		} 
		else
		{
			TurnOnVibrate.SetActive (false);
			TurnOffVibrate.SetActive (true);
		}	
		InitNumManyMiss();
	}
	
	public void ChangeValue(float value)
	{
		GetComponent<AudioSource> ().volume = MusicSlider.value;
	}
	
	public void SetVolume()
	{
		PlayerPrefs.SetFloat ("VolumeValue", SoundSlider.value);
		PlayerPrefs.Save ();
	}
	
	public void SetMusicVolume()
	{
		PlayerPrefs.SetFloat ("MusicVolumeValue", MusicSlider.value);
		PlayerPrefs.Save ();
	}
	
	//Vibrate
	public void SetVibratePlay()
	{
		if (MenuGameView.VibrateStatus == true) {
			TurnOffVibrate.SetActive(true);
			TurnOnVibrate.SetActive(false);
			MenuGameView.VibrateStatus = false;
		}
		else
		{	TurnOnVibrate.SetActive(true);
			TurnOffVibrate.SetActive(false);
			MenuGameView.VibrateStatus = true;
		}
	}
	
	/// <summary>
	/// Each call instantiates a new judgement sprite under the object named "GamePlay" at a fixed
	/// local position; this method never destroys it.
	/// </summary>
	public void creatImagaEffect(Sprite _image)
	{
		var text = (GameObject)Instantiate(textEff, new Vector3(0,0,0), Quaternion.identity);
		text.transform.parent = GameObject.Find("GamePlay").transform;
		text.transform.localScale = new Vector3(1,1,1);
		text.transform.localPosition = new Vector3(-7,286,0);
		
		Image myImageComponent = text.GetComponent<Image>();
		
		myImageComponent.sprite = _image;
	}
	
	public void createComboEffect(Sprite _combo)
	{
		var combo = (GameObject)Instantiate(comboEff, new Vector3(0,0,0), Quaternion.identity);
		combo.transform.parent = GameObject.Find("GamePlay").transform;
		combo.transform.localScale = new Vector3(1,1,1);
		
		// Aspect near 0.75 puts the combo at height 400; 0.55–0.58 or 0.59–0.63 (a 9:16 screen
		// gives 0.5625) puts it at 500; any other aspect uses 450.
		if(Camera.main.aspect < 0.76f && Camera.main.aspect > 0.74f)
		{
			combo.transform.localPosition = new Vector3(0,400,0);
		}
		else if((Camera.main.aspect < 0.58f && Camera.main.aspect > 0.55)||
		        (Camera.main.aspect < 0.63f && Camera.main.aspect > 0.59))
		{
			combo.transform.localPosition = new Vector3(0,500,0);
		}
		else
		{
			combo.transform.localPosition = new Vector3(0,450,0);
		}
		
		Image myImageComponent = combo.GetComponent<Image>();
		
		myImageComponent.sprite = _combo;
	}
	
	// Use this for initialization
	
	void Start ()
	{
		
		GetComponent<AudioSource>().clip = OpenLocalSong.myClip.GetAudioClip(false, false);

		SingletonAds.Instance.HideBanner();
		SingletonAds.Instance.ShowLoadedInterstitial();

		ControlInput = GameObject.Find("Guitar").GetComponent<ControlInput>();
		GuitarNeckObject = transform.Find("Guitar Neck").gameObject;
		Player = GetComponent<SongPlayer>();

		NoteObjects = new List<GameObject>();
		// Three strings; this size matches the fixed loops in UpdateColorsArray and
		// ResetHasHitNoteOnStringIndexArray.
		HasHitNoteOnStringIndexThisFrame = new bool[3];
		
		UpdateColorsArray();
	}
		
	public void RevertPaused()
	{
		paused = true;
	}
	// Update is called once per frame
	void Update ()
	{
		// Checked every frame, so playback begins as soon as the clip is ready and starts again
		// whenever the source stops.
		if(!GetComponent<AudioSource>().isPlaying && GetComponent<AudioSource>().clip.isReadyToPlay)
		{
			GetComponent<AudioSource>().Play();
		}

		// While the stored delay is positive, the static timer loses the frame time and is written
		// back and saved every frame. A stored value of exactly 0 meets neither test, so showads
		// stays false.
		if(PlayerPrefs.GetFloat("TimeDelayAds") > 0)
		{
			MenuGameView.timeDelayAds -= Time.deltaTime;
			PlayerPrefs.SetFloat("TimeDelayAds",MenuGameView.timeDelayAds);
			PlayerPrefs.Save();
		}

		if(PlayerPrefs.GetFloat("TimeDelayAds") < 0)
		{
			showads = true;
		}
		
		if (Player.IsPlaying() == true)
		{
			
			Scorelb.text = Mathf.Floor(Score).ToString();
			
			// The hit flags must be cleared before UpdateNotes so that each string can register
			// one hit in this frame.
			ShowInGameMenuOnKeypress();
			ResetHasHitNoteOnStringIndexArray();
			
			UpdateNeckTextureOffset();
			UpdateNotes();
			UpdateGuiMultiplier();
			
			DisplayManyMiss();
			MoveHud();
		}
	}

	/// <summary>
	/// Caches the three StringButton colors and, only when one changes, recolors that button's
	/// paddle and socket shared materials and hides its key label. On the first call Colors is all
	/// default, so every button color that differs from it is applied.
	/// </summary>
	public void UpdateColorsArray()
	{
		if (Colors == null || Colors.Length != 3)
		{
			Colors = new Color[3];
		}
		
		for (int stringIndex = 0; stringIndex < 3; ++stringIndex)
		{
			GameObject stringButton = GameObject.Find("StringButton" + (stringIndex + 1));
			Color stringButtonColor = stringButton.GetComponent<StringButton>().Color;
			
			if (stringButtonColor != Colors[stringIndex])
			{
				Colors[stringIndex] = stringButtonColor;
				
				stringButton.transform.Find("Paddle").renderer.sharedMaterial.color = stringButtonColor;
				stringButton.transform.Find("Socket").renderer.sharedMaterial.color = stringButtonColor;
				stringButton.transform.Find("KeyCode Label").renderer.enabled = false;
			}
		}
	}

	public void StartPlaying(int playlistIndex)
	{
		ResetGameStateValues();
		
		SetInGameUserInterfaceVisibility(true);
		CreateNoteObjects();
		
		Player.Play();
		
		// Started by name so that StopCountdown can stop it with the same string.
		StartCoroutine("DisplayCountdown");
	}

	public void StopPlaying()
	{
		SetInGameUserInterfaceVisibility(false);
		DestroyNoteObjects();
		
		// Also ends running trail and text-fade coroutines.
		StopAllCoroutines();
	}

	protected void SetInGameUserInterfaceVisibility(bool show)
	{
		GameObject.Find("GUI Multiplier").GetComponent<GUIText>().enabled = show;
	}
	
	protected IEnumerator StartAudio(float delay)
	{
		yield return new WaitForSeconds(delay);
		Player.Play();
	}

	/// <summary>
	/// Notes start hidden and inactive; UpdateNotePosition switches each one on once it is less
	/// than six beats away.
	/// </summary>
	protected void CreateNoteObjects()
	{
		NoteObjects.Clear();
		
		for (int noteIndex = 0; noteIndex < Player.Song.Notes.Count; ++noteIndex)
		{
			GameObject noteObject = InstantiateNoteFromPrefab(Player.Song.Notes[noteIndex].StringIndex);
			CreateTrailObject(noteObject, Player.Song.Notes[noteIndex]);
			
			noteObject.renderer.enabled = false;
			noteObject.active = false;
			
			NoteObjects.Add(noteObject);
		}
	}

	protected void DestroyNoteObjects()
	{
		for (int noteObjectIndex = 0; noteObjectIndex < NoteObjects.Count; ++noteObjectIndex)
		{
			Destroy(NoteObjects[noteObjectIndex]);
		}
		
		NoteObjects.Clear();
	}

	/** Routine that displays the countdown text "3", "2", "1" and the "Let's Go" text at the beginning of the song.**/ 
	protected IEnumerator DisplayCountdown()
	{
		// Waits half a beat, then shows 3, 2 and 1 one beat apart; "Let's Go" lasts 1.5 beats, the
		// final beat of which is a fade.
		yield return new WaitForSeconds(MyMath.BeatsToSeconds(0.5f, Player.Song.BeatsPerMinute));     
		
		StartCoroutine( DisplayText("3", 1.0f));
		yield return new WaitForSeconds(MyMath.BeatsToSeconds(1.0f, Player.Song.BeatsPerMinute));                            	//Wait 1 beat
		
		StartCoroutine( DisplayText("2", 1.0f));
		yield return new WaitForSeconds(MyMath.BeatsToSeconds(1.0f, Player.Song.BeatsPerMinute));                            	//Wait 1 beat
		
		StartCoroutine( DisplayText("1", 1.0f));
		yield return new WaitForSeconds(MyMath.BeatsToSeconds(1.0f, Player.Song.BeatsPerMinute));                            	//Wait 1 beat
		
		StartCoroutine(DisplayText("Let's Go", 1.5f, 1.0f));
	}

	/// <summary>
	/// Besides ending the countdown, this pauses the SongPlayer, opens the options panel through
	/// the pause button and pauses the audio slider.
	/// </summary>
	protected void StopCountdown()
	{
		StopCoroutine("DisplayCountdown");
		GameObject.Find("GUI Text").guiText.text = string.Empty;

		GetComponent<SongPlayer>().Pause();
		PauseButton.GetComponent<OpenOptions>().openOption();
		Audioslider.GetComponent<AudioSlider>().pauseSlider();
	}
	
	/**Resets the array holding whether a note was hit. **/ 
	protected void ResetHasHitNoteOnStringIndexArray()
	{
		for (int i = 0; i < 3; ++i)
		{
			HasHitNoteOnStringIndexThisFrame[i] = false;
		}
	}
	
	/** Method to show the in game menu if user presses the Escape or Home key.**/ 
	protected void ShowInGameMenuOnKeypress()
	{
		// GetKey stays true while a key is held, so this runs on every frame the key is down and
		// Update reaches this call.
		if (Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Home))
		{
			StopCountdown();
		}
	}
	
	private void OnApplicationPause(bool pauseStatus)
	{
	}
	
	IEnumerator WaitForPause()
	{
		yield return new WaitForSeconds(.1f);
		paused = !paused;
	}

	/** Function to update the notes in the gameplay. Handles hitting and missing notes. **/ 
	protected void UpdateNotes()
	{
		// Each note is moved, then tested for a hit, then for a miss. A hit hides the note, and
		// WasNoteMissed ignores hidden notes, so one note is never counted both ways. IsNoteHit
		// updates Streak before MaxStreak is compared.
		for (int noteIndex = 0; noteIndex < NoteObjects.Count; ++noteIndex)
		{
			UpdateNotePosition(noteIndex);
			
			if (IsNoteHit(noteIndex))
			{
				HideNote(noteIndex);
				NumNotesHit ++;
				
				if (Streak > MaxStreak)
				{
					MaxStreak = Streak;
				}
				
				if (Player.Song.Notes[noteIndex].Length > 0)
				{
					StartTrailHitRoutineForNote(noteIndex);
				}
				else
				{
					ShowFireParticlesForNote(noteIndex);
				}
				
			}
			if (WasNoteMissed(noteIndex))
			{
				HideNote(noteIndex);
				Streak = 0;
				Multiplier = 1;
				NumNotesMissed++;
				// Only modes 0, 3 and 6 lose a life here, and only while the counter lies within
				// that mode's range.
				if(levelMode == 0 && NumManyMiss >= 0 && NumManyMiss <= 40)
				{
					NumManyMiss --;
				}
				if(levelMode == 3 && NumManyMiss >= 0 && NumManyMiss <= 20)
				{
					NumManyMiss --;
				}
				if(levelMode == 6 && NumManyMiss >= 0 && NumManyMiss <= 10)
				{
					NumManyMiss --;
				}
			}
		}
	}

	protected void StartTrailHitRoutineForNote(int index)
	{
		GameObject trail = NoteObjects[index].transform.Find("Trail").gameObject;
		StartCoroutine(TrailHitRoutine(index, trail));
	}

	protected void ShowFireParticlesForNote(int index)
	{
		StartCoroutine(ShowFireParticles(Player.Song.Notes[index].StringIndex));
	}

	protected IEnumerator ShowFireParticles(int stringIndex)
	{
		if(MenuGameView.VibrateStatus==true){
			Vibration.Vibrate(100);
		}
		
		ControlInput.GetStringButton(stringIndex).transform.Find("Flame").particleSystem.Emit(4);
		
		yield return null;
		
		ControlInput.GetStringButton(stringIndex).transform.Find("Flame").particleSystem.Emit(0);
	}

	/// <summary>
	/// The loop ends when the button is released or the hold runs out, and the trail is hidden
	/// either way. Example: Time 10, Length 2, current beat 9.5 gives progress (1 + 9.5 − 10) / 2 =
	/// 0.25, so the trail keeps 75% of its z scale. Each held second adds 10 × Multiplier + 10
	/// points, which is 40 at x3.
	/// </summary>
	protected IEnumerator TrailHitRoutine(int noteIndex, GameObject trail)
	{
		Note note = Player.Song.Notes[noteIndex];
		// Restores the full string color in place of the dimmed tint CreateTrailObject gave the
		// trail.
		trail.renderer.material.color = Colors[note.StringIndex];
		
		ControlInput.GetStringButton(note.StringIndex).transform.Find("RingRing").particleSystem.Play();
		
		Vector3 trailScale = trail.transform.localScale;
		Vector3 trailPosition = trail.transform.localPosition;
		
		// The +1 matches the hit zone: a note's z is (Time − beat − 0.5) / 6 × 20, so it lies
		// between 0.95 and 3.95 when it is roughly 0.8 to 1.7 beats ahead of the current beat.
		while (ControlInput.IsButtonPressed(note.StringIndex) && (Player.GetCurrentBeat(false) + 1 <= note.Time + note.Length))
		{			
			float progress = Mathf.Clamp01((1f + Player.GetCurrentBeat(false) - note.Time) / note.Length);
			
			trail.transform.localScale = new Vector3(trailScale.x, trailScale.y, trailScale.z * (1-progress));
			trail.transform.localPosition = new Vector3(trailPosition.x, trailPosition.y + trailPosition.y * progress, trailPosition.z);
			
			if (progress > 0)
			{
				Score += 10 * Multiplier * Time.deltaTime;
				Score += 10 * Time.deltaTime;
			}
			
			yield return null;
		}
		
		trail.renderer.enabled = false;
		ControlInput.GetStringButton(note.StringIndex).transform.Find("RingRing").particleSystem.Stop();
	}

	protected void HideNote(int index)
	{
		NoteObjects[index].renderer.enabled = false;
	}

	/// <summary>
	/// A hit needs a fresh press on the note's string, no earlier hit on that string this frame, a
	/// visible note and a z inside the hit zone. Grades come from z: above 3.5 is bad, 2.8–3.5
	/// good, 2.1–2.8 great and 1.4–2.1 perfect. A press between 0.95 and 1.4 still returns true and
	/// hides the note but changes no score, grade or streak.
	/// </summary>
	protected bool IsNoteHit(int index)
	{
		Note note = Player.Song.Notes[index];
		if (!ControlInput.WasButtonJustPressed(note.StringIndex))
		{ 
			return false;
		}
		
		if (HasHitNoteOnStringIndexThisFrame[note.StringIndex] == true)
		{
			return false;
		}
		if (!NoteObjects[index].renderer.enabled)
		{
			return false;
		}
		
		if (IsInHitZone(NoteObjects[index]))
		{
			HasHitNoteOnStringIndexThisFrame[note.StringIndex] = true;
			
			// Bad adds points using the multiplier in force before it is reset to 1, then breaks
			// the streak.
			if (NoteObjects[index].transform.position.z < 4.3f) { 				//Bad
				if (NoteObjects[index].transform.position.z > 3.5f) {			
					creatImagaEffect (imageEFF [1]);
					Score += 100 * Multiplier;
					NumBad++;
					Streak = 0;
					Multiplier = 1;
				}
			}
			
			if (NoteObjects[index].transform.position.z <= 3.5f){					//Good
				if(NoteObjects[index].transform.position.z > 2.8f){
					creatImagaEffect(imageEFF[2]);
					Score += 200 * Multiplier;
					NumGood++;
					Streak ++;
				}
			}
			
			// Great restores a life only in modes 0 and 3, up to 40 and 20 respectively.
			if (NoteObjects[index].transform.position.z <= 2.8f){					//Great
				if(NoteObjects[index].transform.position.z > 2.1f){
					creatImagaEffect(imageEFF[3]);
					Score += 300 * Multiplier;
					if(levelMode == 0 && NumManyMiss < 40)
					{
						NumManyMiss ++;
					}
					else if (levelMode == 3 && NumManyMiss < 20)
					{
						NumManyMiss ++;
					}
					NumGreat++;
					Streak ++;
				}
			}
			
			// Perfect restores a life in modes 0, 3 and 6, up to 40, 20 and 10.
			if (NoteObjects[index].transform.position.z <= 2.1f){					//Perfect
				if(NoteObjects[index].transform.position.z >= 1.4f){
					creatImagaEffect(imageEFF[4]);
					Score += 500 * Multiplier;
					if(levelMode == 0 && NumManyMiss < 40)
					{
						NumManyMiss ++;
					}
					else if (levelMode == 3 && NumManyMiss < 20)
					{
						NumManyMiss ++;
					}
					else if (levelMode == 6 && NumManyMiss < 10)
					{
						NumManyMiss ++;
					}
					NumPerfect++;
					Streak ++;
				}
			}
			
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// A note counts as missed once it reaches z ≤ 0 while still visible; by the formula in
	/// UpdateNotePosition that happens half a beat before its Time.
	/// </summary>
	protected bool WasNoteMissed(int index)
	{  
		if (NoteObjects[index].transform.position.z > 0)
		{
			return false;
		}
		
		if (!NoteObjects[index].renderer.enabled)
		{
			return false;
		}
		
		if (NoteObjects[index].transform.position.z < 1.4f){	//miss
			creatImagaEffect(imageEFF[0]);
			NumMiss++;
		}
		
		return true;
	}

	protected void ResetGameStateValues()
	{
		Score = 0;
		Streak = 0;
		MaxStreak = 0;
		Multiplier = 1;
		
		NumNotesMissed = 0;
		NumNotesHit = 0;
		InitNumManyMiss();
	}

	/// <summary>
	/// Starting lives are 15, 8 and 3 for modes 0, 3 and 6; any other mode leaves the value as it
	/// is.
	/// </summary>
	protected void InitNumManyMiss()
	{
		if(levelMode == 0)
		{
			NumManyMiss = 15;
		}
		else if(levelMode == 3)
		{
			NumManyMiss = 8;
		}
		else if(levelMode == 6)
		{
			NumManyMiss = 3;
		}
	}
	
	protected void UpdateNotePosition(int index)
	{
		Note note = Player.Song.Notes[index];
		
		// A note appears when it is under six beats ahead, at about z 18.3, just short of the neck
		// length of 20.
		if (note.Time < Player.GetCurrentBeat(false) + 6) 
		{
			if (!NoteObjects[index].active)
			{
				NoteObjects[index].active = true;
				NoteObjects[index].renderer.enabled = true;
				
				if (Player.Song.Notes[index].Length > 0)
				{
					NoteObjects[index].transform.Find("Trail").renderer.enabled = true;
				}
			}
			
			// z = (Time − beat − 0.5) / 6 × 20. Example: 3.5 beats ahead gives 3 / 6 × 20 = 10,
			// the middle of the neck. Only z changes, and x keeps the string's start position.
			float scale = (note.Time - Player.GetCurrentBeat(false) - 0.5f) / 6;
			
			Vector3 position = NoteObjects[index].transform.position;
			position.z = scale * GetGuitarNeckLength();
			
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
		// With a whole-number streak this equals the streak clamped to 1–99: a streak of 0 shows
		// x1, 5 shows x5 and 150 shows x99.
		Multiplier = Mathf.Ceil(Streak/1);
		Multiplier = Mathf.Clamp(Multiplier, 1, 99);
		
		GameObject.Find("GUI Multiplier").guiText.text = "x" + Mathf.Floor(Multiplier).ToString();
		
		if(Streak != 0)
		{
			GameObject.Find("GUI Multiplier").GetComponent<GUIText>().enabled = true;
			// Runs on every playing frame while Streak is not zero, so a new combo object is
			// instantiated each of those frames.
			createComboEffect(comboEFF);
		}
		else
		{
			GameObject.Find("GUI Multiplier").GetComponent<GUIText>().enabled = false;
		}
	}

	protected void UpdateNeckTextureOffset()
	{
		Vector2 textureOffset = GuitarNeckObject.renderer.material.GetTextureOffset("_MainTex");
		// The texture scrolls one full repeat every six beats, the same rate at which notes cross
		// the 20-unit neck, so notes and neck move together.
		textureOffset.y = 1 - (Player.GetCurrentBeat(false) - 0.5f )/ 6f;
		GuitarNeckObject.renderer.material.SetTextureOffset("_MainTex", textureOffset);
	}

	protected float GetNeckMoveOffset()
	{
		return Time.deltaTime * Player.Song.BeatsPerMinute * (1f / 360f);
	}
	
	protected bool IsInHitZone(GameObject note)
	{	
		return note.transform.position.z < GetHitZoneBeginning() && note.transform.position.z > GetHitZoneEnd();
	}

	protected float GetGuitarNeckLength()
	{	
		return 20.0f;
	}

	/// <summary>
	/// Fills the cache on first use; index must be 0, 1 or 2.
	/// </summary>
	public Color GetColor(int index)
	{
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
	
	protected void DisplayManyMiss()
	{
		// Runs on each playing frame; at zero lives it stops input, notes and music and shows the
		// fail screen, and shows an interstitial only if the ad delay has run out.
		if (NumManyMiss <= 0)
		{
			Audioslider.GetComponent<AudioSlider>().pauseSlider();
			GetComponent<EndOfSongMenu>().HideMenu();
			StopPlaying();
			GetComponent<SongPlayer>().Stop();
			ManyMissGui.SetActive(true);

			if(showads)
			{
				SingletonAds.Instance.ShowGameOverInterstitial();
				SingletonAds.Instance.InitializeGameOver();
			}
		}
	}
	
	/// <summary>
	/// Gives x = −1.6, 0 and 1.6 for strings 0, 1 and 2, with every note starting at the far end of
	/// the neck.
	/// </summary>
	protected Vector3 GetStartPosition(int stringIndex)
	{
		if (stringIndex == 2)
			return new Vector3(stringIndex - 0.4f, 0, GetGuitarNeckLength());
		
		else if (stringIndex == 0)
			return new Vector3(stringIndex - 1.6f, 0, GetGuitarNeckLength());
		
		else
			return new Vector3(stringIndex - 1, 0, GetGuitarNeckLength());
		
	}

	protected GameObject InstantiateNoteFromPrefab(int stringIndex) 
	{
		GameObject noteObject = Instantiate(NotePrefab, GetStartPosition(stringIndex), Quaternion.identity) as GameObject;

		noteObject.renderer.material.color = Colors[stringIndex];
		noteObject.transform.Rotate(new Vector3(-90, 0, 0));

		return noteObject;
	}

	/// <summary>
	/// Tap notes get no trail and return null. A held note gets a collider-less quad 0.33 units
	/// long per beat, tinted to 20% of the string color with its alpha kept and hidden until the
	/// note appears. The name "Trail" is how UpdateNotePosition and StartTrailHitRoutineForNote
	/// find it.
	/// </summary>
	protected GameObject CreateTrailObject(GameObject noteObject, Note note)
	{
		if (note.Length == 0)
		{
			return null;
		}
		
		GameObject trail = GameObject.CreatePrimitive(PrimitiveType.Quad);
		Destroy(trail.GetComponent<MeshCollider>() );
		
		float length = 0.33f * note.Length;
		trail.transform.localScale = new Vector3(0.03f, 1, length);
		trail.transform.parent = noteObject.transform;
		
		// Shifts the trail along the note's local y, which the −90° rotation turned toward the
		// neck. Example: Length 3 gives length 0.99 and a y of −4.2075.
		trail.transform.localPosition = new Vector3(0, -8.5f * length/2, 0.015f);
		
		trail.renderer.material.color = Colors[note.StringIndex] * new Vector4(0.2f, 0.2f, 0.2f, 1);
		trail.renderer.material.shader = Shader.Find("Transparent/Diffuse");
		trail.renderer.material.mainTexture = trailTexture;
		trail.renderer.enabled = false;
		
		trail.name = "Trail";
		
		return trail;
	}

	/// <summary>
	/// The zone is open at both ends, so z must be strictly between 0.95 and 3.95.
	/// </summary>
	protected float GetHitZoneBeginning()
	{
		return 3.95f;
	}

	protected float GetHitZoneEnd()
	{
		return 0.95f;
	}
	
	public void OnSongFinished()
	{
		GameObject.Find("GUI Multiplier").GetComponent<GUIText>().enabled = false;
		ResultGui.SetActive(true);
		
		if(showads)
		{
			SingletonAds.Instance.ShowGameOverInterstitial();
			SingletonAds.Instance.InitializeGameOver();
		}
		
	}

	/// <summary>
	/// Shows the text at full alpha for (duration − fade) beats, then lowers alpha linearly over
	/// fade beats. If another call has replaced the text in the meantime, this call stops fading
	/// and leaves that text alone. With fade 0 the loop is skipped and the text clears after the
	/// duration.
	/// </summary>
	protected IEnumerator DisplayText(string text, float duration, float fade = 0)
	{
		GameObject guiTextObject = GameObject.Find("GUI Text");
		guiTextObject.guiText.text = text;
		
		Color newColor = guiTextObject.guiText.material.color;
		newColor.a = 1.0f;
		guiTextObject.guiText.material.color = newColor;
		
		yield return new WaitForSeconds(MyMath.BeatsToSeconds(duration - fade, Player.Song.BeatsPerMinute));
		
		float fadeTime = MyMath.BeatsToSeconds(fade, Player.Song.BeatsPerMinute);
		float totalFadeTime = fadeTime;
		
		while (fadeTime > 0 && guiTextObject.guiText.text == text)
		{
			newColor = guiTextObject.guiText.material.color;
			newColor.a = fadeTime / totalFadeTime;
			guiTextObject.guiText.material.color = newColor;
			
			fadeTime -= Time.deltaTime;
			
			yield return null;
		}
		
		if (guiTextObject.guiText.text == text)
		{  
			guiTextObject.guiText.text = string.Empty;
		}
	}
	
	/// <summary>
	/// Uses the same offset formula as the neck, so the HUD texture scrolls in step with it.
	/// </summary>
	protected void MoveHud()
	{
		Vector2 textureOffset = hud.renderer.material.GetTextureOffset("_MainTex");
		textureOffset.y = 1 - (Player.GetCurrentBeat(false) - 0.5f )/ 6f;
		hud.renderer.material.SetTextureOffset("_MainTex", textureOffset);
	}
}
