/*
 * Advances a slider and percent label by elapsed frame time against the length of the scene's
 * audio clip; pauseSlider and resumeSlider freeze and release that progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioSlider : MonoBehaviour {

	public Slider audioSlider;
	public Text percentTxt;
	float maxRange ;
	float currentRange;
	float ratio;
	float distanceFromMin;
	float sliderRange;
	float sliderPercent;
	bool isPaused = false;


	// Use this for initialization
	void Start () {

		if (Application.loadedLevelName.Equals ("GuitarUnity")) {
			maxRange = GameObject.Find("Guitar").GetComponent<AudioSource>().audio.clip.length;
		} else {
			maxRange = GameObject.Find("AudioMain").GetComponent<AudioSource>().audio.clip.length;
		}



		audioSlider.direction = Slider.Direction.LeftToRight;

	}
	
	// Update is called once per frame
	void Update () {

		if (!isPaused) {
			if(currentRange <= maxRange){
				currentRange += Time.deltaTime;
				ratio = currentRange/maxRange;
				audioSlider.value = ratio;
				distanceFromMin = audioSlider.value - audioSlider.minValue;
				sliderRange = audioSlider.maxValue - audioSlider.minValue;
				// E.g. 30 s into a 120 s clip gives ratio 0.25, which on a 0 to 1 slider shows
				// "25".
				sliderPercent = (100f * (distanceFromMin/sliderRange));
				percentTxt.text = sliderPercent.ToString("0");
			}
		} else {
			// While paused, the last values are re-applied each frame, holding the display.
			audioSlider.value = ratio;
			percentTxt.text = sliderPercent.ToString("0");
		}
	
	}

	public void pauseSlider(){
		isPaused = true;
	}

	public void resumeSlider(){
		isPaused = false;
	}
}
