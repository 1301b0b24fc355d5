// Stand-in for the Admob ad plugin (admob.Admob, admob.AdSize). Not the ad service: no ad shows
// before initAdmob; each ad shown or removed is reported in the log.
using System.Collections.Generic;
using UnityEngine;

namespace admob
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class Admob
    {
        static Admob instance;
        bool initialised, interstitialReady;
        readonly HashSet<string> banners = new HashSet<string>();

        public static Admob Instance() => instance ??= new Admob();

        public void initAdmob(string bannerID, string fullID) => initialised = true;

        public void loadInterstitial() => interstitialReady = initialised;

        public bool isInterstitialReady() => interstitialReady;

        public void showInterstitial()
        {
            if (!interstitialReady) return;
            interstitialReady = false;
            Debug.Log("Admob shows the interstitial");
        }

        public void showBannerRelative(AdSize size, int position, int marginY, string instanceName)
        {
            if (!initialised) return;
            banners.Add(instanceName);
            Debug.Log("Admob shows banner " + instanceName);
        }

        public void removeBanner(string instanceName)
        {
            if (banners.Remove(instanceName)) Debug.Log("Admob removes banner " + instanceName);
        }
    }
}
