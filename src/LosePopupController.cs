/*
 * Drives the lose popup. On enable it shows the stored heart count. Its retry button spends a
 * heart and reloads through level index 0, and its menu button closes the dialog and loads the
 * same index; both reset the time scale and show an interstitial ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class LosePopupController : MonoBehaviour
{
    [SerializeField]
    Text txtHeart;

    int heart;

    private void OnEnable()
    {
        LoadData();
        ShowHeart();
    }

    void ShowHeart()
    {
        txtHeart.text = heart.ToString();
    }

    void LoadData()
    {
        heart = GameData.CurrHeart;
    }
    //Call by Editor
    public void ClickBtnTryAgain()
    {      
        // Retry needs a heart left or unlimited life, and only limited life costs one: 3 hearts
        // become 2, and 0 hearts opens the buy-heart dialog instead.
        if (GameData.CurrHeart > 0 || GameData.IsUnlimitedLife)
        {
            if (!GameData.IsUnlimitedLife)
            {
                GameData.CurrHeart--;
            }
            ChooseLevel.LoadLevel(0);
            Common.isPlay = false;
            // MainMenuController.Start reads this flag to go straight to
            // GameController.ChangeScreen(true).
            Common.isTryAgain = true;

            Time.timeScale = 1;
            SoundsManager.PlaySound("sfx_button_click");
            AdsManager.Instance.ShowAdsInterstitial();
        }
        else
        {
            PopupController.Instance.ShowBuyHeartDialog();
        }
    }

    //Call by Editor
    public void ClickBtnMenu()
    {       
        PopupController.Instance.CloseFailedDialog();    
        Time.timeScale = 1;
        ChooseLevel.LoadLevel(0);
        SoundsManager.PlaySound("sfx_button_click");
        AdsManager.Instance.ShowAdsInterstitial();
    }
}
