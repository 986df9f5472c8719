/*
 * Unity component whose Start writes a PlayerPrefs marker before each of two static setup calls
 * and one after them; ShowNews and ShowWall open static Binding views only when online, and both
 * callbacks just log.
 */
using UnityEngine;

[System.Serializable]
public class ChkAppListViewScript : MonoBehaviour
{
	public virtual void Start()
	{
		Debug.Log("審査モードチェック");
		PlayerPrefs.SetString("isPendingMode", "value");
		ChkPendingMode.checkPendingMode();
		PlayerPrefs.SetString("SplashViewInitialize", "value");
		Binding2.SplashViewInitialize();
		PlayerPrefs.SetString("SplashView", "value");
		Debug.Log("審査モードチェック２");
	}
	
	public virtual void ShowNews()
	{
		// When offline the view is skipped outright; nothing retries it later.
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			Debug.Log("showNews");
			Binding3.SplashView();
		}
	}
	
	public virtual void ShowWall()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			Debug.Log("showWall");
			Binding.ChkAppListView();
		}
	}
	
	public virtual void CallbackPendingYES()
	{
		Debug.Log("cb審査モードON");
	}
	
	public virtual void CallbackPendingNO()
	{
		Debug.Log("cb審査モードOFF");
	}
	
}
