using UnityEngine;
using UnityEngine.UI;

public class adcropsMaincamera : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Stores the review-mode flag in PlayerPrefs under "isShowPendingMode": 1 here, 0 in
	/// CallbackPendingNO.
	/// </summary>
	public void CallbackPendingYES() {
		Debug.Log ("cb審査モードON");			
		PlayerPrefs.SetInt ("isShowPendingMode", 1);
	}
	
	public void CallbackPendingNO() {
		Debug.Log ("cb審査モードOFF");
		PlayerPrefs.SetInt ("isShowPendingMode", 0);
	}
}
