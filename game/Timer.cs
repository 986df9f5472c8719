using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {

    public Text timeText;
    private int min;
    private float sec;
    private bool isStart;

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Splits a count of seconds, so 150 becomes 2 minutes and 30 seconds.
    /// </summary>
    public void SetTimer (int time) {
        min = 0;
        sec = time;
        while (sec >= 60f) {
            sec -= 60f;
            min += 1;
        }
    }
    
    // Update is called once per frame
    void Update () {
        if (isStart) {
            sec -= Time.deltaTime;
            // Ends the round, once, when the last minute has less than one whole second left.
            if (min == 0 && (int)sec == 0) {
                Singleton<GameController>.Instance.GameOver();
                isStart = false;
            }
            // Borrows from the minute, so sec -0.2 becomes min - 1 and sec 59.8.
            if (sec < 0) {
                min -= 1;
                sec += 60f;
            }
            timeText.text = min.ToString("f0") + " : " + Mathf.Floor(sec).ToString("f0");
        }
    }

    public void StartTimer () {
        isStart = true;
    }

    public void StopTimer () {
        isStart = false;
    }
}
