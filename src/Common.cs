/*
 * Holds static settings and flags that every script reads and writes for the whole process: level
 * count, heart timer value, drag bounds, shop tab indexes, the pending reward type and the time of
 * the last interstitial.
 */
using UnityEngine;

public class Common
{
    public static int maxLevelGame = 6;
    public static int timeCountDownLife = 300;
    public static float timeScaleSys = 0;
    public static int CurrentLevelClickToPlay;

    // world area that a dragged item may reach
    public static Vector2 minXAndYDrag = new Vector2(-6, -3);
    public static Vector2 maxXAndYDrag = new Vector2(6, 4);

    // tab indexes of the shop
    public static int IDPageGem = 0;
    public static int IDPageHeart = 1;
    public static int IDPageHint = 2;

    public static RewardType rw;
    /// <summary>
    /// Must hold text that DateTime.Parse accepts before AdsManager's first interstitial check.
    /// </summary>
    public static string PreviousTimeViewInterstitialAds;

    public static bool isActiveTimeCountDownHeart = true;
    public static bool firstOpenGame = true;
    public static bool isFirstOpenGame;
    public static bool isFullLife;
    public static bool isClickBG;
    public static bool isPlay;
    public static bool isInGamePlay;
    public static bool isChecked;
    public static bool isOverlabing;
    public static bool isTryAgain;
}
