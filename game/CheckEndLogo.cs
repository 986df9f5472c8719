using UnityEngine;

public class CheckEndLogo : MonoBehaviour {

    public string endStateName = "EndState";
    
    private AnimatorStateInfo animInfo;
    public Animator animator;
    public SceneController.GameScene nextScene;

	// Use this for initialization
	void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
    }

    /// <summary>
    /// Hands nextScene, set in the Inspector, to GameController.ChangeScreen.
    /// </summary>
    public void ChangeNextScene () {
        Singleton<GameController>.Instance.ChangeScreen (nextScene, true);
    }
}
