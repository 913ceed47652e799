/*
 * Runs one level's play session as a single globally reachable instance. Awake registers the
 * instance and starts a random music track. OnEnable puts the level in the paused state, then
 * shows the tutorial for level 1 or runs the timer setup. The play button switches between pause
 * and play by changing time scale and physics step and by posting events that other objects listen
 * for. Pausing also rebuilds the level through LevelController and zeroes the item counters, and
 * FinishLevel ends a round with the win or lose dialog.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ObserverPattern;

public class GameManager : MonoBehaviour
{
  #region Instance

  static GameManager _instance = null;

  public static GameManager instance
  {
    get { return _instance; }
  }

  #endregion

  [SerializeField] Text txtHint;
  public Image imgPlayPause;
  public List<Sprite> lstSpritePlayPause;

  public int countItemInLevel;
  public int countItemTakedInLevel;

  public bool isActiveBtnHint;

  void Awake()
  {
    if (_instance != null && _instance != this)
    {
      Destroy(this.gameObject);
    }

    _instance = this;
    PlayMusicInLevel();
  }

  void Start()
  {
    // Posting the event right after registering draws the current hint count once at start;
    // ClickBtnHint posts it again after spending a hint.
    this.RegisterListener(EventID.ShowTxtHint, (param) => { ShowTextHint(); });

    this.PostEvent(EventID.ShowTxtHint);
  }

  void OnEnable()
  {
    Time.timeScale = Common.timeScaleSys;
    Common.isInGamePlay = true;
    Common.isPlay = false;
    // The paused state uses this tiny physics step, and ActivePlay restores 0.02 when play starts.
    Time.fixedDeltaTime = 0.0001f;

    if (Common.CurrentLevelClickToPlay == 1)
    {
      PopupController.Instance.ShowTutorialDialog();
    }
    else
    {
      StartCoroutine(CheckAndShowTimeGame());
    }
  }

  void OnDisable()
  {
    Common.isInGamePlay = false;
  }

  private void ShowTextHint()
  {
    txtHint.text = GameData.CurrHint.ToString();
  }

  public void clickPlay()
  {
    if (!Common.isPlay)
    {
      ActivePlay();
    }
    else
    {
      ActivePause();
    }

    SoundsManager.PlaySound("button");
  }

  public void ActivePlay()
  {
    if (!Common.isPlay)
    {
      // Common.isOverlabing is read right after this post, so play is refused whenever the flag is
      // set at that moment.
      this.PostEvent(EventID.CheckOverlabGO);
      Common.isChecked = false;
      if (Common.isOverlabing)
      {
        return;
      }

      Player[] objectPlayers = FindObjectsOfType<Player>();
      foreach (var t in objectPlayers)
      {
        t.SetGraPlayer();
      }

      Time.fixedDeltaTime = 0.02f;
      this.PostEvent(EventID.SttGoPlay);
      this.PostEvent(EventID.SetSTTMagnet, true);
      Common.isPlay = true;
      Time.timeScale = 1;
      if (imgPlayPause != null)
      {
        // Index 1 is the playing sprite and index 0 the paused one, so the list needs at least two
        // entries.
        imgPlayPause.sprite = lstSpritePlayPause[1];
      }

      TestDoTween.Instance.CloseTab();
      CameraDrag.Instance.ResetCam();
    }
  }

  public void ActivePause()
  {
    if (Common.isPlay)
    {
      Time.fixedDeltaTime = 0.0001f;
      this.PostEvent(EventID.SttGoPause);
      this.PostEvent(EventID.SetSTTMagnet, false);

      Common.isPlay = false;
      Time.timeScale = Common.timeScaleSys;
      if (imgPlayPause != null)
      {
        imgPlayPause.sprite = lstSpritePlayPause[0];
      }

      // The level is cleared before RecoverGO runs, then both item counters are zeroed for the
      // next run.
      LevelController.Instance.Clear();
      LevelController.Instance.RecoverGO();
      instance.countItemInLevel = 0;
      instance.countItemTakedInLevel = 0;
    }
  }

  public void BackChooseLevel()
  {
    PopupController.Instance.ShowMissionDialog();
  }


  public void ClickBtnHint()
  {
    // Hints can only be used while paused; while isActiveBtnHint is true, clicks spend nothing but
    // still play the sound.
    if (Common.isPlay) return;
    if (GameData.CurrHint > 0)
    {
      if (isActiveBtnHint == false)
      {
        isActiveBtnHint = true;
        GameData.CurrHint--;
        this.PostEvent(EventID.ShowTxtHint);
        LevelController.Instance.ShowObjHint();
      }
    }
    else
    {
      PopupController.Instance.ShowBuyHintDialog();
    }

    SoundsManager.PlaySound("sfx_hint");
  }

  /// <summary>
  /// Check time play game
  /// </summary>
  public IEnumerator CheckAndShowTimeGame()
  {
    TimeGame.Instance.ShowTxtTime();

    // Bonuses are applied in order, doubling first and then adding: a 60 s level with the double
    // bonus and 30 s extra shows 120 and then 150. Each step waits one real second, so the change
    // is visible whatever the time scale is.
    if (GameData.IsX2TimeLevel)
    {
      yield return new WaitForSecondsRealtime(1);
      TimeGame.Instance.timeLevel *= 2;
      TimeGame.Instance.ShowTxtTime();
    }

    if (GameData.TimeLevelPlus > 0)
    {
      yield return new WaitForSecondsRealtime(1);
      TimeGame.Instance.timeLevel += GameData.TimeLevelPlus;
      TimeGame.Instance.ShowTxtTime();
    }

    // The countdown starts from the final value, after all bonuses are applied.
    TimeGame.Instance.timeCurr = TimeGame.Instance.timeLevel;
    TimeGame.Instance.gameObject.SetActive(true);
    yield return null;
  }

  /// <summary>
  /// Các sự kiện liên quan tới finish game (win/lose)
  /// </summary>
  public IEnumerator FinishLevel(bool isWin)
  {
    // A real-time wait, so the two-second delay does not depend on Time.timeScale.
    yield return new WaitForSecondsRealtime(2);
    Time.timeScale = Common.timeScaleSys;

    if (isWin)
    {
      Win();
    }
    else
    {
      Lose();
    }
  }

  /// <summary>
  /// Sự kiện liên quan tới win game
  /// </summary>
  void Win()
  {
    PopupController.Instance.ShowWinDialog();
  }

  /// <summary>
  /// Sự kiện liên quan tới Lose game
  /// </summary>
  void Lose()
  {
    PopupController.Instance.ShowFailedDialog();
  }


	/// <summary>
  /// Phát music trong mỗi màn game
  /// </summary>
  void PlayMusicInLevel()
  {
    string music = string.Empty;
    // The integer overload excludes its upper bound, so this picks 0 to 4, and each value maps to
    // one track.
    switch (Random.Range(0,5))
    {
      case 0:
        music = "bassoon_comedy";
        break;
      case 1:
        music = "easy_comedy";
        break;
      case 2:
        music = "funny_clumsy";
        break;
      case 3:
        music = "funny_slacker";
        break;
      case 4:
        music = "on_the_way";
        break;
      default:
        music = "bassoon_comedy";
        break;
    }
    SoundsManager.PlayMusic(music);
  }
}
