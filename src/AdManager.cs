/*
 * Turns ads on or off from a saved "AdsAvailable" flag, where 1 means ads are off. Awake reads the
 * flag, or saves 0 if it is missing. At 1 it hides the ad button; otherwise it fills in the banner
 * and interstitial unit IDs and shows the button. Start runs only when ads are on: it sets
 * Instance and starts the Admob plugin with the IDs that Awake stored, so Awake has to run first.
 * Every interstitial show request schedules a reload one second later.
 */
using System.Collections;
using admob;
using UnityEngine;



public class AdManager : MonoBehaviour
{
    public int adCount;
    // defaultBanner
    private string bannerID;


    // video id
    private string videoID;

    public int displayAds;
    public GameObject AdButton;

    public int adsAvailable = 1;
    /// <summary>
    /// Assigned only in Start, and only when ads are on, so it stays null while ads are off.
    /// </summary>
    public static AdManager Instance { get; set; }

    //Unity methods
    private void Awake()
    {

        if (PlayerPrefs.HasKey("AdsAvailable"))
        {
            adsAvailable = PlayerPrefs.GetInt("AdsAvailable");

        }
        else
        {
            adsAvailable = 0;
            PlayerPrefs.SetInt("AdsAvailable", adsAvailable);
        }

        // A missing key has just been saved as 0, so a first launch takes the ads branch.
        if (adsAvailable == 1)
        {
            
            TurnOffAds();
        }
        else
        {
            RequestBanner();
            RequestInterstitial();
            AdButton.SetActive(true);
        }
        
    }

    void Start()
    {
        if (adsAvailable == 1)
        {
            
            return;
        }
        adCount = 0;
        Instance = this;
        // bannerID and videoID must already be set by RequestBanner and RequestInterstitial in
        // Awake.
        Admob.Instance().initAdmob(bannerID, videoID);

        Admob.Instance().loadInterstitial();
    }

    // Requests
    public void RequestBanner()
    {
        bannerID = "YOUR_BANNER_AD_UNIT_ID";

    }

    public void ShowBanner()
    {
        Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0, "defaultBanner");
    }

    public void DestroyBanner()
    {
        Admob.Instance().removeBanner("defaultBanner");
    }

    public void RequestInterstitial()
    {
        videoID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    }

    public void ShowInterstitial()
    {

        if (Admob.Instance().isInterstitialReady())
        {

            Admob.Instance().showInterstitial();

            StartCoroutine(WaitInter());
        }
        else
        {
            print("Interstitial is not ready yet");
        }
        StartCoroutine(WaitInter());
    }

    /// <summary>
    /// After one second, resets adCount and preloads the next interstitial, so a later
    /// ShowInterstitial can find one ready.
    /// </summary>
    IEnumerator WaitInter() {

        yield return new WaitForSeconds(1f);
        adCount = 0;
        Admob.Instance().loadInterstitial();
    }

    /// <summary>
    /// Saving 1 makes every later Awake skip ad setup, and Start then returns early.
    /// </summary>
    public void TurnOffAds() {
        AdButton.SetActive(false);
        adsAvailable = 1;
        PlayerPrefs.SetInt("AdsAvailable", adsAvailable);
    }
}
