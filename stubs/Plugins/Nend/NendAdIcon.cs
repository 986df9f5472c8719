// Stand-in for the nend ad plug-in's icon component (NendUnityPlugin.AD.NendAdIcon).
// No icons are drawn here; it keeps whether they are shown and the last layout given.
using NendUnityPlugin.Layout;
using UnityEngine;

namespace NendUnityPlugin.AD
{
    public class NendAdIcon : MonoBehaviour
    {
        public bool IsShown;
        public NendAdIconLayoutBuilder LayoutBuilder;

        public void Layout(NendAdIconLayoutBuilder builder) { LayoutBuilder = builder; }

        public void Show() { IsShown = true; Debug.Log("NendAdIcon " + name + ": shown"); }

        public void Hide() { IsShown = false; Debug.Log("NendAdIcon " + name + ": hidden"); }
    }
}
