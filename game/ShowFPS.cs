/*
 * Once per second, writes the frame count and the screen width, height and dpi to targetText.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowFPS : MonoBehaviour {
    
    public Text targetText;
    
    private int frameCount;
  	private float nextTime;
  
	void Start () {
  		nextTime = Time.time + 1;
	}
	
	void Update () {
  
   		frameCount++;
  		if(Time.time >= nextTime) {
    			targetText.text = frameCount.ToString()+"FPS\n"+"x"+Screen.width+"\ny"+Screen.height+"\ndpi"+Screen.dpi;
    			frameCount = 0;
    			// Advancing nextTime by one keeps the windows on whole-second steps.
    			nextTime++;
  		}
	}
}
