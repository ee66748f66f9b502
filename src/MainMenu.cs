using UnityEngine;

public class MainMenu : BaseMenu
{
    void Start()
    {
        ShowMenu();
    }

    void OnGUI()
    {
        // A hidden menu draws nothing.
        if (isVisible == false)
        {
            return;
        }
        if (CustomSkin)
        {
            GUI.skin = CustomSkin;
        }

        DrawSongButtons();
    }

    /// <summary>
    /// 透過遊玩進入Game模式_可讓玩家選擇歌曲遊玩
    /// </summary>
    void DrawSongButtons()
    {
        GUILayout.BeginArea(new Rect(Screen.width / 2 - 250,
            Screen.height / 2 - 20, 500, 400));
        SongData[] songs = GetComponent<GuitarGameplay>().GetPlaylist();
        // Each pass starts MenuGameView.SongID rather than songs[i]; an empty playlist starts
        // nothing.
        for (int i = 0; i < songs.Length; i++)
        {
            GetComponent<GuitarGameplay>().StartPlaying(MenuGameView.SongID);
            // The break ends this pass, and after hiding the next OnGUI returns early, so the
            // start is not repeated.
            HideMenu();
            break;
        }
        GUILayout.EndArea();
    }

}
