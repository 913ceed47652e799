/*
 * Keeps the player's saved game state in static fields and writes every property change straight
 * through to PlayerPrefs, so the cached value and the stored value move together. On Awake the
 * component claims the static Instance, allocates the per-level arrays, loads every value through
 * GetAllData, and seeds starting resources on the first launch. Property getters read only the
 * cached fields. The static Set* level methods write only to PlayerPrefs, and the level arrays are
 * refilled from storage only in Awake.
 */
using System;
using GalvoTec.Helper;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameData : MonoBehaviour
{
  /// <summary>
  /// Set by the first GameData to wake; any later one destroys its own GameObject instead of
  /// replacing this reference.
  /// </summary>
  public static GameData Instance;

  /// <summary>
  /// Cached values behind the properties below; each is filled by its Get* loader in GetAllData and
  /// updated by its property setter, which persists the new value at once.
  /// </summary>
  private static int _TimeUnlimitHeart;
  private static int _TimeHeart;
  private static bool _IsRestore;
  private static bool _IsPurchasedRemoveAds;
  private static bool _IsShowFake;
  private static int _CountTime;
  private static string _RewardId;
  private static string _InterstitialId;
  private static string _BannerId;
  private static bool _IsFirstOpenGame;
  private static bool _IsX2TimeLevel;
  private static int _TimeLevelPlus;
  private static int _TimeRemaOffUnlimitHeart;
  private static bool _IsUnlimitedLife;
  private static float _TimeRema;
  private static int _LimitLife;
  private static string _LastTime;
  private static bool _StatusSound;
  private static bool _StatusMusic;
  private static int _CurrGem;
  private static int _CurrHeart;
  private static int _CurrHint;

  public static int TimeUnlimitHeart
  {
    get { return _TimeUnlimitHeart; }
    set
    {
      _TimeUnlimitHeart = value;
      PlayerPrefs.SetInt("timeUnlimitHeart", _TimeUnlimitHeart);
    }
  }

  public static int TimeHeart
  {
    get { return _TimeHeart; }
    set
    {
      _TimeHeart = value;
      PlayerPrefs.SetInt("timeHeart", _TimeHeart);
    }
  }

  public static bool IsRestore
  {
    get { return _IsRestore; }
    set
    {
      _IsRestore = value;
      // Booleans are stored as 1 or 0, and the loaders treat any stored value other than 1 as
      // false.
      PlayerPrefs.SetInt("isRestore", _IsRestore ? 1 : 0);
    }
  }

  public static bool IsPurchasedRemoveAds
  {
    get { return _IsPurchasedRemoveAds; }
    set
    {
      _IsPurchasedRemoveAds = value;
      PlayerPrefs.SetInt("isPurchasedRemoveAds", _IsPurchasedRemoveAds ? 1 : 0);
    }
  }

  public static bool IsShowFake
  {
    get { return _IsShowFake; }
    set
    {
      _IsShowFake = value;
      PlayerPrefs.SetInt("isShowFake", _IsShowFake ? 1 : 0);
    }
  }

  public static int CountTime
  {
    get { return _CountTime; }
    set
    {
      _CountTime = value;
      PlayerPrefs.SetInt("countTime", _CountTime);
    }
  }

  public static string RewardId
  {
    get { return _RewardId; }
    set
    {
      _RewardId = value;
      PlayerPrefs.SetString("rewardId", _RewardId);
    }
  }

  public static string InterstitialId
  {
    get { return _InterstitialId; }
    set
    {
      _InterstitialId = value;
      PlayerPrefs.SetString("nterstitialId", _InterstitialId);
    }
  }

  public static string BannerId
  {
    get { return _BannerId; }
    set
    {
      _BannerId = value;
      PlayerPrefs.SetString("bannerId", _BannerId);
    }
  }

  /// <summary>
  /// Unlike its neighbours this property is per-instance, so outside code reaches it through
  /// Instance, although its backing field is static.
  /// </summary>
  public bool IsFirstOpenGame
  {
    get { return _IsFirstOpenGame; }
    set
    {
      _IsFirstOpenGame = value;
      PlayerPrefs.SetInt("isFirstOpenGame", _IsFirstOpenGame ? 1 : 0);
    }
  }

  public static bool IsX2TimeLevel
  {
    get { return _IsX2TimeLevel; }
    set
    {
      _IsX2TimeLevel = value;
      PlayerPrefs.SetInt("isX2TimeLevel", value ? 1 : 0);
    }
  }

  public static int TimeLevelPlus
  {
    get { return _TimeLevelPlus; }
    set
    {
      _TimeLevelPlus = value;
      PlayerPrefs.SetInt("timeLevelPlus", _TimeLevelPlus);
    }
  }

  public static int TimeRemaOffUnlimitHeart
  {
    get { return _TimeRemaOffUnlimitHeart; }
    set
    {
      _TimeRemaOffUnlimitHeart = value;
      PlayerPrefs.SetInt("timeRemaOffUnlimitHeart", _TimeRemaOffUnlimitHeart);
    }
  }

  public static bool IsUnlimitedLife
  {
    get { return _IsUnlimitedLife; }
    set
    {
      _IsUnlimitedLife = value;
      PlayerPrefs.SetInt("isUnLimitedLife", _IsUnlimitedLife ? 1 : 0);
    }
  }

  /// <summary>
  /// Stored with SetFloat, unlike the int counters; an unsaved value loads as
  /// Common.timeCountDownLife.
  /// </summary>
  public static float TimeRema
  {
    get { return _TimeRema; }
    set
    {
      _TimeRema = value;
      PlayerPrefs.SetFloat("timeRema", _TimeRema);
    }
  }

  public static int LimitLife
  {
    get { return _LimitLife; }
    set
    {
      _LimitLife = value;
      PlayerPrefs.SetInt("limitLife", _LimitLife);
    }
  }

  /// <summary>
  /// Kept as a string; a profile that never saved it loads "0".
  /// </summary>
  public static String LastTime
  {
    get { return _LastTime; }
    set
    {
      _LastTime = value;
      PlayerPrefs.SetString("lastTime", _LastTime);
    }
  }

  public static bool StatusSound
  {
    get { return _StatusSound; }
    set
    {
      _StatusSound = value;
      PlayerPrefs.SetInt("sttSound", _StatusSound ? 1 : 0);
    }
  }

  public static bool StatusMusic
  {
    get { return _StatusMusic; }
    set
    {
      _StatusMusic = value;
      PlayerPrefs.SetInt("sttMusic", _StatusMusic ? 1 : 0);
    }
  }

  public static int CurrGem
  {
    get { return _CurrGem; }
    set
    {
      _CurrGem = value;
      PlayerPrefs.SetInt("gem", _CurrGem);
    }
  }

  public static int CurrHeart
  {
    get { return _CurrHeart; }
    set
    {
      _CurrHeart = value;
      PlayerPrefs.SetInt("heart", _CurrHeart);
    }
  }

  public static int CurrHint
  {
    get { return _CurrHint; }
    set
    {
      _CurrHint = value;
      PlayerPrefs.SetInt("hint", _CurrHint);
    }
  }

  // level
  public static int[] lstStarLevel;
  /// <summary>
  /// Per-level caches indexed from 0, while level numbers in keys and accessors start at 1; they
  /// stay null until a GameData wakes, so indexing them earlier throws NullReferenceException.
  /// </summary>
  public static int[] lstScoreLevel;
  public static bool[] lstStateLevel;
  public static bool[] lstIsWinLevel;
  /// <summary>
  /// Six package flags; this length drives GetLstTimePackage, which reads timePackage1 through
  /// timePackage6.
  /// </summary>
  public static bool[] lstTimePackage;

  private void Awake()
  {
    if (Instance != null)
    {
      Destroy(gameObject);
    }
    else
    {
      Instance = this;
    }

    // Keeps the device screen from sleeping while the game runs.
    Screen.sleepTimeout = SleepTimeout.NeverSleep;
    // The arrays must exist before GetAllData, because GetLstInforGame writes into them by index.
    lstStarLevel = new int[Common.maxLevelGame];
    lstScoreLevel = new int[Common.maxLevelGame];
    lstStateLevel = new bool[Common.maxLevelGame];
    lstIsWinLevel = new bool[Common.maxLevelGame];
    lstTimePackage = new bool[6];

    // Loading has to come first, since the first-open check below reads the flag filled here.
    GetAllData();
    
    // On a fresh install the flag loads false, while gem, heart and hint have loaded 0; the
    // setters then store 5 lives, 20 gems, 5 hearts and 3 hints and set the flag, so later
    // launches skip this block.
    if (!IsFirstOpenGame)
    {
      Debug.Log("first");
      IsFirstOpenGame = true;
      LimitLife = 5;
      CurrGem = 20;
      CurrHeart = 5;
      CurrHint = 3;
    }
  }

  private void DebugGame()
  {
  }

  #region Get

  /// <summary>
  /// Each loader reads one key with its own default and touches nothing else, so the order of these
  /// calls does not change the result.
  /// </summary>
  private void GetAllData()
  {
    GetLstInforGame();
    GetLstTimePackage();
    GetGem();
    GetHeart();
    GetHint();
    GetSTTSound();
    GetSTTMusic();
    GetLastTime();
    GetLimitLife();
    GetTimeRema();
    GetIsUnLimitedLife();
    GetTimeRemaOffUnlimitHeart();
    GetTimeLevelPlus();
    GetIsX2TimeLevel();
    GetIsFirstOpenGame();
    GetBannerId();
    GetInterstitialId();
    GetRewardId();
    GetCountTime();
    GetIsShowFake();
    GetIsPurchasedRemoveAds();
    GetIsRestore();
    GetTimeHeart();
    GetTimeUnlimitHeart();
  }

  private void GetGem()
  {
    _CurrGem = PlayerPrefs.GetInt("gem", 0);
  }

  private void GetHeart()
  {
    _CurrHeart = PlayerPrefs.GetInt("heart", 0);
  }

  private void GetHint()
  {
    _CurrHint = PlayerPrefs.GetInt("hint", 0);
  }

  private void GetSTTSound()
  {
    // Sound and music default to on when the key has never been saved.
    _StatusSound = PlayerPrefs.GetInt("sttSound", 1) == 1;
  }

  private void GetSTTMusic()
  {
    _StatusMusic = PlayerPrefs.GetInt("sttMusic", 1) == 1;
  }

  private void GetLastTime()
  {
    _LastTime = PlayerPrefs.GetString("lastTime", "0");
  }

  private void GetLimitLife()
  {
    _LimitLife = PlayerPrefs.GetInt("limitLife", 5);
  }

  private void GetTimeRema()
  {
    // TimeRema and TimeHeart share the same fallback, Common.timeCountDownLife.
    _TimeRema = PlayerPrefs.GetFloat("timeRema", Common.timeCountDownLife);
  }

  private void GetIsUnLimitedLife()
  {
    _IsUnlimitedLife = PlayerPrefs.GetInt("isUnLimitedLife", 0) == 1;
  }

  private void GetTimeRemaOffUnlimitHeart()
  {
    _TimeRemaOffUnlimitHeart = PlayerPrefs.GetInt("timeRemaOffUnlimitHeart", 0);
  }

  private void GetTimeLevelPlus()
  {
    _TimeLevelPlus = PlayerPrefs.GetInt("timeLevelPlus", 0);
  }

  private void GetIsX2TimeLevel()
  {
    _IsX2TimeLevel = PlayerPrefs.GetInt("isX2TimeLevel", 0) == 1;
  }

  private void GetIsFirstOpenGame()
  {
    _IsFirstOpenGame = PlayerPrefs.GetInt("isFirstOpenGame", 0) == 1;
  }

  private void GetBannerId()
  {
    // Fallback ID used until RemoteSetting stores a fetched value under this same key.
    _BannerId = PlayerPrefs.GetString("bannerId", "ca-app-pub-0000000000000000/0000000001");
  }

  private void GetInterstitialId()
  {
    _InterstitialId = PlayerPrefs.GetString("nterstitialId", "ca-app-pub-0000000000000000/0000000002");
  }

  private void GetRewardId()
  {
    _RewardId = PlayerPrefs.GetString("rewardId", "ca-app-pub-0000000000000000/0000000003");
  }

  private void GetCountTime()
  {
    // Default of 20 matches the fallback RemoteSetting uses for CountTimeAndroid.
    _CountTime = PlayerPrefs.GetInt("countTime", 20);
  }

  private void GetIsShowFake()
  {
    // Defaults to true on a profile that never saved it.
    _IsShowFake = PlayerPrefs.GetInt("isShowFake", 1) == 1;
  }

  private void GetIsPurchasedRemoveAds()
  {
    _IsPurchasedRemoveAds = PlayerPrefs.GetInt("isPurchasedRemoveAds", 0) == 1;
  }

  private void GetIsRestore()
  {
    _IsRestore = PlayerPrefs.GetInt("isRestore", 0) == 1;
  }

  private void GetTimeHeart()
  {
    _TimeHeart = PlayerPrefs.GetInt("timeHeart", Common.timeCountDownLife);
  }

  private void GetTimeUnlimitHeart()
  {
    _TimeUnlimitHeart = PlayerPrefs.GetInt("timeUnlimitHeart", 0);
  }

  private void GetLstInforGame()
  {
    for (int i = 0; i < Common.maxLevelGame; i++)
    {
      // Keys use the 1-based level number: for i = 0 this reads "level1starLevel".
      lstStarLevel[i] = PlayerPrefs.GetInt("level" + (i + 1) + "starLevel", 0);
      lstScoreLevel[i] = PlayerPrefs.GetInt("level" + (i + 1) + "scoreLevel", 0);
      lstIsWinLevel[i] = PlayerPrefs.GetInt("level" + (i + 1) + "isWinLevel", 0) == 1;

      // Only level 1 defaults to true, so a new profile starts with the first level's state set
      // and every later level's state false.
      if (i == 0)
      {
        lstStateLevel[i] = PlayerPrefs.GetInt("level" + (i + 1) + "stateLevel", 1) == 1;
      }
      else
      {
        lstStateLevel[i] = PlayerPrefs.GetInt("level" + (i + 1) + "stateLevel", 0) == 1;
      }
    }
  }

  private void GetLstTimePackage()
  {
    for (int i = 0; i < lstTimePackage.Length; i++)
    {
      lstTimePackage[i] = PlayerPrefs.GetInt("timePackage" + (i + 1), 0) == 1;
    }
  }

  #endregion

  #region Set

  /// <summary>
  /// Writes only the stored value; lstStarLevel keeps what Awake loaded, so GetStarLevel returns
  /// the old count until the caller also updates the array or the data is reloaded.
  /// </summary>
  public static void SetStarLevel(int level, int star)
  {
    PlayerPrefs.SetInt("level" + level + "starLevel", star);
  }

  public static void SetScoreLevel(int level, int score)
  {
    PlayerPrefs.SetInt("level" + level + "scoreLevel", score);
  }

  /// <summary>
  /// Like the other Set* methods, level is 1-based, and the cached array is left unchanged.
  /// </summary>
  public static void SetStateLevel(int level, bool state)
  {
    PlayerPrefs.SetInt("level" + level + "stateLevel", state ? 1 : 0);
  }

  public static void SetIsWinLevel(int level, bool state)
  {
    PlayerPrefs.SetInt("level" + level + "isWinLevel", state ? 1 : 0);
  }

  /// <summary>
  /// packageID is 1-based, matching the "timePackage" + (i + 1) keys the loader reads.
  /// </summary>
  public static void SetTimePackage(int packageID, bool state)
  {
    PlayerPrefs.SetInt("timePackage" + packageID, state ? 1 : 0);
  }

  #endregion

  #region Game

  /// <summary>
  /// level is 1-based: level 3 reads index 2, and level 0 or anything above Common.maxLevelGame
  /// throws IndexOutOfRangeException.
  /// </summary>
  public int GetStarLevel(int level)
  {
    return lstStarLevel[level - 1];
  }

  public int GetScoreLevel(int level)
  {
    return lstScoreLevel[level - 1];
  }

  public bool GetStateLevel(int level)
  {
    return lstStateLevel[level - 1];
  }
  
  public bool GetStateIsWinLevel(int level)
  {
    return lstIsWinLevel[level - 1];
  }

  /// <summary>
  /// Reads PlayerPrefs directly instead of lstTimePackage, so it reflects SetTimePackage writes
  /// immediately.
  /// </summary>
  public bool GetStateTimePackage(int packageID)
  {
    return PlayerPrefs.GetInt("timePackage" + packageID ,0) == 1;
  }

  #endregion
}
