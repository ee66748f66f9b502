using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class OpenLocalSong : MonoBehaviour {


	public static WWW myClip;
	public Text NameLocalSong;
	/// <summary>
	/// Static, so every instance shares this value, separate from the NameLocalSong Text field.
	/// </summary>
	public static string namelocalsong;
	DirectoryInfo MusicFolder;
	public Button ClickLocalSong;

	void Awake(){

	
	}

	void Update () {
	
	}

}
