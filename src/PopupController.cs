/*
 * Opens and closes the game's popup dialogs through a scene singleton reached via Instance. Each
 * Show method first calls SetDefaultPopup to deactivate every popup, then turns on DisableClick
 * and one dialog. Most dialogs fade their CanvasGroup from 0 to 1 while sliding down from y 80
 * over one second. Close methods reverse the animation and hide everything when the tween
 * completes. All tweens use SetUpdate(true), so they play on unscaled time even while
 * Time.timeScale is zero. Win, failed and mission dialogs switch the TimeGame object off, and the
 * matching close or exit paths switch it back on.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using ObserverPattern;

public class PopupController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake by the first copy, so it stays null until that Awake has run; other
    /// scripts call every popup through it.
    /// </summary>
    public static PopupController Instance;

    #region Declaration for win dialog
    /// <summary>
    /// Turned on by every Show method and off only by DefaultStatePopup, so it stays active from a
    /// Show until its Close tween finishes.
    /// </summary>
    [SerializeField] private GameObject DisableClick;
    [SerializeField] private GameObject WinDialog;
    /// <summary>
    /// Holds the WinPopupController. ShowWinDialog activates it together with WinDialog, and
    /// DefaultStatePopup hides both.
    /// </summary>
    [SerializeField] private GameObject WinDialogs;
    [SerializeField] private CanvasGroup canvasGWinDialog;
    [SerializeField] private RectTransform recWinDialog;
    #endregion


    #region Declarations for FailedDialog
    [SerializeField] private GameObject FailedDialog;
    [SerializeField] private CanvasGroup canvasGFailedDialog;
    [SerializeField] private RectTransform recFailedDialog;
    #endregion

    #region Declarations for Shop
    [SerializeField] private GameObject ShopPopup;
    [SerializeField] private CanvasGroup canvasGShopPopup;
    [SerializeField] private RectTransform recShopPopup;
    #endregion

    #region Declarations for Setting
    [SerializeField] private GameObject SetingDialog;
    [SerializeField] private CanvasGroup canvasGSetingDialog;
    [SerializeField] private RectTransform recSetingDialog;
    #endregion


    #region Declarations for GameRating
    [SerializeField] private GameObject GameRatingDialog;
    [SerializeField] private CanvasGroup canvasGGameRatingDialog;
    [SerializeField] private RectTransform recGameRatingDialog;
    #endregion

    #region Declarations for MissionDialog
    [SerializeField] private GameObject MissionDialog;
    [SerializeField] private CanvasGroup canvasGMissionDialog;
    [SerializeField] private RectTransform recMissionDialog;

    #endregion

    #region Declarations for Bay Gem
    [SerializeField] private GameObject BuyGemDialog;
    [SerializeField] private CanvasGroup canvasGBuyGemDialog;
    [SerializeField] private RectTransform recBuyGemDialog;
    #endregion

    #region Declarations for Buy Hint
    [SerializeField] private GameObject BuyHintDialog;
    [SerializeField] private CanvasGroup canvasGBuyHintDialog;
    [SerializeField] private RectTransform recBuyHintDialog;
    #endregion

    #region Declarations for Buy Heart
    [SerializeField] private GameObject BuyHeartDialog;
    [SerializeField] private CanvasGroup canvasGBuyHeartDialog;
    [SerializeField] private RectTransform recBuyHeartDialog;
    #endregion

    #region Declaration for pupop Time
    [SerializeField] private GameObject TimeDialog;
    [SerializeField] private CanvasGroup canvasGTimeDialog;
    [SerializeField] private RectTransform recTimeDialog;
    #endregion

    #region Declaration for pupop Tutorial
    [SerializeField] private GameObject TutorialDialog;
    [SerializeField] private CanvasGroup canvasGTutorialDialog;
    [SerializeField] private RectTransform recTutorialDialog;
    #endregion

    #region  Init Instance And Hide All PopupDialog
    private void Awake()
    {
        // Init Instance
        if (Instance != null)
        {
            // A second copy destroys its whole GameObject and leaves the existing Instance in
            // place. Unity carries out the destroy at the end of the frame.
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
        }
    }
    /// <summary>
    /// Deactivates every popup root plus DisableClick. Show methods call it first, so an open
    /// dialog vanishes without animation. Close methods call it only after their tween completes.
    /// </summary>
    private void DefaultStatePopup()
    {
        DisableClick.SetActive(false);
        WinDialog.SetActive(false);
        WinDialogs.SetActive(false);
        FailedDialog.SetActive(false);

        ShopPopup.SetActive(false);
        SetingDialog.SetActive(false);
        GameRatingDialog.SetActive(false);
        MissionDialog.SetActive(false);
        BuyGemDialog.SetActive(false);
        BuyHintDialog.SetActive(false);
        BuyHeartDialog.SetActive(false);
        TimeDialog.SetActive(false);
        TutorialDialog.SetActive(false);
    }
    /// <summary>
    /// Public wrapper so other scripts can reset all popups to hidden.
    /// </summary>
    public void SetDefaultPopup()
    {
        DefaultStatePopup();
    }
    #endregion


    #region  Win Dialog

    public void ShowWinDialog()
    {
        TimeGame.Instance.gameObject.SetActive(false);

        // Captured now so the fade callback below can call ShowStar once the dialog is fully
        // opaque.
        WinPopupController winPopup = WinDialogs.GetComponent<WinPopupController>();
        // Restores normal game speed before the result is shown. The tweens here run on unscaled
        // time either way.
        Time.timeScale = 1;
        SetDefaultPopup();
        DisableClick.SetActive(true);
        WinDialogs.SetActive(true);
        canvasGWinDialog.alpha = 0;
        // Starts 80 units up and transparent. This dialog slides to local y -80, while the others
        // stop at 0.
        recWinDialog.anchoredPosition = new Vector3(0,80,0);
        WinDialog.SetActive(true);
        // SetUpdate(true) makes the fade use unscaled time, so the stars still appear if the game
        // was paused with timeScale 0.
        canvasGWinDialog.DOFade(1, 1f).SetUpdate(true).OnComplete(delegate {
            winPopup.ShowStar();
        });
        recWinDialog.DOLocalMoveY(-80, 1f).SetUpdate(true);
        SoundsManager.PlaySound("sfx_level_win");
    }
    public void CloseWinDialog()
    {
        // Fades out and slides up to y 80 over one second. TimeGame is re-enabled straight away,
        // but the popups are hidden only when the slide completes.
        canvasGWinDialog.DOFade(0, 1f).SetUpdate(true);
        recWinDialog.DOLocalMoveY(80, 1f).SetUpdate(true).OnComplete(delegate {
             SetDefaultPopup();
        });
        TimeGame.Instance.gameObject.SetActive(true);
        SoundsManager.PlaySound("sfx_button_click");
    }
  
    #endregion

    #region Lost Dialog

    public void ShowFailedDialog()
    {
        // Turns the TimeGame object off while the dialog is up; CloseFailedDialog turns it back on
        // before animating out.
        TimeGame.Instance.gameObject.SetActive(false);

        SetDefaultPopup();
        DisableClick.SetActive(true);
        canvasGFailedDialog.alpha = 0;
        recFailedDialog.anchoredPosition = new Vector3(0,80,0);
        FailedDialog.SetActive(true);
        canvasGFailedDialog.DOFade(1, 1f).SetUpdate(true);
        recFailedDialog.DOLocalMoveY(0, 1f).SetUpdate(true);
        SoundsManager.PlaySound("sfx_level_fail");
    }
    public void CloseFailedDialog()
    {
        TimeGame.Instance.gameObject.SetActive(true);

        canvasGFailedDialog.DOFade(0, 1f).SetUpdate(true);
        recFailedDialog.DOLocalMoveY(80, 1f).SetUpdate(true).OnComplete(delegate {
             SetDefaultPopup();
        });
        SoundsManager.PlaySound("sfx_button_click");
        Debug.Log("exit lost dialog");
    }

    #endregion


    #region Shop
    
    /// <summary>
    /// Shown at once with no fade or slide, and no matching close method exists in this class. The
    /// next Show call hides it through SetDefaultPopup.
    /// </summary>
    public void ShowShop()
    {
        SetDefaultPopup();
        DisableClick.SetActive(true);
        ShopPopup.SetActive(true);
        SoundsManager.PlaySound("sfx_button_click");
    }
     #endregion


    #region Setting

    public void ShowSetingDialog()
    {
        SetDefaultPopup();
        DisableClick.SetActive(true);
        canvasGSetingDialog.alpha = 0;
        recSetingDialog.anchoredPosition = new Vector3(0,80,0);
        SetingDialog.SetActive(true);
        canvasGSetingDialog.DOFade(1, 1f).SetUpdate(true);
        recSetingDialog.DOLocalMoveY(0, 1f).SetUpdate(true);
        SoundsManager.PlaySound("sfx_button_click");
    }
    public void CloseSetingDialog()
    {
        canvasGSetingDialog.DOFade(0, 1f).SetUpdate(true);
        // The dialog stays active while it fades. Only after the one-second slide does
        // SetDefaultPopup hide it together with DisableClick.
        recSetingDialog.DOLocalMoveY(80, 1f).SetUpdate(true).OnComplete(delegate {
             SetDefaultPopup();
        });
        SoundsManager.PlaySound("sfx_button_click");
    }
    #endregion


    #region GameRating


    public void ShowGameRatingDialog()
    {
        SetDefaultPopup();
        DisableClick.SetActive(true);
        canvasGGameRatingDialog.alpha = 0;
        recGameRatingDialog.anchoredPosition = new Vector3(0,80,0);
        GameRatingDialog.SetActive(true);
        canvasGGameRatingDialog.DOFade(1, 1f).SetUpdate(true);
        recGameRatingDialog.DOLocalMoveY(0, 1f).SetUpdate(true);
        SoundsManager.PlaySound("sfx_button_click");
    }
    public void CloseGameRatingDialog()
    {
        canvasGGameRatingDialog.DOFade(0, 1f).SetUpdate(true);
        recGameRatingDialog.DOLocalMoveY(80, 1f).SetUpdate(true).OnComplete(delegate {
             SetDefaultPopup();
        });
        SoundsManager.PlaySound("sfx_button_click");
    }

    #endregion


    #region Mission

    public void ShowMissionDialog()
    {
        SetDefaultPopup();
        DisableClick.SetActive(true);
        canvasGMissionDialog.alpha = 0;
        recMissionDialog.anchoredPosition = new Vector3(0,80,0);
        MissionDialog.SetActive(true);
        canvasGMissionDialog.DOFade(1, 1f).SetUpdate(true);
        recMissionDialog.DOLocalMoveY(0, 1f).SetUpdate(true);
        TimeGame.Instance.gameObject.SetActive(false);
        SoundsManager.PlaySound("sfx_button_click");
        // The banner appears only with this dialog; CloseMissionDialog hides it again and
        // reactivates TimeGame.
        AdsManager.Instance.ShowBanner();
    }
    /// <summary>
    /// Plays no click sound, since the MissionPopupController buttons that call this play their
    /// own.
    /// </summary>
    public void CloseMissionDialog()
    {
        canvasGMissionDialog.DOFade(0, 1f).SetUpdate(true);
        recMissionDialog.DOLocalMoveY(80, 1f).SetUpdate(true).OnComplete(delegate {
             SetDefaultPopup();
        });
        TimeGame.Instance.gameObject.SetActive(true);
        AdsManager.Instance.HideBanner();
    }

    #endregion

    #region BuyGem
    public void ShowBuyGemDialog()
    {
        SetDefaultPopup();
        DisableClick.SetActive(true);
        canvasGBuyGemDialog.alpha = 0;
        recBuyGemDialog.anchoredPosition = new Vector3(0,80,0);
        BuyGemDialog.SetActive(true);
        canvasGBuyGemDialog.DOFade(1, 1f).SetUpdate(true);
        recBuyGemDialog.DOLocalMoveY(0, 1f).SetUpdate(true);
        SoundsManager.PlaySound("sfx_button_click");
    }
    public void CloseBuyGemDialog()
    {
        canvasGBuyGemDialog.DOFade(0, 1f).SetUpdate(true);
        recBuyGemDialog.DOLocalMoveY(80, 1f).SetUpdate(true).OnComplete(delegate {
             SetDefaultPopup();
        });
        SoundsManager.PlaySound("sfx_button_click");
    }
    #endregion

    #region ByHint
    public void ShowBuyHintDialog()
    {
        SetDefaultPopup();
        DisableClick.SetActive(true);
        canvasGBuyHintDialog.alpha = 0;
        recBuyHintDialog.anchoredPosition = new Vector3(0,80,0);
        BuyHintDialog.SetActive(true);
        canvasGBuyHintDialog.DOFade(1, 1f).SetUpdate(true);
        recBuyHintDialog.DOLocalMoveY(0, 1f).SetUpdate(true);
        SoundsManager.PlaySound("sfx_button_click");
    }
    public void CloseBuyHintDialog()
    {
        canvasGBuyHintDialog.DOFade(0, 1f).SetUpdate(true);
        recBuyHintDialog.DOLocalMoveY(80, 1f).SetUpdate(true).OnComplete(delegate {
             SetDefaultPopup();
        });
        SoundsManager.PlaySound("sfx_button_click");
    }
    #endregion

    #region BuyHeart
    public void ShowBuyHeartDialog()
    {
        SetDefaultPopup();
        DisableClick.SetActive(true);
        canvasGBuyHeartDialog.alpha = 0;
        recBuyHeartDialog.anchoredPosition = new Vector3(0,80,0);
        BuyHeartDialog.SetActive(true);
        canvasGBuyHeartDialog.DOFade(1, 1f).SetUpdate(true);
        recBuyHeartDialog.DOLocalMoveY(0, 1f).SetUpdate(true);
        SoundsManager.PlaySound("sfx_button_click");
    }
    public void CloseBuyHeartDialog()
    {
        canvasGBuyHeartDialog.DOFade(0, 1f).SetUpdate(true);
        recBuyHeartDialog.DOLocalMoveY(80, 1f).SetUpdate(true).OnComplete(delegate {
             SetDefaultPopup();
             // Runs after the dialog is hidden. During gameplay with CurrHeart at 0 or below, for
             // example 0, the failed dialog opens next. With CurrHeart 2, nothing further happens.
             if(Common.isInGamePlay == true && GameData.CurrHeart <= 0) {
                ShowFailedDialog();
            }
        });
        SoundsManager.PlaySound("sfx_button_click");
    }
    #endregion

      #region Time
    public void ShowTimeDialog()
    {
        SetDefaultPopup();
        DisableClick.SetActive(true);
        canvasGTimeDialog.alpha = 0;
        recTimeDialog.anchoredPosition = new Vector3(0,80,0);
        TimeDialog.SetActive(true);
        canvasGTimeDialog.DOFade(1, 1f).SetUpdate(true);
        recTimeDialog.DOLocalMoveY(0, 1f).SetUpdate(true);
        SoundsManager.PlaySound("sfx_button_click");
    }
    public void CloseTimeDialog()
    {
        canvasGTimeDialog.DOFade(0, 1f).SetUpdate(true);
        recTimeDialog.DOLocalMoveY(80, 1f).SetUpdate(true).OnComplete(delegate {
             SetDefaultPopup();
        });
        SoundsManager.PlaySound("sfx_button_click");
    }
    #endregion

    #region Tutorial
     public void ShowTutorialDialog()
    {
        SetDefaultPopup();
        DisableClick.SetActive(true);
        canvasGTutorialDialog.alpha = 0;
        recTutorialDialog.anchoredPosition = new Vector3(0,80,0);
        TutorialDialog.SetActive(true);
        canvasGTutorialDialog.DOFade(1, 1f).SetUpdate(true);
        recTutorialDialog.DOLocalMoveY(0, 1f).SetUpdate(true);
        SoundsManager.PlaySound("sfx_button_click");
    }
    public void CloseTutorialDialog()
    {
        canvasGTutorialDialog.DOFade(0, 1f).SetUpdate(true);
        recTutorialDialog.DOLocalMoveY(80, 1f).SetUpdate(true).OnComplete(delegate {
             SetDefaultPopup();
             // The coroutine is started on this component, so it begins only after the tutorial
             // has finished closing. It runs only while this GameObject stays active.
             StartCoroutine(GameManager.instance.CheckAndShowTimeGame());
        });

        SoundsManager.PlaySound("sfx_button_click");
    }
    /// <summary>
    /// Uses the same close animation as CloseTimeDialog, but after the slide it leads straight into
    /// the failed dialog instead of returning to play.
    /// </summary>
    public void ClickExitTimeDialog()
    {
        canvasGTimeDialog.DOFade(0, 1f).SetUpdate(true);
        recTimeDialog.DOLocalMoveY(80, 1f).SetUpdate(true).OnComplete(delegate {
          
            SetDefaultPopup();
            TimeGame.Instance.gameObject.SetActive(true);
            ShowFailedDialog();
        });

        SoundsManager.PlaySound("sfx_button_click");
    }

    public void ClickBtnGem() {
        // Posts which shop page to display before the shop popup is activated. Only the page id
        // differs between these shop buttons: ClickBtnShop sends the gem page, and ClickBuyHeart
        // matches ClickBtnHeart.
        this.PostEvent(EventID.ShowPageHang, Common.IDPageGem);
        ShowShop();
        SoundsManager.PlaySound("sfx_button_click");
    }

    public void ClickBtnHeart() {
        this.PostEvent(EventID.ShowPageHang, Common.IDPageHeart);
        ShowShop();
        SoundsManager.PlaySound("sfx_button_click");
    }
    
    public void ClickBtnShop() {
        this.PostEvent(EventID.ShowPageHang, Common.IDPageGem);
        ShowShop();
        SoundsManager.PlaySound("sfx_button_click");

    }

    public void ClickBtnBuyHint() {
        // Sends the hint page id; ShowShop then hides any other popup and shows the shop
        // immediately.
        this.PostEvent(EventID.ShowPageHang, Common.IDPageHint);
        ShowShop();
        SoundsManager.PlaySound("sfx_button_click");
    }

    public void ClickBuyHeart() {
        this.PostEvent(EventID.ShowPageHang, Common.IDPageHeart);
        ShowShop();
        SoundsManager.PlaySound("sfx_button_click");
    }

    public void CLickYesDialogTime()
    {
        // The reward kind is recorded in Common.rw before the video ad is requested, so it is
        // already set when the ad flow begins.
        Common.rw = RewardType.Time;
        AdsManager.Instance.ShowVideoAds();
         SoundsManager.PlaySound("sfx_button_click");
    }
    
    #endregion

    #region CLick Rating
    public void ClickRate() {
        // Opens an external store page through Application.OpenURL and changes no popup state.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ElleVex.CrazyBallsPuzzle");
    }
    #endregion 

}
