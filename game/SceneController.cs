/*
 * Holds one Canvas per game screen and turns screens on or off by GameScene value. AddScene and
 * DeleteScene only toggle the chosen canvas's GameObject, so several screens can be active at
 * once. Switching screens therefore means deleting the old one and adding the new one. Nothing
 * here records which screen is current.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneController : Singleton<SceneController>
{
    /// <summary>
    /// Each value maps to exactly one canvas field in both switches; a new value needs a new field
    /// and a case in each switch, or both calls do nothing for it.
    /// </summary>
    public enum GameScene
    {
        Logo,
        Title,
        Select,
        Ingame,
        Result,
        Ending,
        Album
    }

    public Canvas logoScene;
    public Canvas titleScene;
    public Canvas selectScene;
    public Canvas ingameScene;
    public Canvas resultScene;
    public Canvas endingScene;
    public Canvas albumScene;

    public Image[] selectCharacter;

    void Start()
    {
    }

    void Update()
    {   

    }

    /// <summary>
    /// Adding a scene that is already active leaves it active.
    /// </summary>
    public void AddScene(GameScene gameScene)
    {
        switch (gameScene)
        {
            case GameScene.Logo:
                logoScene.gameObject.SetActive(true);
                break;
            case GameScene.Title:
                titleScene.gameObject.SetActive(true);
                break;
            case GameScene.Select:
                selectScene.gameObject.SetActive(true);
                break;
            case GameScene.Ingame:
                ingameScene.gameObject.SetActive(true);
                break;
            case GameScene.Result:
                resultScene.gameObject.SetActive(true);
                break;
            case GameScene.Ending:
                endingScene.gameObject.SetActive(true);
                break;
            case GameScene.Album:
                albumScene.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Deactivating only hides the canvas; its components keep their field values until the next
    /// AddScene.
    /// </summary>
    public void DeleteScene(GameScene gameScene)
    {
        switch (gameScene)
        {
            case GameScene.Logo:
                logoScene.gameObject.SetActive(false);
                break;
            case GameScene.Title:
                titleScene.gameObject.SetActive(false);
                break;
            case GameScene.Select:
                selectScene.gameObject.SetActive(false);
                break;
            case GameScene.Ingame:
                ingameScene.gameObject.SetActive(false);
                break;
            case GameScene.Result:
                resultScene.gameObject.SetActive(false);
                break;
            case GameScene.Ending:
                endingScene.gameObject.SetActive(false);
                break;
            case GameScene.Album:
                albumScene.gameObject.SetActive(false);
                break;
        }
    }

}
