/*
 * Tracks which screen or dialog the game is in and turns the Escape key, which Unity also raises
 * for the Android back button, into the matching step back. Other code records each transition
 * through ChangeState. Update polls the key every frame, and BackButton switches on the recorded
 * state to close dialogs, change screens through GameController, or ask to quit, mostly playing
 * sound effect 0. While the tutorial flag is set, the key only closes the tutorial dialog.
 */
using UnityEngine;

public class StateController : Singleton<StateController> {

    /// <summary>
    /// Values missing from BackButton's switch, such as OpenCharacterDialog, make the back key do
    /// nothing.
    /// </summary>
    public enum GameState
    {
        Logo,
        Title,
        Select,
        SelectDialog,
        Album,
        AlbumEnding,
        Ingame,
        IngamePause,
        IngameEvent,
        Result,
        Ending,
        OpenCharacter,
        OpenCharacterDialog,
        OpenAlbumDialog,
        MotokoOpenDialog,
        MotokoProfileDialog,
        CheckOpenCharacter,
        CheckAlbumDialog
    }

    public GameObject selectDialog;
    public Animator AlbumAnimator;
    public GameObject tutorialDialog;
    public AnimationObject tutorialDialogButton;
    public GameObject AlbumDialog;
    public GameObject AlbumDialog2;
    public GameObject MotokoOpenDialog;
    public GameObject MotokoProfileDialog;
    public GameObject CheckOpenDialog;
    public GameObject CheckCharacterDialog;
    public GameObject motokoBlack;

    /// <summary>
    /// When true, the back key closes the tutorial dialog instead of acting on gameState; it is
    /// cleared by that key press or by SetIsTutorial.
    /// </summary>
    bool isTutorial;

    public GameState gameState;
    void Start()
    {
        // Start sets Logo, a state in which the back key is ignored.
        gameState = GameState.Logo;
    }

    void Update () {

        BackButton();
    
    }

    public void BackButton()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The tutorial check comes first so the key cannot act on the screen beneath an open
            // tutorial.
            if (!isTutorial)
            {
                switch (gameState)
                {
                    case GameState.Logo:
                        break;
                    case GameState.Title:
                        DialogManager.Instance.SetLabel("OK", "キャンセル", "Close");
                        // Quits only when the dialog callback reports true; any other answer
                        // leaves the title screen as it is.
                        DialogManager.Instance.ShowSelectDialog("終了しますか？", (result) =>
                        {
                            if (result)
                            {
                                Application.Quit();
                            }
                        });
                        break;
                    case GameState.Select:
                        Singleton<GameController>.Instance.ChangeScreen(SceneController.GameScene.Title, true);
                        Singleton<SoundPlayer>.Instance.PlaySE(0);
                        break;
                    case GameState.SelectDialog:
                        // Each dialog case that returns to Select also turns motokoBlack off
                        // together with its dialog.
                        ChangeState(GameState.Select);
                        motokoBlack.SetActive(false);
                        selectDialog.SetActive(false);
                        Singleton<SoundPlayer>.Instance.PlaySE(0);

                        break;
                    case GameState.Album:
                        Singleton<GameController>.Instance.ChangeScreen(SceneController.GameScene.Select, true);
                        selectDialog.SetActive(false);
                        Singleton<SoundPlayer>.Instance.PlaySE(0);
                        break;
                    case GameState.AlbumEnding:
                        // Returns from an ending view to the album list: plays the fade-out, shows
                        // the ad banner and records Album.
                        AlbumAnimator.Play("album_fadeout");
                        Singleton<GameController>.Instance.nendAdBanner.Show();
                        ChangeState(GameState.Album);
                        Singleton<SoundPlayer>.Instance.PlaySE(0);
                        break;
                    case GameState.Ingame:
                        break;
                    case GameState.IngamePause:
                        // The state is not changed here directly; only ActivePause(false) is
                        // called.
                        Singleton<GameController>.Instance.ActivePause(false);
                        Singleton<SoundPlayer>.Instance.PlaySE(0);
                        break;
                    case GameState.IngameEvent:
                        break;
                    case GameState.Result:
                        break;
                    case GameState.Ending:
                        break;
                    case GameState.OpenCharacter:
                        ChangeState(GameState.Select);
                        // OpenCharacter returns to Select and hides the tutorial dialog button
                        // rather than a dialog object.
                        tutorialDialogButton.hideObject();
                        motokoBlack.SetActive(false);
                        Singleton<SoundPlayer>.Instance.PlaySE(0);
                        break;
                    case GameState.OpenAlbumDialog:
                        ChangeState(GameState.Select);
                        AlbumDialog.SetActive(false);
                        AlbumDialog2.SetActive(false);
                        motokoBlack.SetActive(false);
                        Singleton<SoundPlayer>.Instance.PlaySE(0);
                        break;
                    case GameState.CheckAlbumDialog:
                        ChangeState(GameState.Select);
                        CheckCharacterDialog.SetActive(false);
                        motokoBlack.SetActive(false);
                        Singleton<SoundPlayer>.Instance.PlaySE(0);
                        break;
                    case GameState.MotokoOpenDialog:
                        ChangeState(GameState.Select);
                        MotokoOpenDialog.SetActive(false);
                        motokoBlack.SetActive(false);
                        // After this dialog closes, if any of album entries 3, 4 or 5 is set, the
                        // album dialog opens next and motokoBlack is turned back on. The sound
                        // plays only in that branch, and the state stays Select unless
                        // OpenAlbumDialog changes it.
                        if (Singleton<Data>.Instance.showAlbumData[3] || Singleton<Data>.Instance.showAlbumData[4] || Singleton<Data>.Instance.showAlbumData[5])
                        {
                            Singleton<GameController>.Instance.OpenAlbumDialog();
                            motokoBlack.SetActive(true);

                            Debug.Log("openalbum");
                            Singleton<SoundPlayer>.Instance.PlaySE(0);
                        }

                        break;
                    case GameState.MotokoProfileDialog:
                        ChangeState(GameState.Select);
                        MotokoProfileDialog.SetActive(false);
                        motokoBlack.SetActive(false);
                        Singleton<SoundPlayer>.Instance.PlaySE(0);
                        break;
                    case GameState.CheckOpenCharacter:
                        ChangeState(GameState.Select);
                        CheckOpenDialog.SetActive(false);
                        motokoBlack.SetActive(false);
                        Singleton<SoundPlayer>.Instance.PlaySE(0);
                        break;

                }
            }
            else {
                // Hides the tutorial dialog and clears the flag, so the next press acts on
                // gameState again.
                tutorialDialog.SetActive(false);
                SetIsTutorial(false);
                Singleton<SoundPlayer>.Instance.PlaySE(0);
            }
        }
    }

    /// <summary>
    /// Only sets the field and logs it; nothing is shown or hidden, so callers must pair it with
    /// the matching activation.
    /// </summary>
    public void ChangeState(GameState nextState)
    {
        gameState = nextState;
        Debug.Log("ChangeState : " + nextState.ToString());
    }

    public GameState GetState()
    {
        return gameState;
    }



    public void SetIsTutorial(bool isTutorial)
    {
        this.isTutorial = isTutorial;
    }



}
