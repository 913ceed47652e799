/*
 * Runs the shop panel. It slides and fades the panel in and out, and spends the player's gems on
 * hints, hearts and level-time packages. Gem purchases go to rewarded ads or to in-app purchase.
 * Each Buy method maps a button id to a gem price and checks GameData.CurrGem against it; on
 * success it deducts the price, refreshes the gem text and posts ShowTxtGem before granting the
 * item, and when gems fall short it opens the buy-gem dialog instead. Unlimited-life bundles hand
 * their countdown to TimeController, and bought time packages are recorded in GameData so their
 * buttons stay disabled on later openings.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using ObserverPattern;
using System;
using Random = UnityEngine.Random;



public class ShopController : MonoBehaviour {

    [SerializeField] private CanvasGroup cvG;
    [SerializeField] private RectTransform rec;
    [SerializeField] private Text textTotalGem;
    /// <summary>
    /// One button per time package; index i belongs to package id i + 1, which both BuyTime and
    /// SetSttBtnBuyTimePackage rely on.
    /// </summary>
    [SerializeField] private Button[] arrBtnBuyTime;
    void OnEnable() {
    	// SetUpdate(true) runs the tweens on unscaled time, so the panel still animates while
    	// Time.timeScale is 0. It slides to y 0 and fades in over 0.7 s, mirroring CloseShop's
    	// slide out to y 125.
    	rec.DOAnchorPosY(0, 0.7f).SetUpdate(isIndependentUpdate: true);
    	cvG.DOFade(1, 0.7f).SetUpdate(isIndependentUpdate: true);
        ShowTextTotalGem();
        SetSttBtnBuyTimePackage();
    }
    public void CloseShop() {
        // The popup reset waits for the slide-out to finish; if the shop was closed during play
        // with no hearts left, the buy-heart dialog is shown right after.
        rec.DOAnchorPosY(125, 0.7f).OnComplete(delegate
        {
            PopupController.Instance.SetDefaultPopup();
            
            if (Common.isInGamePlay && GameData.CurrHeart <= 0) {
                PopupController.Instance.ShowBuyHeartDialog();
            }
        }).SetUpdate(isIndependentUpdate: true);
        cvG.DOFade(0, 0.7f).SetUpdate(isIndependentUpdate: true);
        SoundsManager.PlaySound("sfx_button_click");
    }
    public void OpenShop() {
        PopupController.Instance.ShowShop();
    }

    public void ShowTextTotalGem() {
        textTotalGem.text = GameData.CurrGem.ToString();
    }

    /// <summary>
    /// Id 1 plays a rewarded video and marks the reward as gems through Common.rw; ids 2 to 6 each
    /// select one store package, and the store purchase is started only for ids other than 1.
    /// </summary>
    public void BuyGem(int id) {

        string idPackage = "id3101190.lab.gem.1";

        switch (id) {
            case 1:
                Common.rw = RewardType.Gem;
                AdsManager.Instance.ShowVideoAds();
                break;
            case 2:
                idPackage = "id3101190.lab.gem.1";
                break;
            case 3:
                idPackage = "id3101190.lab.gem.2";
                break;
            case 4:
                idPackage = "id3101190.lab.gem.3";
                break;
            case 5:
                idPackage = "id3101190.lab.gem.4";
                break;
            case 6:
                idPackage = "id3101190.lab.gem.5";
                break;
        }
        SoundsManager.PlaySound("sfx_button_click");
		
        if (id != 1) {
            KTInApp.SharedController().Purchase(idPackage);
        }
    }

    public void BuyHint(int id) {
        int value = 0;
        switch (id) {
            case 1:
                value = 100;
                break;
            case 2:
                value = 200;
                break;
        }
        // The price is checked before anything changes: with 150 gems, id 2 (200) fails and opens
        // the buy-gem dialog, while id 1 (100) leaves 50 gems and adds one hint. The click sound
        // plays in both branches, after the purchase sound on success.
        if (GameData.CurrGem >= value) {
            SoundsManager.PlaySound("sfx_purchase");
            GameData.CurrGem -= value;
            ShowTextTotalGem();
            this.PostEvent(EventID.ShowTxtGem, GameData.CurrGem);
            switch (id) {
                case 1:
                    GameData.CurrHint += 1;
                    break;
                case 2:
                    GameData.CurrHint += 5;
                    break;
            }
			
            // The hint label is only refreshed by event while a level is being played.
            if (Common.isInGamePlay) {
                this.PostEvent(EventID.ShowTxtHint);
            }
        }
        else {
            PopupController.Instance.ShowBuyGemDialog();
        }
         SoundsManager.PlaySound("sfx_button_click");
    }

    /// <summary>
    /// Id 1 starts a rewarded video with price 0, so it also passes the gem check and posts the gem
    /// and heart events without changing any value; the reward itself is left to the ad flow
    /// through Common.rw.
    /// </summary>
    public void BuyHeart(int id) {
        int value = 0;
        switch (id) {
            case 1:
                value = 0;
                Common.rw = RewardType.Heart;
                AdsManager.Instance.ShowVideoAds();
                break;
            case 2:
                value = 5;
                break;
            case 3:
                value = 20;
                break;
            case 4:
                value = 80;
                break;
            case 5:
                value = 30;
                break;
            case 6:
                value = 100;
                break;
        }
        if (GameData.CurrGem >= value) {
            SoundsManager.PlaySound("sfx_purchase");
            GameData.CurrGem -= value;
            ShowTextTotalGem();
            this.PostEvent(EventID.ShowTxtGem, GameData.CurrGem);
            switch (id) {
                case 1:
                    break;
                case 2:
                    GameData.CurrHeart += 5;
                    break;
                case 3:
                    GameData.LimitLife += 1;
                    break;
                case 4:
                    GameData.LimitLife += 5;
                    break;
                case 5:
                    // 24*3600 is 86,400 seconds, one day, added to whatever unlimited time
                    // remains, so repeated purchases stack. Clearing isActiveTimeCountDownHeart
                    // makes a running regeneration countdown in TimeController exit on its next
                    // tick, and the unlimited countdown started here rereads
                    // GameData.TimeUnlimitHeart, so it picks up the new total.
                    GameData.IsUnlimitedLife = true;
                    GameData.TimeUnlimitHeart += 24*3600;
                    Common.isActiveTimeCountDownHeart = false;
                    StartCoroutine(TimeController.Instance.TimeCountDownUnLimitHeart());
                    break;
                case 6:
                    GameData.IsUnlimitedLife = true;
                    // 7*24*3600 is 604,800 seconds, one week, the upper end of the range
                    // TimeController shows in days.
                    GameData.TimeUnlimitHeart += 7*24*3600;
                    Common.isActiveTimeCountDownHeart = false;
                    StartCoroutine(TimeController.Instance.TimeCountDownUnLimitHeart());
                    break;
            }
            this.PostEvent(EventID.ShowTxtHeart, GameData.CurrHeart);
        }
        else {
            PopupController.Instance.ShowBuyGemDialog();
        }
         SoundsManager.PlaySound("sfx_button_click");
    }

    /// <summary>
    /// Id 1 turns on the doubled level-time flag; ids 2 to 6 add 20 to 100 to TimeLevelPlus. After
    /// a successful purchase the package is stored as owned and its button at index id - 1 is
    /// disabled.
    /// </summary>
    public void BuyTime(int id) {
        int value = 0;
        switch (id) {
            case 1:
                value = 50;
                break;
            case 2:
                value = 20;
                break;
            case 3:
                value = 50;
                break;
            case 4:
                value = 100;
                break;
            case 5:
                value = 150;
                break;
            case 6:
                value = 200;
                break;
        }
        if (GameData.CurrGem >= value) {
            SoundsManager.PlaySound("sfx_purchase");
            GameData.CurrGem -= value;
            ShowTextTotalGem();
            this.PostEvent(EventID.ShowTxtGem, GameData.CurrGem);
            switch (id) {
                case 1:
                    GameData.IsX2TimeLevel = true;
                    break;
                case 2:
                    GameData.TimeLevelPlus += 20;
                    break;
                case 3:
                    GameData.TimeLevelPlus += 40;
                    break;
                case 4:
                    GameData.TimeLevelPlus += 60;
                    break;
                case 5:
                    GameData.TimeLevelPlus += 80;
                    break;
                case 6:
                    GameData.TimeLevelPlus += 100;
                    break;
            }
            GameData.SetTimePackage(id, true);
            arrBtnBuyTime[id-1].interactable = false;

        }
        else {
            PopupController.Instance.ShowBuyGemDialog();
        }
         SoundsManager.PlaySound("sfx_button_click");
    }

    private void SetSttBtnBuyTimePackage() {
        for (int i = 0; i < arrBtnBuyTime.Length; i++) {
            // Package ids start at 1 while the array starts at 0, hence i + 1; every time the
            // panel opens, owned packages get non-interactable buttons.
            arrBtnBuyTime[i].interactable = !GameData.Instance.GetStateTimePackage(i + 1);
        }
    }
}
