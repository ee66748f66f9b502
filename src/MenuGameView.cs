using UnityEngine;

/// <summary>
/// The menu screen's choices, kept in statics so that the other scenes read them.
/// </summary>
public class MenuGameView : MonoBehaviour {

	public enum States { Menu, Playing }

	/// <summary>
	/// 0 Easy, 3 Normal, 6 Hard.
	/// </summary>
	public static int LevelMode;
	public static int SongID;
	public static bool isBack;
	public static bool VibrateStatus;
	public static bool LocalMode;
	public static float timeDelayAds;
	public static States stateGame;
	/// <summary>
	/// The chosen song's audio, which PlayMainAudio plays.
	/// </summary>
	public static WWW myClip;
}
