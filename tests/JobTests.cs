/*
 * Plays the game end to end with one scenario per test, through the Game helper. Each new Game
 * gets its own PlayerPrefs file and a fresh engine, with Common's flags reset. A test feeds it
 * commands such as wait, call, drag and quit. It then checks which objects are active, UI text and
 * sprites, GameData values and the printed ad, billing and music lines. Tests that open a second
 * Game on game.prefs show what survives a quit. Game rewires Console and static state, so the
 * assembly runs tests one at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job of the game, played through the example's scene as a player would.
public class JobTests
{
    [Fact]
    public void SplashHidesAfterAFifthOfASecond()
    {
        var game = new Game();
        var splash = game.Find("Splash").GetComponent<SpriteRenderer>();
        // The checks at 0.15 s and 0.25 s fall on either side of the 0.2 s hide point.
        game.Run("wait 0.15");
        Assert.True(splash.enabled);
        game.Run("wait 0.1");
        Assert.False(splash.enabled);
    }

    [Fact]
    public void FirstLaunchGivesTheStartingStockAndDataOutliveARun()
    {
        var game = new Game();
        // An empty prefs file means a first launch, which grants the starting stock: 20 gems, 5
        // hearts, 3 hints and a life limit of 5.
        Assert.Equal((20, 5, 3, 5), (GameData.CurrGem, GameData.CurrHeart, GameData.CurrHint, GameData.LimitLife));
        game.Play(1);
        game.Run("quit");

        // Reopening on the same file shows that the heart spent by Play(1) was saved on quit: 5 −
        // 1 = 4.
        new Game(game.prefs);
        Assert.Equal((20, 4, 3, 5), (GameData.CurrGem, GameData.CurrHeart, GameData.CurrHint, GameData.LimitLife));
    }

    [Fact]
    public void MainMenuFadesToTheLevelSelectAndBackOpensSettingsAndQuits()
    {
        var game = new Game();
        Assert.True(game.Active("MainMenu"));
        Assert.False(game.Active("ChooseLevel"));
        game.Run("call MainMenuController.OpenChooseLevel", "wait 0.5");
        // Half a second into the fade, the level select's alpha lies between its start and end
        // values. One more second finishes it, and the menu is fully faded out.
        Assert.InRange(game.Find("ChooseLevel").GetComponent<CanvasGroup>().alpha, 0.3f, 0.7f);
        game.Run("wait 1");
        Assert.Equal(0, game.Find("MainMenu").GetComponent<CanvasGroup>().alpha);

        // The 1.5 s wait covers the return fade, after which the level select is hidden and the
        // menu alpha is back to 1.
        game.Run("call MainMenuController.BackStartScreen", "wait 1.5");
        Assert.False(game.Active("ChooseLevel"));
        Assert.Equal(1, game.Find("MainMenu").GetComponent<CanvasGroup>().alpha);

        game.Run("call MainMenuController.ShowSettingDialog", "wait 1");
        Assert.True(game.Active("SetingDialog"));
        game.Run("call MainMenuController.CloseSettingDialog", "wait 1.5");
        Assert.False(game.Active("SetingDialog"));

        game.Run("call MainMenuController.QuitGame");
        // The quit shows up only as EngineHost.quit, because the test process keeps running.
        Assert.True(EngineHost.quit);
    }

    [Fact]
    public void RemoveAdsAndRestoreAreAnsweredUnpaid()
    {
        var printed = new Game().Run("call MainMenuController.CLickBtnAds", "call MainMenuController.ClickRestore");
        Assert.Contains("[billing] YOUR_REMOVE_ADS_PRODUCT_ID: not paid", printed);
        Assert.Contains("[billing] restore: no purchases", printed);
        // Both billing answers are unpaid, so the remove-ads flag stays false.
        Assert.False(GameData.IsPurchasedRemoveAds);
    }

    [Fact]
    public void LevelSelectShowsStockLocksAndStarsAndPlayingCostsAHeart()
    {
        // These values replace the Saved defaults: 7 gems, 2 hearts, 3 stars on level 1 and level
        // 2 unlocked. Level 3 stays locked.
        var game = new Game(savedData: Game.Saved("gem=7", "heart=2", "level1starLevel=3", "level2stateLevel=1"));
        game.Run("call MainMenuController.OpenChooseLevel", "wait 1");
        Assert.Equal(("7", "2"), (game.Text("ChooseLevel/Gem"), game.Text("ChooseLevel/Heart")));
        Assert.Equal(new[] { "level_unlock", "level_unlock", "level_lock" }, new[] { 1, 2, 3 }.Select(n => game.Sprite("Level" + n)));
        Assert.True(game.Active("Level1/Star3"));
        Assert.False(game.Active("Level2/Star1"));

        // A locked level does not open gameplay. An unlocked one does, and it spends a heart: 2 −
        // 1 = 1.
        game.Run("call Level3.LoadLevel");
        Assert.False(game.Active("GamePlay"));
        game.Run("call Level2.LoadLevel");
        Assert.True(game.Active("GamePlay"));
        Assert.Equal(1, GameData.CurrHeart);
    }

    [Fact]
    public void HeartsComeBackEveryFiveMinutesCountingTimeAway()
    {
        var game = new Game(savedData: Game.Saved("heart=1", "lastTime=" + Game.Ticks(700)));
        // away 700 s: a heart at 300 s, another at 600 s, 200 s left to the next
        Assert.Equal(3, GameData.CurrHeart);
        // After 199 more seconds, 1 s remains before the next refill. Two seconds more crosses it,
        // so 3 becomes 4.
        game.Run("wait 199");
        Assert.Equal(3, GameData.CurrHeart);
        game.Run("wait 2");
        Assert.Equal(4, GameData.CurrHeart);
    }

    [Fact]
    public void LevelClockDoublesTakesItsBonusAndRunsOutToTheTimeDialog()
    {
        // With x2 time and a bonus of 20 saved, the clock reads 60, doubles to 120 a second later,
        // then gains 20 to reach 140.
        var game = new Game(savedData: Game.Saved("level2stateLevel=1", "isX2TimeLevel=1", "timeLevelPlus=20"));
        game.Run("call MainMenuController.OpenChooseLevel", "call Level2.LoadLevel");
        Assert.False(game.Active("TutorialDialog"));
        Assert.Equal("60", game.Text("HUD/Time"));
        game.Run("wait 1.1");
        Assert.Equal("120", game.Text("HUD/Time"));
        game.Run("wait 1");
        Assert.Equal("140", game.Text("HUD/Time"));

        // Running the 140 s down leaves the clock at 0 and opens the time dialog. Yes closes the
        // dialog and the clock restarts from the added time.
        game.Run("wait 140");
        Assert.True(game.Active("TimeDialog"));
        Assert.Equal("0", game.Text("HUD/Time"));
        game.Run("call PopupController.CLickYesDialogTime", "wait 1.5");
        Assert.False(game.Active("TimeDialog"));
        Assert.Equal("29", game.Text("HUD/Time"));

        // Once the added time has also run out, leaving the time dialog ends in the failed dialog.
        game.Run("wait 30", "call PopupController.ClickExitTimeDialog", "wait 1.5");
        Assert.True(game.Active("FailedDialog"));
    }

    [Fact]
    public void PlaySwapsItemsDropsBallsClosesTabAndResetsCameraAndPausePutsAllBack()
    {
        var game = new Game();
        game.Run("call MainMenuController.OpenChooseLevel", "call Level1.LoadLevel");
        Assert.True(game.Active("TutorialDialog"));
        // Dragging 60 px left across empty level space pans the camera to x = 1.
        game.Run("call PopupController.CloseTutorialDialog", "wait 1.5", "drag 400 300 340 300");
        var camera = game.Find("Main Camera").transform;
        var ball = game.Find("Ball").transform;
        Assert.Equal(1, camera.position.x, 3);

        // The first clickPlay starts the run: each Gach is swapped for a GachPlay clone, the ball
        // falls, the tab slides to y −150, the camera recentres and the button shows pause.
        game.Run("call GameManager.clickPlay", "wait 1");
        Assert.False(game.Active("Level/Gach"));
        Assert.True(game.Active("Level/GachPlay(Clone)"));
        Assert.True(ball.position.y < 0);
        Assert.Equal(-150, game.Find("Tab").transform.localPosition.y);
        Assert.Equal(0, camera.position.x);
        Assert.Equal("btn_pause", game.Sprite("BtnPlayPause"));

        // The second clickPlay undoes the first. The originals return, no BoxCollider2D remains,
        // the ball is back at y 3 with no gravity, and time is stopped.
        game.Run("call GameManager.clickPlay");
        Assert.True(game.Active("Level/Gach"));
        Assert.Empty(Object.FindObjectsOfType<BoxCollider2D>());
        Assert.Equal(3, ball.position.y);
        Assert.Equal(0, ball.GetComponent<Rigidbody2D>().gravityScale);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void HintIsSpentOnceAndShownAndNoneLeftOpensTheBuyHintDialog()
    {
        var game = new Game(savedData: Game.Saved("hint=1"));
        game.Play(1);
        // One hint is spent on the first use (1 → 0) and shown in the level. The second use finds
        // none and opens the buy-hint dialog.
        game.Run("call GameManager.ClickBtnHint");
        Assert.Equal((0, "0"), (GameData.CurrHint, game.Text("HUD/Hint")));
        Assert.True(game.Active("Level/Hint"));
        game.Run("call GameManager.ClickBtnHint");
        Assert.True(game.Active("BuyHintDialog"));
    }

    [Fact]
    public void WinShowsStarsAndUnlocksTheNextLevelAndLoseShowsTheFailedDialog()
    {
        var game = new Game();
        game.Play(1);
        // A win straight after starting leaves the most time, so it earns three stars. Back on the
        // level select, level 2 is unlocked and level 1 keeps its 3 stars.
        game.Run("call GameManager.FinishLevel true", "wait 3.5");
        Assert.True(game.Active("WinDialog/Star3"));
        game.Run("call MissionPopupController.ClickBtnMenu", "wait 1");
        Assert.Equal("level_unlock", game.Sprite("Level2"));
        Assert.True(game.Active("Level1/Star3"));

        // A loss reaches the failed dialog after the same 3.5 s delay.
        game.Run("call Level2.LoadLevel", "call GameManager.FinishLevel false", "wait 3.5");
        Assert.True(game.Active("FailedDialog"));
    }

    [Fact]
    public void FailedDialogTriesAgainForAHeartUntilNoneAreLeftThenGoesToTheMenu()
    {
        var game = new Game(savedData: Game.Saved("heart=2", "level2stateLevel=1"));
        // Play(2) spends one of the two hearts, so the failed dialog shows 1. Trying again spends
        // the last one (0) and replays level 2.
        game.Play(2);
        game.Run("call GameManager.FinishLevel false", "wait 3.5");
        Assert.Equal("1", game.Text("FailedDialog/Heart"));
        game.Run("call LosePopupController.ClickBtnTryAgain", "wait 0.5");
        Assert.Equal((0, 2), (GameData.CurrHeart, Common.CurrentLevelClickToPlay));
        Assert.True(game.Active("GamePlay"));

        // With no hearts left, trying again opens the buy-heart dialog instead. Closing that
        // dialog returns to the failed dialog, and its menu button leaves gameplay.
        game.Run("call GameManager.FinishLevel false", "wait 3.5", "call LosePopupController.ClickBtnTryAgain", "wait 1.5");
        Assert.True(game.Active("BuyHeartDialog"));
        game.Run("call PopupController.CloseBuyHeartDialog", "wait 1.5");
        Assert.True(game.Active("FailedDialog"));
        game.Run("call LosePopupController.ClickBtnMenu", "wait 1.5");
        Assert.True(game.Active("ChooseLevel"));
        Assert.False(game.Active("GamePlay"));
    }

    [Fact]
    public void PauseDialogShowsABannerOpensSettingsContinuesAndGoesToTheMenu()
    {
        var game = new Game();
        game.Play(1);
        // Pausing hides the level clock and shows the banner.
        var printed = game.Run("call GameManager.BackChooseLevel", "wait 1.5");
        Assert.True(game.Active("MissionDialog"));
        Assert.False(game.Active("TimeGame"));
        Assert.Contains("[ad] banner ca-app-pub-0000000000000000/0000000001", printed);

        // Continue hides the banner, and no interstitial is printed.
        printed = game.Run("call MissionPopupController.ClickBtnContinue", "wait 1.5");
        Assert.False(game.Active("MissionDialog"));
        Assert.True(game.Active("TimeGame"));
        Assert.Contains("[ad] banner hidden", printed);
        Assert.DoesNotContain("interstitial", printed);

        // Opening settings from the pause dialog also hides the banner. Closing settings brings
        // back the running level.
        printed = game.Run("call GameManager.BackChooseLevel", "wait 1.5", "call MissionPopupController.ClickBtnSetting", "wait 1.5");
        Assert.True(game.Active("SetingDialog"));
        Assert.Contains("[ad] banner hidden", printed);
        game.Run("call PopupController.CloseSetingDialog", "wait 1.5");
        Assert.True(game.Active("TimeGame"));
        game.Run("call GameManager.BackChooseLevel", "wait 1.5", "call MissionPopupController.ClickBtnMenu", "wait 1");
        Assert.True(game.Active("ChooseLevel"));
    }

    [Fact]
    public void SettingsMuteSoundAndMusicAndTheChoiceIsKept()
    {
        var game = new Game();
        game.Run("call MainMenuController.ShowSettingDialog");
        Assert.Equal("btn_on", game.Sprite("BtnSound"));
        // Both switches are turned off. No later [sound] or [music] line is printed, even in a new
        // Game on the same prefs file, and StatusSound reads false.
        var printed = game.Run("call SettingDialogController.ClickBtn true", "call SettingDialogController.ClickBtn false", "call MainMenuController.OpenChooseLevel");
        Assert.Equal(("btn_off", "btn_off"), (game.Sprite("BtnSound"), game.Sprite("BtnMusic")));
        Assert.DoesNotContain("[sound]", printed);
        Assert.DoesNotContain("[music]", printed);
        game.Run("call MainMenuController.CloseSettingDialog", "wait 1.5", "quit");

        var again = new Game(game.prefs);
        Assert.DoesNotContain("[music]", again.Printed);
        Assert.DoesNotContain("[sound]", again.Run("call MainMenuController.OpenChooseLevel"));
        Assert.False(GameData.StatusSound);
    }

    [Fact]
    public void ShopOpensOnItsPageSellsForGemsAsksForMoreGemsAndSendsPacksToBilling()
    {
        var game = new Game();
        // The heart button opens the shop on its heart tab and marks that tab as selected.
        game.Run("call MainMenuController.OpenChooseLevel", "call PopupController.ClickBtnHeart", "wait 1");
        Assert.True(game.Active("ShopPopup/PageHeart"));
        Assert.False(game.Active("ShopPopup/PageGem"));
        Assert.Equal("tab_select", game.Sprite("TabHeart"));

        // Heart pack 2 takes 5 gems and gives 5 hearts: gems go 20 → 15 and hearts 5 → 10. The
        // shop and level-select labels follow.
        game.Run("call ShopController.BuyHeart 2");
        Assert.Equal((15, 10), (GameData.CurrGem, GameData.CurrHeart));
        Assert.Equal(("15", "15", "10"), (game.Text("TotalGem"), game.Text("ChooseLevel/Gem"), game.Text("ChooseLevel/Heart")));

        // Hint pack 1 costs more than the 15 gems left, so hints stay at 3 and the shop gives way
        // to the buy-gem dialog.
        game.Run("call ShopController.BuyHint 1", "wait 1");
        Assert.Equal(3, GameData.CurrHint);
        Assert.True(game.Active("BuyGemDialog"));
        Assert.False(game.Active("ShopPopup"));

        // Gems rise by 10 and hearts by 1, the amounts AdsManager pays for a watched video. Gem
        // pack 3 reaches billing and comes back unpaid.
        var printed = game.Run("call PopupController.ClickBtnShop", "call ShopController.BuyGem 1", "call ShopController.BuyGem 3", "call ShopController.BuyHeart 1");
        Assert.True(game.Active("ShopPopup/PageGem"));
        Assert.Equal((25, 11), (GameData.CurrGem, GameData.CurrHeart));
        Assert.Contains("[billing] id3101190.lab.gem.2: not paid", printed);
        game.Run("call ShopController.CloseShop", "wait 1");
        Assert.False(game.Active("ShopPopup"));
    }

    [Fact]
    public void RatingOpensTheStorePageAndBuyDialogsLeadToTheShop()
    {
        var game = new Game();
        game.Run("call PopupController.ShowGameRatingDialog", "wait 1");
        Assert.True(game.Active("GameRatingDialog"));
        // Rate prints the store page address as a [url] line.
        Assert.Contains("[url] https://play.google.com/store/apps/details?id=com.ElleVex.CrazyBallsPuzzle", game.Run("call PopupController.ClickRate"));
        game.Run("call PopupController.CloseGameRatingDialog", "wait 1.5");
        Assert.False(game.Active("GameRatingDialog"));

        game.Run("call PopupController.ShowBuyHintDialog", "wait 1");
        Assert.True(game.Active("BuyHintDialog"));
        // Buying from the hint dialog closes it and opens the shop on the hint tab.
        game.Run("call PopupController.ClickBtnBuyHint", "wait 1");
        Assert.True(game.Active("ShopPopup/PageHint"));
        Assert.False(game.Active("BuyHintDialog"));
    }

    [Fact]
    public void ItemsDragFromTheTabIntoTheLevelKeepingCountsAndShowTheirRing()
    {
        var game = new Game();
        game.Play(1);
        // Dropping from the first tab slot at screen y 420 places the item at world y 2, and the
        // slot's count falls to 1.
        game.Run("drag 100 60 400 420");
        Assert.Equal("1", game.Text("ItemUI0/Count"));
        var item = game.Find("ItemKeo0(Clone)");
        Assert.Equal(2, item.transform.position.y, 3);

        // A drop that is still inside the tab puts the item back, so the slot keeps its count of
        // 2.
        game.Run("drag 220 60 240 100");
        Assert.Equal("2", game.Text("ItemUI1/Count"));
        // A drop beyond the level is clamped to Common.maxXAndYDrag, which gives (6, 4).
        game.Run("drag 220 60 800 600");
        Assert.Equal("1", game.Text("ItemUI1/Count"));
        Assert.Equal((6, 4), (game.Find("ItemKeo1(Clone)").transform.position.x, game.Find("ItemKeo1(Clone)").transform.position.y));

        // BatVongXoay shows the rotate ring and its button. A tap on empty level space hides the
        // ring again.
        game.Run("call ItemKeo0(Clone).BatVongXoay");
        Assert.True(game.Active("ItemKeo0(Clone)/VongXoay"));
        Assert.True(game.Active("ItemKeo0(Clone)/BtnXoay"));
        game.Run("drag 400 300 400 300");
        Assert.False(game.Active("ItemKeo0(Clone)/VongXoay"));
    }

    [Fact]
    public void RemoteSettingsSetTheAdIdsAndTheInterstitialInterval()
    {
        // The remote file replaces both ad ids and sets an interval of 0, so the first continue
        // shows an interstitial at once.
        var game = new Game(remoteSettings: "IDBannerAndroid=banner-remote\nIDInterAndroid=inter-remote\nCountTimeAndroid=0\n");
        game.Play(1);
        var printed = game.Run("call GameManager.BackChooseLevel", "call MissionPopupController.ClickBtnContinue");
        Assert.Contains("[ad] banner banner-remote", printed);
        Assert.Contains("[ad] interstitial inter-remote", printed);
    }

    [Fact]
    public void CameraLooksAtItsTarget()
    {
        var game = new Game();
        game.Play(1);
        var camera = game.Find("Main Camera").transform;
        // Before any pan the camera looks straight along +z. After a 300 px drag left, forward.x
        // is −1/√5, which is 1 unit across for every 2 along z.
        Assert.Equal(new Vector3(0, 0, 1), camera.forward);
        game.Run("drag 400 300 100 300");
        Assert.Equal(-1 / System.Math.Sqrt(5), camera.forward.x, 3);
    }

    [Fact]
    public void EachScreenHasItsMusic()
    {
        var game = new Game();
        // The start screen, the level select, each level (one of five tracks) and the return to
        // the menu each start their own music.
        Assert.Contains("[music] mission_begins", game.Printed);
        Assert.Contains("[music] funky_time", game.Run("call MainMenuController.OpenChooseLevel"));
        var level = game.Run("call Level1.LoadLevel");
        Assert.Contains(new[] { "bassoon_comedy", "easy_comedy", "funny_clumsy", "funny_slacker", "on_the_way" }, m => level.Contains("[music] " + m));
        game.Run("call PopupController.CloseTutorialDialog", "wait 1.5", "call GameManager.BackChooseLevel");
        Assert.Contains("[music] funky_time", game.Run("call MissionPopupController.ClickBtnMenu", "wait 1"));
        Assert.Contains("[music] mission_begins", game.Run("call MainMenuController.BackStartScreen"));
    }
}
