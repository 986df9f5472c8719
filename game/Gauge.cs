/*
 * Animates a UI slider filling by a given amount over animationTime seconds, and rolls over into
 * the next level when the fill reaches the maximum. A SetAnimation overload stores the amount and
 * the next maximum, then calls CheckSetValue, which splits the amount at the maximum and sets the
 * fill speed. Update moves the slider. On a level-up it resets the slider to zero, applies the new
 * maximum and feeds the leftover back through CheckSetValue. SetCountStop makes the gauge stop at
 * the maximum instead of rolling over.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gauge : MonoBehaviour {
    public Slider slider;
    public int animationValue;
    public bool isStartAnim;
    /// <summary>
    /// Part of the amount that spills past the current maximum, carried into the next level.
    /// </summary>
    public int overValue;
    public float animationGaugeSpeed;
    public float animationTime = 1;
    public float time;
    public bool isEndAnim = false;
    
    private int nextMaxValue;
    private bool isUp;
    private bool isCountStop;

    public Image targetGraphic;
    public Sprite[] showGraphic = new Sprite[12];
    public int[] targetnum = new int[2];

    void Awake(){
        isStartAnim = false;
        isEndAnim = false;
        slider = transform.GetComponent<Slider>();
    }
    void Update () {
        if (isStartAnim) {
            
            slider.value += animationGaugeSpeed * Time.deltaTime;

            time += Time.deltaTime;

            // Once animationTime has passed, this level's fill is done. With isUp and no count
            // stop, the leftover starts a new level, and this can repeat if it also exceeds
            // nextMaxValue.
            if (time > animationTime) {
                if (isUp && !isCountStop) {
                    slider.value = 0;
                    time = 0;
                    transform.GetComponent<Animator>().Play("levelUp");
                    SetSize(0, nextMaxValue);
                    animationValue = overValue;
                    isStartAnim = true;
                    CheckSetValue(overValue);
                    Singleton<SoundPlayer>.Instance.PlaySE(13);
                } else if (isCountStop && isUp) {
                    isStartAnim = false;
                    isEndAnim = true;
                    transform.GetComponent<Animator>().Play("levelUp");
                    Singleton<SoundPlayer>.Instance.PlaySE(13);
                } else {
                    isStartAnim = false;
                    isEndAnim = true;
                }
            }
        }
    }

    public void SetSize (int min, float max) {
        slider.minValue = min;
        slider.maxValue = max;
    }

    public void SetValue (int value) {
        slider.value = value;
        CheckSetValue (value);
    }

    public void SetAnimation (bool isStart) {

        time = 0;
        isStartAnim = isStart;
        if (isStartAnim) {
            Singleton<SoundPlayer>.Instance.PlaySE(12);
        }
    } 

    public void SetAnimation (int value, int nextMaxValue) {

        time = 0;
        this.nextMaxValue = nextMaxValue;
        animationValue = value;
        CheckSetValue (value);
    } 

    public void SetAnimation (bool isStart, int value, int nextMaxValue) {

        time = 0;
        this.nextMaxValue = nextMaxValue;
        animationValue = value;
        
        isStartAnim = isStart;
        CheckSetValue (value);
        if (isStartAnim) {
            Singleton<SoundPlayer>.Instance.PlaySE(12);
        }
    } 

    public void SetGraphic (int charanum, int type) {
        // Each charanum has four sprites, so charanum 1 with type 2 picks index 6. The default
        // array of 12 covers charanum 0 to 2.
        targetGraphic.sprite = showGraphic[charanum*4+type];
        targetnum[0] = charanum;
        targetnum[1] = type;
    }

    public void SetNextGraphic () {
        targetGraphic.sprite = showGraphic[targetnum[0]*4+targetnum[1]+1];
    }

    public void CheckSetValue (float addValue) {
        isEndAnim = false;
        // Example with maxValue 100, value 80, addValue 50 and animationTime 1: overValue is 30
        // and the speed is 20 per second. The slider reaches 100, then Update starts the leftover
        // 30 from zero.
        if (slider.maxValue <= slider.value + addValue && !isCountStop) {
            overValue = (int)(slider.value + addValue - slider.maxValue);
            animationGaugeSpeed = (addValue - overValue)/animationTime;
            isUp = true;
            isCountStop = false;
        } else if (slider.maxValue <= slider.value + addValue && isCountStop) {
            Debug.Log ("count stop");
            overValue = 0;
            animationGaugeSpeed = (addValue - overValue)/animationTime;
            isUp = true;
            isCountStop = true;
        } else {
            Debug.Log (addValue);
            Debug.Log (addValue/animationTime);
            animationGaugeSpeed = addValue/animationTime;
            overValue = 0;
            isUp = false;
        }
    } 

    public bool CheckGaugeMax () {
        if (slider.maxValue <= animationValue || slider.maxValue <= slider.value) {
            return true;
        } else {
            return false;
        }
    }

    public void SetCountStop(bool iscountstop) {
        isCountStop = iscountstop;
    }

    public bool CheckEndAnim () {
        return isEndAnim;
    }

}
