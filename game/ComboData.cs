/*
 * Controls a combo display: it replays its Animator's "combo" state on each reflectCombo call and
 * hides or shows its GameObject.
 */
using UnityEngine;


public class ComboData : MonoBehaviour {

    private Animator comboAnim;
   
	void Awake () {
        comboAnim = GetComponent<Animator>();
	}

    void Update () {
	
	}

    public void reflectCombo()
    {
        comboAnim.Play("combo");
    }

    public void hideCombo()
    {
        gameObject.SetActive(false);
    }

    public void showCombo()
    {
        gameObject.SetActive(true);
    }

}
