// Stand-in for the adcrops review-mode / app-wall plug-in's bindings. Nothing is drawn here;
// each call prints what it would show. With no review server the review-mode answer is NO.
using UnityEngine;

public static class ChkPendingMode
{
    public static void checkPendingMode()
    {
        Debug.Log("adcrops: review mode check, no review server, answer NO");
        GameObject camera = GameObject.Find("Main Camera");
        if (camera == null) { Debug.Log("adcrops: no Main Camera to answer"); return; }
        camera.SendMessage("CallbackPendingNO");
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
