/*
 * Logs how often each of randRange buckets is drawn over loopValue calls to Random.Range. The
 * integer overload excludes its upper bound, so 5000 draws over 2 buckets give about 2500 each.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandInspect : MonoBehaviour {

    public int loopValue = 5000;
    public int randRange = 2;
    
    private List<int> randValue = new List<int>();

	// Use this for initialization
	void Start () {
        for (int i = 0; i < randRange; ++i) {
            randValue.Add (0);   
        }
        
        SetRand ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void SetRand () {
        for (int i = 0; i < loopValue; ++i) {
            randValue[Random.Range(0, randRange)]++;
        }
        
        for (int i = 0; i < randRange; ++i) {
            Debug.Log (randValue[i]);
        }
    }
}
