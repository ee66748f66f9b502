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

		MusicFolder = new DirectoryInfo(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyMusic, System.Environment.SpecialFolderOption.DoNotVerify));
		int next = 0;
		// Each click shows the next file of the music folder and loads it. A missing or empty
		// folder picks nothing.
		ClickLocalSong.onClick.AddListener(delegate {
			FileInfo[] songs = MusicFolder.Exists ? MusicFolder.GetFiles() : new FileInfo[0];
			if (songs.Length == 0) {
				return;
			}
			FileInfo song = songs[next++ % songs.Length];
			NameLocalSong.text = namelocalsong = song.Name;
			myClip = new WWW("file://" + song.FullName);
		});
	}

	void Update () {
	
	}

}
