[global::System.Serializable]
public class ChkAppListViewScript : global::UnityEngine.MonoBehaviour
{
	public ChkAppListViewScript()
	{
	}
	
	public virtual void Start()
	{
		global::UnityEngine.Debug.Log("審査モードチェック");
		// Each PlayerPrefs write stores the same literal "value", so later readers can only test
		// whether a key exists, not what it holds.
		global::UnityEngine.PlayerPrefs.SetString("isPendingMode", "value");
		global::ChkPendingMode.checkPendingMode();
		global::UnityEngine.PlayerPrefs.SetString("SplashViewInitialize", "value");
		global::Binding2.SplashViewInitialize();
		global::UnityEngine.PlayerPrefs.SetString("SplashView", "value");
		global::UnityEngine.Debug.Log("審査モードチェック２");
	}
	
	public virtual void ShowNews()
	{
		// Only NotReachable is excluded, so a news screen is requested on both carrier and
		// local-area connections.
		if (global::UnityEngine.Application.internetReachability != global::UnityEngine.NetworkReachability.NotReachable) {
			global::UnityEngine.Debug.Log("showNews");
			global::Binding3.SplashView();
		}
	}
	
	public virtual void ShowWall()
	{
		if (global::UnityEngine.Application.internetReachability != global::UnityEngine.NetworkReachability.NotReachable) {
			global::UnityEngine.Debug.Log("showWall");
			global::Binding.ChkAppListView();
		}
	}
	
	/// <summary>
	/// Only logs; nothing changes state when the review-mode reply arrives.
	/// </summary>
	public virtual void CallbackPendingYES()
	{
		global::UnityEngine.Debug.Log("cb審査モードON");
	}
	
	public virtual void CallbackPendingNO()
	{
		global::UnityEngine.Debug.Log("cb審査モードOFF");
	}
	
	public virtual void Main()
	{
	}
	
}
