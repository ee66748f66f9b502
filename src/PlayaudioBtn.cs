using UnityEngine;

public class PlayaudioBtn : MonoBehaviour {

	// Use this for initialization

	void Start () {

		// Plays the attached AudioSource once, when this object starts.
		audio.Play();

	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
