/*
 * Flips through page objects with horizontal mouse or touch drags, showing one page at a time and
 * wrapping at both ends.
 */
using UnityEngine;

public class Page : MonoBehaviour {

    public GameObject imageScreen;
    public GameObject[] pageScreen;
    private float startX;
    private int page = 0;

	// Use this for initialization
	void Awake () {
	    
	}
	
	// Update is called once per frame
	void Update () {
        CheckPosition ();
	}

    void CheckPosition () {
        if (Input.GetMouseButtonDown (0)) {
            startX = Input.mousePosition.x;
        }
        
        if (Input.GetMouseButtonUp (0) && !imageScreen.activeInHierarchy) {
            // A drag left of more than a quarter screen width goes forward, and one to the right
            // goes back. On an 800-pixel screen, pressing at 400 and releasing at 100 passes only
            // this test.
            if (startX > Input.mousePosition.x - Screen.width / 4) {
                NextPage ();
            }
            
            // A release within a quarter width of the press passes both tests. With two or more
            // pages, NextPage then BackPage run and the page ends unchanged.
            if (startX < Input.mousePosition.x + Screen.width / 4) {
                BackPage ();
            } 
        }
    }

    void BackPage () {
        if (page > 0) {
            Debug.Log ("move left");
            pageScreen [page - 1].SetActive (true);
            pageScreen [page].SetActive (false);
            page -= 1;
        } else {
            Debug.Log ("move last");
            pageScreen [pageScreen.Length - 1].SetActive (true);
            pageScreen [page].SetActive (false);
            page = pageScreen.Length - 1;
        }
    }
    void NextPage () {
        if (pageScreen.Length - 1 > page) {
            Debug.Log ("move right");
            pageScreen [page + 1].SetActive (true);
            pageScreen [page].SetActive (false);
            page += 1;
        } else {
            Debug.Log ("move first");
            pageScreen [0].SetActive (true);
            pageScreen [page].SetActive (false);
            page = 0;
        }
    }

    /// <summary>
    /// Out-of-range values clamp to the first or last page, then every page is hidden and that one
    /// is shown.
    /// </summary>
    public void SetPage (int pageValue) {
        page = pageValue;
        if (page < 0) {
            page = 0;
        } else if (page >= pageScreen.Length) {
            page = pageScreen.Length - 1;
        }

        for (int i = 0, length = pageScreen.Length; i < length; i++) {
            pageScreen [i].SetActive (false);
        }
        pageScreen [page].SetActive (true);
    }
}
