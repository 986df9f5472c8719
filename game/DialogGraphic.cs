/*
 * Swaps the name, portrait and mode images of a character dialog to the sprites stored for one
 * game type.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogGraphic : MonoBehaviour {

    public GameObject nameObject;
    public GameObject graphicObject;
    public GameObject modeObject;

    public Sprite[] characterName = new Sprite[9];
    public Sprite[] characterGraphic = new Sprite[9];
    public Sprite[] characterMode = new Sprite[9];
    
	void Start () {
	
	}

	void Update () {
	
	}

    /// <summary>
    /// gameType indexes all three sprite arrays, so it must be valid in each; arrays of nine take 0
    /// to 8.
    /// </summary>
    public virtual void setSprite(int gameType)
    {
        nameObject.GetComponent<Image>().sprite = characterName[gameType];
        graphicObject.GetComponent<Image>().sprite = characterGraphic[gameType];
        modeObject.GetComponent<Image>().sprite = characterMode[gameType];
    }
}
