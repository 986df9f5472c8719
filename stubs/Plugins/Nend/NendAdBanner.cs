// Stand-in for the nend ad plug-in's banner component (NendUnityPlugin.AD.NendAdBanner).
// No ad is drawn here; it only keeps whether the banner is shown.
using UnityEngine;

namespace NendUnityPlugin.AD
{
    public class NendAdBanner : MonoBehaviour
    {
        public bool IsShown;

        public void Show() { IsShown = true; Debug.Log("NendAdBanner " + name + ": shown"); }

        public void Hide() { IsShown = false; Debug.Log("NendAdBanner " + name + ": hidden"); }
    }
}
