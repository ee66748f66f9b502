using UnityEngine;

public class DestroyImageEff : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void DestroyImage(){

		// Destroys the whole GameObject, not just this component.
		Destroy(gameObject);

	}
	public void DisableGuitext(){

		GameObject.Find("GUI Multiplier").GetComponent<GUIText>().enabled = false;

		}
}
