/*
 * Holds a heart value that drains during play, and eases a slider toward it each frame.
 * SetMaxHeart should come before SetHeart, because SetHeart clamps to the current maximum.
 * addHeart past the maximum calls GameClear, and draining below zero shows the game over, except
 * in the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class Heart : Singleton<Heart> {
    public Slider heartSlider;
    public bool isTimeover;
    private float heart;
    private float maxheart;
    private bool isChangeheart;

    void Awake(){
        isTimeover = false;
    }

    void Update(){
        if (isChangeheart) {
            if (heart > heartSlider.value) {
                // Each frame closes a share of the gap plus a fixed 0.19, so the slider passes the
                // target slightly and that crossing ends the easing. Decreases divide by half of
                // heartSpeed, so they fall twice as fast.
                heartSlider.value += (heart - heartSlider.value) / Singleton<Data>.Instance.heartSpeed * Time.deltaTime + 0.19f;
                if (heart < heartSlider.value) {
                    isChangeheart = false;
                }
            } else {
                heartSlider.value -= (heartSlider.value - heart) / (Singleton<Data>.Instance.heartSpeed / 2) * Time.deltaTime + 0.19f;
                if (heart > heartSlider.value) {
                 
                  isChangeheart = false;
                }
            }
        }
        // Draining runs only in active play: started, not in an event, not paused, and with the
        // tutorial object hidden. setHeartGuage re-arms the easing on every such frame.
        if (Singleton<GameController>.Instance.isStarted && !Singleton<GameController>.Instance.isEvent && !Singleton<GameController>.Instance.isPause && !Singleton<GameController>.Instance.tutorialObject.activeInHierarchy) {
            
            heart -= Singleton<Data>.Instance.characterData.decreaseHeart * Time.deltaTime; 
            setHeartGuage();
            if (heart < 0 && Singleton<GameController>.Instance.tutorialCount != 0) {
                heart = 1f;
            }
            // GameController.isTimeover makes this fire once. The local isTimeover, set through
            // SetTimeover, only adds the sound and the BGM stop.
            if (heart < 0 && !Singleton<GameController>.Instance.isTimeover) {
                Singleton<GameController>.Instance.ShowGameover(false);
                if (isTimeover) {
                    Debug.Log ("timeoveororr");
                    Singleton<SoundPlayer>.Instance.PlaySE(8);
                    Singleton<SoundPlayer>.Instance.StopBGM();
                }
                Singleton<GameController>.Instance.isTimeover = true;
            }
        }
        // During the tutorial the gauge never shows less than 10.
        if (Singleton<GameController>.Instance.tutorialCount != 0 && heartSlider.value < 10) {
            heart = 10;
            heartSlider.value = 10;
        }
    }

    public void SetTimeover (bool timeover) {
        isTimeover = timeover;
    }

    public void InitHeart () {
        SetHeart (0);
        SetMaxHeart (0);
        heartSlider.value = 0;
        isChangeheart = false;
    }

    public void stopAnimHeart () {
        heartSlider.value = heart;
    }

    public void SetHeart (float value) {
        heart = value;
        if (maxheart < heart) {
            heart = maxheart;
        }
    }

    public void SetMaxHeart (float value) {
        maxheart = value;
    }

    public void addHeart (float value) {
        heart += value;
        if (maxheart < heart) {
            Singleton<GameController>.Instance.GameClear();
        }
        if (maxheart < heart) {
            heart = maxheart;
        }
    }

    public void lostHeart (float value) {
        heart -= value;
        if (heart < 0 && Singleton<GameController>.Instance.tutorialCount == 0) {
            Singleton<GameController>.Instance.GameOver();
        }
    }

    public void setHeartGuage () {
        heartSlider.maxValue = maxheart;
        isChangeheart = true;
    }    

}
