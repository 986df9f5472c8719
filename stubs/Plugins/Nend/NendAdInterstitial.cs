// Stand-in for the nend ad plug-in's interstitial ad (NendUnityPlugin.AD.NendAdInterstitial).
// There is no ad server here: every Load reports FAILED_AD_REQUEST, so nothing is ever shown.
using System;
using NendUnityPlugin.Common;
using UnityEngine;

namespace NendUnityPlugin.AD
{
    public class NendAdInterstitialLoadEventArgs : EventArgs
    {
        public NendAdInterstitialStatusCode StatusCode { get; }
        public NendAdInterstitialLoadEventArgs(NendAdInterstitialStatusCode statusCode) { StatusCode = statusCode; }
    }

    public class NendAdInterstitialClickEventArgs : EventArgs
    {
        public NendAdInterstitialClickType ClickType { get; }
        public NendAdInterstitialClickEventArgs(NendAdInterstitialClickType clickType) { ClickType = clickType; }
    }

    public class NendAdInterstitial
    {
        public static NendAdInterstitial Instance { get; } = new NendAdInterstitial();

        private NendAdInterstitial() { }

        public event EventHandler<NendAdInterstitialLoadEventArgs> AdLoaded;
#pragma warning disable CS0067 // never raised: no ad is ever shown, so none is clicked
        public event EventHandler<NendAdInterstitialClickEventArgs> AdClicked;
#pragma warning restore CS0067

        public void Load(string apiKey, string spotId)
        {
            Debug.Log("NendAdInterstitial: load spot " + spotId + " failed, no ad server");
            // AdLoaded fires inside Load, before it returns, so handlers run at once; the real
            // plug-in raises it later, once its ad request finishes.
            AdLoaded?.Invoke(this, new NendAdInterstitialLoadEventArgs(NendAdInterstitialStatusCode.FAILED_AD_REQUEST));
        }

        public void Show() { Debug.Log("NendAdInterstitial: nothing is loaded, no ad to show"); }
    }
}
