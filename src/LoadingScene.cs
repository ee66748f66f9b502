using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour {
    #region Variables
    public string levelToLoad;// name of scene to load in online mode
    public string levelToLoad2;// name of scene to load in local mode
    public GameObject backGround;
    public Text NameSong;
    #endregion
    #region Unity function
    // Use this for initialization
    void Start() {

    }
    // Update is called once per frame
    void Update() {
    }
    #endregion
    #region Manage scene
    #region Online mode
    public void loadScene() {
        StartCoroutine(DisplayLoadingScreen(levelToLoad));
        // Only a Menu state becomes Playing; other states stay as they are.
        if (MenuGameView.stateGame == MenuGameView.States.Menu) {
            MenuGameView.stateGame = MenuGameView.States.Playing;
        }
    }
    #endregion
    #region Local mode
    public void loadScene2() {
        // Only local mode with a song label loads the local scene; anything else falls back to the
        // online scene. In local mode, a name not ending in mp3 or wav loads nothing and leaves
        // the state unchanged.
        if (MenuGameView.LocalMode && NameSong != null) {
            // EndsWith here is case-sensitive, so "MP3" or "WAV" endings are rejected.
            if (NameSong.text.EndsWith("mp3") || NameSong.text.EndsWith("wav")) {
                StartCoroutine(DisplayLoadingScreen(levelToLoad2));
                if (MenuGameView.stateGame == MenuGameView.States.Menu) {
                    MenuGameView.stateGame = MenuGameView.States.Playing;
                }
            }
        }
        else {
            StartCoroutine(DisplayLoadingScreen(levelToLoad));
            if (MenuGameView.stateGame == MenuGameView.States.Menu) {
                MenuGameView.stateGame = MenuGameView.States.Playing;
            }
        }
    }

    // The coroutine runs on its own at the same time as Update() and takes the name of the level to load.
    IEnumerator DisplayLoadingScreen(string level) {

        // Start an asynchronous operation to load the scene that was passed to the DisplayLoadingScreen coroutine.
        AsyncOperation async = Application.LoadLevelAsync(level);
        // While the asynchronous operation to load the new scene is not yet complete, continue waiting until it's done.
        while (!async.isDone) {
            backGround.SetActive(true);
            yield return async;
        }
    }
    #endregion
    #endregion
}
