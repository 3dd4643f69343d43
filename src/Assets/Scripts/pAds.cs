/*
 * Loads and shows AdMob rewarded videos and interstitials, and routes their events back into the
 * game. Start publishes the component as ADS, initialises the SDK, hooks the shared rewarded-video
 * instance, and asks for the first video and interstitial. The rewarded side uses
 * isRewardedRequested to avoid stacking loads, while the interstitial object is rebuilt after each
 * close or failure. Both ad types pause music while open and resume it on close, and failed loads
 * retry after ten seconds through Invoke.
 */
using UnityEngine;
using System;
using GoogleMobileAds.Api;
using UnityEngine.UI;

public class pAds : MonoBehaviour {

    /// <summary>
    /// Switches both request builders to the test-branch ad unit ids and adds a test device to each
    /// request.
    /// </summary>
    private bool isTest = false;

    /// <summary>
    /// Assigned in Start, so the last instance to run Start is the one other scripts reach.
    /// </summary>
    public static pAds ADS;

    public Text tDebug;

    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;
    /// <summary>
    /// Cell that asked for the current rewarded video; it is told on reward, and when it is absent
    /// pGame gets the reward on close instead.
    /// </summary>
    private pCell cell;


    /// <summary>
    /// Set only by the reward callback and reset by each showRewarded call, so a video closed early
    /// leaves it false.
    /// </summary>
    private bool isRewardedCompleted = false;

    private bool isRewardedRequested = false;

    /// <summary>
    /// Records that an isInit interstitial was actually shown, which limits those to one per
    /// component lifetime.
    /// </summary>
    private bool isInitShown = false;





    public void Start() {
        ADS = this;


        MobileAds.Initialize("YOUR_ADMOB_APP_ID");
        initRewarded();
        RequestRewardBasedVideo();
        initInterstitial();
    }


    private void initInterstitial() {
        // When the saved removeAds flag is 1, no interstitial is built, so the field stays null
        // and showInterstitial never shows one.
        bool removeAds = (pSaver.saver().loadInt("removeAds") == 1);
        if (removeAds) {

            RequestRewardBasedVideo();
            return;
        }


        RequestInterstitial();
    }

    #region REWARDED
    private void initRewarded() {
        //Instantiate
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        initRewardedCallbacks();
    }


    private void initRewardedCallbacks() {

        //list of callback
        // Called when an ad request has successfully loaded.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
    }

    public void RequestRewardBasedVideo() {
        
        // Guards only while a load is in flight; the loaded and failed callbacks clear it, so a
        // call after a successful load starts a fresh load.
        if (isRewardedRequested)
            return;

        isRewardedRequested = true;

        log("### Request Video...");

        string adUnitId = "unexpected_platform";
        if (isTest) {
            adUnitId = "ca-app-pub-3940256099942544/5224354917";
        } else {
            adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
        }


        AdRequest request;
        if (isTest) {
            string deviceId = "YOUR_TEST_DEVICE_ID";

            request =
            new AdRequest.Builder()
            .AddTestDevice(deviceId)
            .Build();
        } else {
            request =
            new AdRequest.Builder()
            .Build();
        }

        rewardBasedVideo.LoadAd(request, adUnitId);
    }



    public bool hasRewarded() {

        return true;
    }


    public void showRewarded(pCell cell_) {

        isRewardedCompleted = false;
        cell = cell_;
        // If no video is loaded, nothing is shown, but cell and the reset flag are already stored
        // for later callbacks.
        if (rewardBasedVideo.IsLoaded()) {
            rewardBasedVideo.Show();
        }
    }

    // ********************************************************
    // callbacks: 

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args) {

        isRewardedRequested = false;
        log("### Video loaded!");
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args) {

        isRewardedRequested = false;

        log("### Video failed to load !!!");
        log(args.Message);

        // isRewardedRequested was cleared just above, so the retried call is not rejected by its
        // own guard.
        Invoke("RequestRewardBasedVideo", 10);
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args) {

        pMedia.media().pauseMusic();
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args) {
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args) {

        RequestRewardBasedVideo();

        // Unity's object test makes !cell true for a null or destroyed cell, so only completed
        // game-level rewards reach pGame here; cell rewards were already delivered by the rewarded
        // callback.
        if (!cell  && isRewardedCompleted) {
            pGame.GAME.rewardedClosed();
        }




        pMedia.media().continueMusic();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args) {


        isRewardedCompleted = true;

        if (cell) {
            cell.rewardedFinished();
        }
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args) {
    }

    #endregion

    #region LOGS

    private void log(string message) {

        if (tDebug && tDebug.IsActive()) {
            tDebug.text += "\n" + message;
        }
    }
    #endregion




    #region Interstitial
    private void RequestInterstitial() {
        // Drops any pending ten-second retry, so a direct request and a scheduled one do not both
        // load.
        CancelInvoke("RequestInterstitial");

        string adUnitId = "unexpected_platform";
        if (isTest) {
            adUnitId = "ca-app-pub-3940256099942544/1033173712";
        } else {
            adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        }

        interstitial = new InterstitialAd(adUnitId);
        initInterstitialCallbacks();

        AdRequest request;
        if (isTest) {
            string deviceId = "YOUR_TEST_DEVICE_ID";

            request =
            new AdRequest.Builder()
            .AddTestDevice(deviceId)
            .Build();
        } else {
            request =
            new AdRequest.Builder()
            .Build();
        }
        interstitial.LoadAd(request);
    }


    private void initInterstitialCallbacks() {
        //list of callback
        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleOnAdLoaded;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        // Called when an ad is shown.
        interstitial.OnAdOpening += HandleOnAdOpened;
        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleOnAdClosed;
        // Called when the ad click caused the user to leave the application.
        interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
    }



    public void showInterstitial(bool isInit) {
        // Example: a first isInit call while nothing is loaded shows nothing and leaves
        // isInitShown false, so the next isInit call can still show.
        if (isInit && isInitShown)
            return;

        // After a close or failure the field is null; this starts a new load, which cannot have
        // finished yet, so this call shows nothing.
        if (interstitial == null)
            initInterstitial();

        if (interstitial != null && interstitial.IsLoaded()) {
            isInitShown = isInitShown || isInit;
            interstitial.Show();
        }
    }


    // ********************************************************
    // callbacks: 

    public void HandleOnAdLoaded(object sender, EventArgs args) {
        log("### Interstitial loaded!");
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
        log("### Interstitial failed to load!!!");
        log(args.Message);

        // With the field nulled, a showInterstitial call made before the retry starts its own
        // request and cancels the retry.
        destroyInterstitial();
        Invoke("RequestInterstitial", 10);
    }

    public void HandleOnAdOpened(object sender, EventArgs args) {
        pMedia.media().pauseMusic();
    }

    public void HandleOnAdClosed(object sender, EventArgs args) {
        pMedia.media().continueMusic();
        // Each interstitial object is shown once; after the field is cleared, the next
        // showInterstitial call requests a replacement.
        destroyInterstitial();
        RequestRewardBasedVideo();
    }

    public void HandleOnAdLeavingApplication(object sender, EventArgs args) {
    }


    private void destroyInterstitial() {
        interstitial.Destroy();
        interstitial = null;
    }

    #endregion
}
