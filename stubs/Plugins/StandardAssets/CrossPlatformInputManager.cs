// Stand-in for Unity's standard assets CrossPlatformInputManager: reads the keyboard only.
using System;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static bool GetButtonDown(string name)
        {
            if (name == "Jump") return Input.GetKeyDown(KeyCode.Space);
            throw new ArgumentException("no button named " + name);
        }

        public static float GetAxis(string name)
        {
            if (name != "Horizontal") throw new ArgumentException("no axis named " + name);
            // The keys give exactly -1, 1 or 0 at once, unlike Unity's smoothed Horizontal axis.
            if (Input.GetKey(KeyCode.LeftArrow)) return -1f;
            if (Input.GetKey(KeyCode.RightArrow)) return 1f;
            return 0f;
        }
    }
}
