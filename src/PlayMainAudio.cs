/*
 * Loads the menu's clip into this audio source, then plays it once gameplay has stayed paused for
 * three seconds of frame time and the clip is ready.
 */
using UnityEngine;

public class PlayMainAudio : MonoBehaviour {

	protected GuitarGameplay GuitarGamePlay;
	float timeSongDelay = 3f;

	// Use this for initialization
	void Start () {
		GuitarGamePlay = GameObject.Find("Guitar").GetComponent<GuitarGameplay>();
		audio.clip = MenuGameView.myClip.GetAudioClip(false,false);
	}
	
	// Update is called once per frame
	void Update () {

		if(GuitarGamePlay.paused && timeSongDelay > 0){
			timeSongDelay -= Time.deltaTime;
		}

		if(timeSongDelay <=0 && !audio.isPlaying && audio.clip.isReadyToPlay && GuitarGamePlay.paused == true){
		audio.Play();
	
		}
	}
}
