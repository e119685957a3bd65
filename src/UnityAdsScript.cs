/*
 * Handles ads through Unity Monetization and Advertisements, using the presence of the PlayerPrefs
 * key "noAds" as the switch that turns all ads off. Without the key it starts the SDK, shows a
 * banner when one is ready, and gates the continue action behind a finished rewarded video. With
 * the key, or after BuyNoAds sets it, ad-related UI is hidden and ShowRewardedVideo continues the
 * level at once. Each show method polls the SDK in a coroutine until its placement is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Monetization;
using UnityEngine.Advertisements;

public class UnityAdsScript : MonoBehaviour {

    [Header("Game ID")]
    public const string gameID = "YOUR_GAME_ID";
    /// <summary>
    /// Fallback ad object, shown until a banner reports loaded and hidden whenever ads are off.
    /// </summary>
    [Header("Calvilin games ads")]
    public GameObject CalvilinGamesAds;

    [Header("Ads placements")]
    public string bannerPlacement = "mainbanner";
    public string videoID = "video";
    public string rewardedVideoId = "rewardedVideo";

    [Header("Buttons")]
    public Button continueButton;
    public Button removeAds;

    [Header("Test mode")]
    public bool testMode = true;

    [Header("Level controller")]
    public LevelController level;


    void Start()
    {
        // Only the key's presence is checked; its stored value is not read.
        if(!PlayerPrefs.HasKey("noAds")) {
            Monetization.Initialize(gameID, testMode);
            ShowBannerAds();
        } else {
            // Hides the continue button's last child and the remove-ads button, since the continue
            // action needs no video.
            continueButton.transform.GetChild(continueButton.transform.childCount - 1).gameObject.SetActive(false);
            removeAds.gameObject.SetActive(false);
            CalvilinGamesAds.SetActive(false);
        }
    }

    public void ShowBannerAds() {
        if(!PlayerPrefs.HasKey("noAds")) {
            CalvilinGamesAds.SetActive(true);
            StartCoroutine(ShowBannerWhenReady());
        }
    }

    IEnumerator ShowBannerWhenReady() {
        // Polls every half second, with no timeout, until the banner placement is ready.
        while (!Advertisement.IsReady(bannerPlacement)) {
            yield return new WaitForSeconds(0.5f);
        }

        Advertisement.Banner.SetPosition(BannerPosition.BOTTOM_CENTER);
        Advertisement.Banner.Show(bannerPlacement);

        // Checked once, right after Show; if the banner is not loaded yet, the fallback object
        // stays visible.
        if(Advertisement.Banner.isLoaded) {
            CalvilinGamesAds.SetActive(false);
        }
    }

    public void ShowRewardedVideo() {
        if (!PlayerPrefs.HasKey("noAds")) {
            StartCoroutine(WaitForRewardedVideo());
        } else {
            // Without ads, continuing does not wait for any video.
            level.Continue();
        }
    }

    IEnumerator WaitForRewardedVideo() {
        // Polls every frame until the rewarded placement is ready.
        while (!Monetization.IsReady(rewardedVideoId)) {
            yield return null;
        }

        ShowAdPlacementContent ad = Monetization.GetPlacementContent(rewardedVideoId) as ShowAdPlacementContent;

        // Content of another type gives null from the as cast and is not shown.
        if (ad != null) {
            ad.Show(AdFinished);
        }
    }

    void AdFinished(UnityEngine.Monetization.ShowResult result) {
        // Only a fully watched video continues the level; a skipped or failed one does nothing.
        if (result == UnityEngine.Monetization.ShowResult.Finished) {
            level.Continue();
        }
    }

    public void ShowVideoAds() {
        if(!PlayerPrefs.HasKey("noAds")) {
            StartCoroutine(ShowVideoAdWhenReady());
        }
    }

    IEnumerator ShowVideoAdWhenReady() {
        while (!Monetization.IsReady(videoID)) {

            yield return new WaitForSeconds(0.25f);
        }

        // Plain video with no callback; the result is ignored.
        ShowAdPlacementContent ad = Monetization.GetPlacementContent(videoID) as ShowAdPlacementContent;

        if (ad != null) {
            ad.Show();
        }
    }

    public void BuyNoAds() {
        // Stored as a key only; every later ad check tests for its presence.
        PlayerPrefs.SetInt("noAds", 1);

        Advertisement.Banner.Hide(false);
        CalvilinGamesAds.SetActive(false);
        continueButton.transform.GetChild(continueButton.transform.childCount - 1).gameObject.SetActive(false);
        StartCoroutine(HideRemoveAds());


    }

    public void OpenCalvilinPage() {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Calvilin+Games");
    }

    public IEnumerator StartContinueCountDown(float time) {
        Image continueBack = continueButton.GetComponent<Image>();
        continueButton.interactable = true;

        // Fill drains from 1 to 0 over about time seconds: each frame adds deltaTime / time, so
        // time 5 at 60 fps takes about 300 frames.
        for(float i = 0; i <= 1; i+= Time.deltaTime / time) {
            continueBack.fillAmount = Mathf.Lerp(1, 0, i);
            yield return null;
        }

        continueBack.fillAmount = 0;
        // When the countdown ends the button can no longer be pressed.
        continueButton.interactable = false;
    }

    public IEnumerator HideRemoveAds() {
        // The remove-ads button is hidden half a second after the purchase rather than in the same
        // frame.
        yield return new WaitForSeconds(0.5f);
        removeAds.gameObject.SetActive(false);
    }
}
