using UnityEngine;

/// <summary>
/// A select-screen button: shows its dialog over the backdrop and enters its state. A stage button
/// (gameType 0 to 8) also sets the game type and the dialog's sprites first.
/// </summary>
public class SelectButton : MonoBehaviour {

    public int gameType = -1;
    public GameObject dialog;
    public StateController.GameState dialogState = StateController.GameState.SelectDialog;

    public void Select () {
        // Shown first, so the dialog's gauge has woken before setSprite fills it.
        dialog.SetActive (true);
        if (gameType >= 0) {
            Singleton<GameController>.Instance.SetGameType ((Data.GameType)gameType);
            dialog.GetComponent<DialogGraphic> ().setSprite (gameType);
        }
        Singleton<StateController>.Instance.motokoBlack.SetActive (true);
        Singleton<StateController>.Instance.ChangeState (dialogState);
    }
}
