// Stand-in for the adcrops review-mode / app-wall plug-in's bindings. Nothing is drawn here;
// each call prints what it would show. With no review server the review-mode answer is NO, sent
// on the next frame as a server's reply would arrive.
using UnityEngine;

public static class ChkPendingMode
{
    public static void checkPendingMode()
    {
        Debug.Log("adcrops: review mode check, no review server, answer NO");
        new GameObject("adcrops reply").AddComponent<PendingReply>();
    }

    /// <summary>Sends the answer from its first Update, then goes inactive.</summary>
    private class PendingReply : MonoBehaviour
    {
        private void Update()
        {
            gameObject.SetActive(false);
            GameObject camera = GameObject.Find("Main Camera");
            if (camera == null) { Debug.Log("adcrops: no Main Camera to answer"); return; }
            camera.SendMessage("CallbackPendingNO");
        }
    }
}

public static class Binding
{
    public static void ChkAppListView() { Debug.Log("adcrops: showing app list wall"); }
}

public static class Binding2
{
    public static void SplashViewInitialize() { Debug.Log("adcrops: splash view initialized"); }
}

public static class Binding3
{
    public static void SplashView() { Debug.Log("adcrops: showing splash (news) view"); }
}
