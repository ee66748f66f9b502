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

		MusicFolder = new DirectoryInfo(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyMusic));
		int next = 0;
		// Each click shows the next file of the music folder and loads it.
		ClickLocalSong.onClick.AddListener(delegate {
			FileInfo[] songs = MusicFolder.GetFiles();
			FileInfo song = songs[next++ % songs.Length];
			NameLocalSong.text = namelocalsong = song.Name;
			myClip = new WWW("file://" + song.FullName);
		});
	}

	void Update () {
	
	}

}
