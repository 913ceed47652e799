/*
 * Switches between the start screen and level selection, fading their CanvasGroups with DOTween,
 * and forwards buttons for settings, quitting and in-app purchases. Start picks the first screen
 * from static Common flags: the start screen on first open, ChangeScreen after a retry, and
 * otherwise level selection at full opacity.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Advertisements;

public class MainMenuController : MonoBehaviour
{
    public GameObject MainMenu;
    public GameObject ChooseLevel;

    CanvasGroup cvGChooseLevel;
    CanvasGroup cvGMainMenu;

    private void OnEnable()
    {
        SoundsManager.PlayMusic("mission_begins");
    }
    private void Start()
    {
        // The fade handlers use these cached groups, so both panels need a CanvasGroup and Start
        // must have run first.
        cvGChooseLevel = ChooseLevel.GetComponent<CanvasGroup>();
        cvGMainMenu = MainMenu.GetComponent<CanvasGroup>();
        if (Common.firstOpenGame)
        {
            Common.firstOpenGame = false;
            OpenStartScreen();
        }
        else if (Common.isTryAgain)
        {
            Common.isTryAgain = false;
            GameController.Instance.ChangeScreen(true);
        }
        else
        {
            MainMenu.SetActive(false);
            ChooseLevel.SetActive(true);
            cvGChooseLevel.alpha = 1;
        }
    }

    //Call by editor
    public void OpenStartScreen()
    {
        MainMenu.SetActive(true);
        ChooseLevel.SetActive(false);
    }

    //Call by editor
    public void OpenChooseLevel()
    {
        // The panel is activated before fading, since an inactive panel would show nothing during
        // the fade.
        ChooseLevel.SetActive(true);
        cvGChooseLevel.DOFade(1, 1);
        cvGMainMenu.DOFade(0, 1);
        SoundsManager.PlaySound("sfx_button_click");
    }

    //Call by editor
    public void BackStartScreen()
    {
        MainMenu.SetActive(true);
        cvGChooseLevel.DOFade(0, 1);
        // Level selection is deactivated only when the one-second menu fade-in completes, so it
        // stays visible while fading out.
        cvGMainMenu.DOFade(1, 1).OnComplete(()=> ChooseLevel.SetActive(false));
        SoundsManager.PlayMusic("mission_begins");
        SoundsManager.PlaySound("sfx_button_click");
    }

    //Call by editor
    public void ShowSettingDialog()
    {
        PopupController.Instance.ShowSetingDialog();
    }

    //Call by editor
    public void CloseSettingDialog()
    {
        PopupController.Instance.CloseSetingDialog();
    }

    //Call by editor
    public void QuitGame()
    {
        SoundsManager.PlaySound("sfx_button_click");
        Application.Quit();
    }
    
    //Call by editor
    public void CLickBtnAds()
    {
        KTInApp.SharedController().Purchase("YOUR_REMOVE_ADS_PRODUCT_ID", null);
    }

    //Call by editor
    public void ClickRestore()
    {
        KTInApp.SharedController().RestorePurchases();
    }
}
