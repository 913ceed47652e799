/*
 * Menu button handlers for the mission dialog, each forwarding to PopupController and then
 * requesting an interstitial ad.
 */
using UnityEngine;
using ObserverPattern;

public class MissionPopupController : MonoBehaviour
{
    public void ClickBtnSetting() {
        TimeGame.Instance.gameObject.SetActive(true);
        AdsManager.Instance.HideBanner();
        // SetDefaultPopup inside ShowSetingDialog hides the mission dialog at once, with no fade,
        // and the banner is hidden before this.
        PopupController.Instance.ShowSetingDialog();

        SoundsManager.PlaySound("sfx_button_click");
        AdsManager.Instance.ShowAdsInterstitial();
    }

    public void ClickBtnMenu() {
        PopupController.Instance.CloseMissionDialog();   
        Time.timeScale = 1;
        ChooseLevel.LoadLevel(0);
        SoundsManager.PlaySound("sfx_button_click");
        AdsManager.Instance.ShowAdsInterstitial();
    }

    public void ClickBtnContinue() {
        PopupController.Instance.CloseMissionDialog();
        SoundsManager.PlaySound("sfx_button_click");
        AdsManager.Instance.ShowAdsInterstitial();
    }


}
