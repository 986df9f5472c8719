/*
 * Shows a number as digit sprites, with countObject[0] holding the ones digit, [1] the tens, and
 * so on. It then shifts the row by an offset that depends on the digit count.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumSprite : MonoBehaviour {
	public GameObject[] countObject;
	public GameObject[] countPosition;
	public Sprite voidGraphic;
    
    [SerializeField]
    private Sprite[] numberSprite;
    public int eventShiftX = -50;
    // Use this for initialization
    void Awake () {

    }
    
    public void setValue (int value) {
		int valueLength = 0;
		for (int i = 0, length = countObject.Length; i < length; ++i) {
			countObject [i].SetActive (false);
			countObject [i].GetComponent<RectTransform> ().anchoredPosition = countPosition[i].GetComponent<RectTransform>().anchoredPosition;
		}

        // Zero or a negative value shows nothing, and digits beyond countObject.Length are
        // dropped.
        for (int i = 0, length = countObject.Length; i < length; ++i) {
			if (value <= 0) {
				break;
			}
			valueLength++;
	        countObject [i].SetActive (true);
			Animator animator = countObject [i].GetComponent<Animator> ();
	        if (animator != null) {
	            animator.Play ("comboAnim");
	        }
	        countObject [i].GetComponent<Image> ().sprite = numberSprite[value % 10];
	        value /= 10;
	    }
        // One digit moves by twice eventShiftX, an even count moves every object by eventShiftX,
        // and odd counts above one stay put. For 42, slot 0 shows 2 and slot 1 shows 4, and both
        // shift by -50.
        if (valueLength == 1) {
            countObject [0].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (countObject [0].GetComponent<RectTransform> ().anchoredPosition.x + eventShiftX * 2, countObject [0].GetComponent<RectTransform> ().anchoredPosition.y);
        } else if (valueLength % 2 == 0) {
            for (int i = 0, length = countObject.Length; i < length; ++i) {
                countObject [i].GetComponent<RectTransform> ().anchoredPosition = new Vector2 (countObject [i].GetComponent<RectTransform> ().anchoredPosition.x + eventShiftX, countObject [i].GetComponent<RectTransform> ().anchoredPosition.y);
            }
        }
    }
}
