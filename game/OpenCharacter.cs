/*
 * Hides the lock key of each character whose friendly level meets its open condition, and plays
 * the opening for the index GameController marks in openCharacterFlag.
 */
using UnityEngine;

public class OpenCharacter : MonoBehaviour {
    public bool isAllCondition;
    public int[] type;
    public GameObject[] openKey;
    public int[] openCondition;

    // Use this for initialization
    void Awake () {
    
    }
    
    // Update is called once per frame
    void Update () {
    
    }

    public void OpenKeyObject () {
        if (!isAllCondition) {
            for (int i = 0, length = openCondition.Length; i < length; i++) {
                Debug.Log (Singleton<GameController>.Instance.openCharacterFlag);
                if (Singleton<Data>.Instance.friendlyLevel[type[i]] >= openCondition[i]) {
                 
                    // The key at index openCharacterFlag plays keyOpen, switches to IngameEvent
                    // and plays SE 11 instead of vanishing. type and openKey need as many entries
                    // as openCondition.
                    if (Singleton<GameController>.Instance.openCharacterFlag != i) {
                        openKey[i].SetActive (false);
                    } else {
                        openKey[i].transform.GetComponent<Animator>().Play("keyOpen");
                        Singleton<StateController>.Instance.ChangeState (StateController.GameState.IngameEvent);
                        Singleton<SoundPlayer>.Instance.PlaySE(11);
                    }
                }
            }
        } else {
            // This branch checks only the first three conditions, and indexes friendlyLevel
            // directly rather than through type.
            for (int i = 0; i < 3; i++) {
                if (Singleton<Data>.Instance.friendlyLevel[i] >= openCondition[i]) {
                    openKey[i].SetActive (false);
                }
            }
        }
    }
}
