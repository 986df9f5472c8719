/*
 * Hides every album object, then shows each of the first three whose showAlbumData flag is set.
 */
using UnityEngine;

public class ShowAlbumPicture : MonoBehaviour {

    public GameObject[] showObject = new GameObject[3];

    // Use this for initialization
    void Start () {
    
    }
    
    // Update is called once per frame
    void Update () {
    
    }

    public void ShowObject () {
        for (int i = 0, length = showObject.Length; i < length; i++) {
            showObject [i].SetActive (false);
        }

        // Only indices 0 to 2 are checked, so showObject needs at least three entries and any
        // extra ones stay hidden.
        if (Singleton<Data>.Instance.showAlbumData[0]) {
            showObject [0].SetActive (true);
        }        

        if (Singleton<Data>.Instance.showAlbumData[1]) {
            showObject [1].SetActive (true);
        }

        if (Singleton<Data>.Instance.showAlbumData[2]) {
            showObject [2].SetActive (true);
        }
    }
}
