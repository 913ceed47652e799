/*
 * Shows interstitial, banner and rewarded video ads, and pays a reward when a video is watched to
 * the end. Awake stores the one instance in Instance. Callers set Common.rw before ShowVideoAds,
 * and HandleShowResult reads it to choose the reward. A bought remove-ads option stops
 * interstitials and banners.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    void Awake()
    {
        Instance = this;
    }

    // at most once every GameData.CountTime seconds
    public void ShowAdsInterstitial()
    {
        if (GameData.IsPurchasedRemoveAds) return;
        // The last show time is kept as text and parsed back. For example, with an interval of 20,
        // a call 15 s after the last ad returns here, and one 21 s after goes on.
        if ((DateTime.Now - DateTime.Parse(Common.PreviousTimeViewInterstitialAds)).TotalSeconds < GameData.CountTime) return;

        // The time is stamped before Show, so a second call inside the interval is refused.
        Common.PreviousTimeViewInterstitialAds = DateTime.Now.ToString();
        Advertisement.Show(GameData.InterstitialId);
    }

    public void ShowBanner()
    {
        if (GameData.IsPurchasedRemoveAds) return;
        Advertisement.Banner.Show(GameData.BannerId);
    }

    public void HideBanner()
    {
        Advertisement.Banner.Hide();
    }

    public void ShowVideoAds()
    {
        Advertisement.Show(GameData.RewardId, new ShowOptions { resultCallback = HandleShowResult });
    }

    void HandleShowResult(ShowResult result)
    {
        // Skipped or failed videos pay nothing.
        if (result != ShowResult.Finished) return;

        switch (Common.rw)
        {
            case RewardType.Gem:
                GameData.CurrGem += 10;
                this.PostEvent(EventID.ShowTxtGem, GameData.CurrGem);
                break;
            case RewardType.Heart:
                GameData.CurrHeart += 1;
                this.PostEvent(EventID.ShowTxtHeart, GameData.CurrHeart);
                break;
            case RewardType.Time:
                TimeGame.Instance.timeCurr += 30;
                PopupController.Instance.CloseTimeDialog();
                break;
        }
    }
}
