// Stand-in for the nend ad plug-in (NendUnityPlugin.Common): the enums the game's scripts use.
using System;

namespace NendUnityPlugin.Common
{
    public enum Orientation { UNSPECIFIED = 0, VERTICAL = 1, HORIZONTAL = 2 }

    [Flags]
    public enum Gravity
    {
        LEFT = 1, RIGHT = 2, CENTER_HORIZONTAL = 4,
        TOP = 8, BOTTOM = 16, CENTER_VERTICAL = 32,
    }

    public enum NendAdInterstitialStatusCode
    {
        SUCCESS, INVALID_RESPONSE_TYPE, FAILED_AD_REQUEST, FAILED_AD_INCOMPLETE, FAILED_AD_DOWNLOAD,
    }

    public enum NendAdInterstitialClickType { CLOSE = 0, DOWNLOAD = 1, INFORMATION = 2 }
}
