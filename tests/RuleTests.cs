/*
 * Checks the limits, prices and timers behind each job, including the branches that refuse. Each
 * test builds a Game on chosen saved data, runs commands and reads GameData, UI text or printed
 * lines. Several of them trace the time a player spends away, using lastTime ticks set in the
 * past.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

// The rules under the jobs: limits, prices, timers and the branches where they refuse.
public class RuleTests
{
    [Fact]
    public void UnlimitedLifeCountsTimeAwayThenEnds()
    {
        // Unlimited life has 10 s left and was saved 4 s ago, so 6 s remain. It still holds after
        // 5 s, has ended by 7 s, and the heart timer goes back to Full.
        var game = new Game(savedData: Game.Saved("isUnLimitedLife=1", "timeUnlimitHeart=10", "lastTime=" + Game.Ticks(4)));
        game.Run("wait 5");
        Assert.True(GameData.IsUnlimitedLife);
        game.Run("wait 2");
        Assert.False(GameData.IsUnlimitedLife);
        Assert.Equal("Full", game.Text("HeartTimer"));
    }

    [Fact]
    public void UnlimitedLifeFromTheShopMakesPlayingFree()
    {
        var game = new Game(savedData: Game.Saved("gem=50", "heart=4"));
        // Heart packs 3 and 5 together use all 50 gems. They raise the life limit from 5 to 6 and
        // start unlimited life, shown as 23 h.
        game.Run("call MainMenuController.OpenChooseLevel", "call PopupController.ClickBtnHeart", "call ShopController.BuyHeart 3", "call ShopController.BuyHeart 5", "wait 1");
        Assert.Equal((0, 6), (GameData.CurrGem, GameData.LimitLife));
        Assert.True(GameData.IsUnlimitedLife);
        Assert.Equal("23 h", game.Text("HeartTimer"));
        game.Run("call ShopController.CloseShop", "wait 1", "call Level1.LoadLevel");
        Assert.True(game.Active("GamePlay"));
        // While life is unlimited, loading a level keeps hearts at 4.
        Assert.Equal(4, GameData.CurrHeart);
    }

    [Fact]
    public void NoHeartsLeftOpensTheBuyHeartDialogWhoseTimerCountsDown()
    {
        var game = new Game(savedData: Game.Saved("heart=0"));
        // With 0 hearts, loading is refused and the buy-heart dialog opens instead.
        game.Run("call MainMenuController.OpenChooseLevel", "call Level1.LoadLevel", "wait 1");
        Assert.False(game.Active("GamePlay"));
        Assert.True(game.Active("BuyHeartDialog"));
        var timer = game.Text("BuyHeartDialog/Timer");
        game.Run("wait 2");
        // The dialog's m:ss timer, read 2 s apart, has fallen by exactly 2 s.
        Assert.Equal(2, TimeSpan.Parse("0:" + timer).TotalSeconds - TimeSpan.Parse("0:" + game.Text("BuyHeartDialog/Timer")).TotalSeconds);
    }

    [Fact]
    public void TimePackagesAreBoughtOnceAndDoubleOrLengthenTheLevelTime()
    {
        var game = new Game(savedData: Game.Saved("gem=100", "level2stateLevel=1"));
        // Time packs 1 and 2 cost 70 gems together (100 → 30). They turn on x2 time and a +20 s
        // bonus, and their buttons are disabled the next time the shop opens.
        game.Run("call MainMenuController.OpenChooseLevel", "call PopupController.ClickBtnShop", "call ShopController.BuyTime 1", "call ShopController.BuyTime 2");
        Assert.Equal((30, true, 20), (GameData.CurrGem, GameData.IsX2TimeLevel, GameData.TimeLevelPlus));
        game.Run("call ShopController.CloseShop", "wait 1", "call PopupController.ClickBtnShop");
        Assert.False(game.Find("BuyTime1").GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.False(game.Find("BuyTime2").GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.True(game.Find("BuyTime3").GetComponent<UnityEngine.UI.Button>().interactable);

        // Pack 3 costs more than the 30 gems left, so the buy-gem dialog opens and the bonus stays
        // 20.
        game.Run("call ShopController.BuyTime 3", "wait 1");
        Assert.True(game.Active("BuyGemDialog"));
        Assert.Equal(20, GameData.TimeLevelPlus);
        // Level 2's clock shows both bought packs: 60 doubles to 120, then the bonus brings it to
        // 140.
        game.Run("call Level2.LoadLevel", "wait 1.1");
        Assert.Equal("120", game.Text("HUD/Time"));
        game.Run("wait 1");
        Assert.Equal("140", game.Text("HUD/Time"));
    }

    [Fact]
    public void StarsFollowTheTimeLeftAndTheBestIsKept()
    {
        var game = new Game();
        game.Play(1);
        // A win after 20 s earns two stars. A replay won after 45 s earns fewer, but the level
        // select still shows the best result, 2.
        game.Run("wait 20", "call GameManager.FinishLevel true", "wait 3.5");
        Assert.True(game.Active("WinDialog/Star2"));
        Assert.False(game.Active("WinDialog/Star3"));
        game.Run("call MissionPopupController.ClickBtnMenu", "call Level1.LoadLevel", "call PopupController.CloseTutorialDialog", "wait 1.5");
        game.Run("wait 45", "call GameManager.FinishLevel true", "wait 3.5");
        Assert.False(game.Active("WinDialog/Star2"));
        game.Run("call MissionPopupController.ClickBtnMenu", "wait 1");
        Assert.True(game.Active("Level1/Star2"));
    }

    [Fact]
    public void InterstitialsWaitTheirIntervalAndStopWhenAdsAreRemoved()
    {
        // Two pause-and-continue rounds. The first continue is past the interval and shows an
        // interstitial, while the second falls inside it.
        string[] twice = { "call GameManager.BackChooseLevel", "call MissionPopupController.ClickBtnContinue", "call GameManager.BackChooseLevel", "call MissionPopupController.ClickBtnContinue" };
        var game = new Game();
        game.Play(1);
        // The time is set after Play, so the first check sees 21 s elapsed.
        Common.PreviousTimeViewInterstitialAds = DateTime.Now.AddSeconds(-21).ToString();
        Assert.Single(Regex.Matches(game.Run(twice), "interstitial"));

        // With remove-ads bought, neither interstitials nor the pause banner appear.
        game = new Game(savedData: Game.Saved("isPurchasedRemoveAds=1"));
        game.Play(1);
        Common.PreviousTimeViewInterstitialAds = DateTime.Now.AddSeconds(-21).ToString();
        var printed = game.Run(twice);
        Assert.DoesNotContain("interstitial", printed);
        Assert.DoesNotContain("banner ca-app-pub", printed);
    }
}
