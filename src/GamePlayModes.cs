using UnityEngine;

public class GamePlayModes : MonoBehaviour {

	public float NumManyMiss;
	public float MaxNumManyMiss;
	

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	protected void UseGamePlayMode(){


		// Only modes 0, 3 and 6 set limits; any other value leaves both fields unchanged.
		switch(MenuGameView.LevelMode){

		case 0: //Easy
			NumManyMiss = 20;
			MaxNumManyMiss = 50;
			break;
		case 3: //Normaol
			NumManyMiss = 10;
			MaxNumManyMiss = 25;
			break;
		case 6: //Hard
			NumManyMiss = 3;
			MaxNumManyMiss = 10;
			break;



		}


	}


}
