/*
 * Tracks heart regeneration and unlimited-life time across sessions. On enable it reads the saved
 * timers and the seconds since GameData.LastTime, then credits the hearts or unlimited time that
 * passed while away. It then runs a coroutine that updates txtTimeHeart once per second. On
 * disable or quit it saves the current tick count and the remaining timers back to GameData. When
 * the unlimited-life time ends, either while running or already while away, any leftover elapsed
 * time goes to SetHeart so regeneration resumes from there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using ObserverPattern;

public class TimeController : MonoBehaviour {

    [SerializeField] private Text txtTimeHeart;

    /// <summary>
    /// Seconds elapsed since the last save; SetHeart and SetUnLimitHeart consume it and set it back
    /// to 0.
    /// </summary>
    public ulong diffTime;

    private int timeHeart;
    private int timeUnLimitHeart;

    public static TimeController Instance;
    void Awake () {
        Instance = this;
    }

    void OnEnable () {
        timeHeart = GameData.TimeHeart;

        Debug.LogError("timeHeart: " + timeHeart);

        timeUnLimitHeart = GameData.TimeUnlimitHeart;

        diffTime = CheckDiffTime();

        Debug.Log("GameData.IsUnlimitedLife: " + GameData.IsUnlimitedLife);

        if (GameData.IsUnlimitedLife)
        {
            SetUnLimitHeart();
        }
        else
        {
            Debug.LogError("heart: " + GameData.CurrHeart);
            SetHeart();
        }

    }

    /// <summary>
    /// State is saved only while hearts are below the limit or unlimited life is active, so the
    /// next OnEnable can measure the gap from LastTime.
    /// </summary>
    void OnDisable () {
        if (GameData.CurrHeart < GameData.LimitLife) {
            GameData.LastTime = System.DateTime.Now.Ticks.ToString();
            GameData.TimeHeart = timeHeart;
            Debug.LogError("Check Last time");
        }
        if (GameData.IsUnlimitedLife) {
            GameData.LastTime = System.DateTime.Now.Ticks.ToString();
            GameData.TimeUnlimitHeart = timeUnLimitHeart;
        }
    }

    private ulong CheckDiffTime () {

		ulong LasttimeToTicks = ulong.Parse(GameData.LastTime);
		// DateTime ticks are 100 ns, so dividing by TicksPerSecond (10,000,000) gives whole
		// seconds: 300,000,000 ticks become 30.
		ulong diff = (ulong)DateTime.Now.Ticks - LasttimeToTicks;
        ulong diffSec = diff / TimeSpan.TicksPerSecond;

        return diffSec;
    }

    private IEnumerator TimeCountDown (int time, Action onFinish) {
        while (time > 0) {
            yield return new WaitForSeconds(1);
            time--;
            // Label format by remaining seconds: up to 3600 as mm:ss, up to 86400 as whole hours
            // (7200 shows "2 h"), up to 604800 as whole days (90000 shows "1 day"); beyond a week
            // the label keeps its previous text.
            if (time <= 3600) {
                string minute = (time / 60).ToString("00");
                string second = (time % 60).ToString("00");
                txtTimeHeart.text = minute + ":" + second;
            }
            else if (time <= 86400) {
                string hour = (time / 3600).ToString();
                txtTimeHeart.text = hour + " h";
            }
            else if (time <= 604800) {
                string day = (time / (3600 * 24)).ToString();
                txtTimeHeart.text = day + " day";
            }
        }

        onFinish();
        yield return null;
    }

    /// <summary>
    /// Runs until hearts reach LimitLife. Each inner pass counts timeHeart down to 0 one second at
    /// a time, then adds one heart and restarts from Common.timeCountDownLife. It exits at once if
    /// Common.isActiveTimeCountDownHeart is cleared, which the shop does when unlimited lives are
    /// bought.
    /// </summary>
    private IEnumerator TimeCountDownHeart () {
        while (GameData.CurrHeart < GameData.LimitLife) {
            while (timeHeart > 0) {
                if (!Common.isActiveTimeCountDownHeart) {
                    yield break;
                }
                timeHeart--;
                string minute = (timeHeart / 60).ToString("00");
                string second = (timeHeart % 60).ToString("00");
                txtTimeHeart.text = minute + ":" + second;
                yield return new WaitForSeconds(1);
            }
            timeHeart = Common.timeCountDownLife;
            GameData.CurrHeart += 1;
        }
        yield return null;
    }
    
	private void SetHeart()
    {
        if (GameData.CurrHeart < GameData.LimitLife)
        {
            int heartPlus = 0;
            // Offline credit: the first heart arrives after the saved timeHeart seconds, then one
            // more every timeCountDownLife. With timeHeart 100, a cycle of 600 and 850 seconds
            // elapsed, heartPlus is (850 - 100) / 600 + 1 = 2, and the new timeHeart becomes 600 -
            // 150 = 450.
            if ((int)diffTime >= timeHeart)
            {
                heartPlus = (((int)diffTime - timeHeart) / Common.timeCountDownLife) + 1;
            }
            Debug.LogError("hearPlus: " + heartPlus);

            Debug.LogError("diffTime: " + diffTime);

            int diffHeart = GameData.LimitLife - GameData.CurrHeart;

            Debug.LogError("diffHeart: " + diffHeart);

            // If the credit covers the missing hearts, hearts are capped at LimitLife and no
            // countdown starts.
            if (heartPlus >= diffHeart)
            {
                GameData.CurrHeart = GameData.LimitLife;
                txtTimeHeart.text = "Full";
            }
            else
            {
                GameData.CurrHeart += heartPlus;
                if ((int)diffTime >= timeHeart)
                {
                    timeHeart = Common.timeCountDownLife - (((int)diffTime - timeHeart) % Common.timeCountDownLife);
                }
                else
                {
                    // Less time passed than was left: with 100 left and 40 elapsed, 60 remain and
                    // no heart is added.
                    timeHeart = timeHeart - (int)diffTime;
                }
                StartCoroutine(TimeCountDownHeart());
            }

            this.PostEvent(EventID.ShowTxtHeart, GameData.CurrHeart);
            // Zeroed so a later SetHeart call does not credit the same elapsed time again.
            diffTime = 0;
        }
        else
        {
            txtTimeHeart.text = "Full";
        }
    }
    
    public IEnumerator TimeCountDownUnLimitHeart()
    {
        Debug.LogError("timeUnLimitHeart: " + timeUnLimitHeart);
        // Reloaded from GameData so time added by a purchase after enable is counted.
        timeUnLimitHeart = GameData.TimeUnlimitHeart;
        while (timeUnLimitHeart > 0) {
            timeUnLimitHeart--;
            if (timeUnLimitHeart <= 3600) {
                string minute = (timeUnLimitHeart / 60).ToString("00");
                string second = (timeUnLimitHeart % 60).ToString("00");
                txtTimeHeart.text = minute + ":" + second;
            } else if (timeUnLimitHeart <= 86400) {
                string hour = (timeUnLimitHeart / 3600).ToString();
                txtTimeHeart.text = hour + " h";
            } else if (timeUnLimitHeart <= 604800) {
                string day = (timeUnLimitHeart / (3600 * 24)).ToString();
                txtTimeHeart.text = day + " day";
            }
            yield return new WaitForSeconds(1);
        }
        // After expiry, normal regeneration resumes: the flag lets TimeCountDownHeart run again,
        // and SetHeart recomputes the hearts.
        GameData.IsUnlimitedLife = false;
        Common.isActiveTimeCountDownHeart = true;
        SetHeart();
        yield return null;
    }
    
	public void SetUnLimitHeart()
    {
        GameData.TimeHeart = timeHeart;
        
        if (GameData.IsUnlimitedLife)
        {
            Debug.LogError("timeUnLimitHeart: " + timeUnLimitHeart);
            // If the unlimited time outlasted the gap, it just shrinks. Otherwise it expired while
            // away, and only the seconds after expiry go to SetHeart: 3600 left and 5000 elapsed
            // leaves 1400 seconds for regeneration.
            if (timeUnLimitHeart > (int)diffTime)
            {
                timeUnLimitHeart -= (int)diffTime;
                GameData.TimeUnlimitHeart = timeUnLimitHeart;
                diffTime = 0;
                Debug.LogError("timeUnLimitHeart: " + timeUnLimitHeart);
                StartCoroutine(TimeCountDownUnLimitHeart());
            }
            else
            {
                GameData.IsUnlimitedLife = false;
                diffTime -= (ulong)timeUnLimitHeart;
                SetHeart();
            }
        }
    }
    /// <summary>
    /// Same saving as OnDisable, run when the application quits.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (GameData.CurrHeart < GameData.LimitLife)
        {
            GameData.LastTime = System.DateTime.Now.Ticks.ToString();
            GameData.TimeHeart = timeHeart;
        }
        if (GameData.IsUnlimitedLife)
        {
            GameData.LastTime = System.DateTime.Now.Ticks.ToString();
            GameData.TimeUnlimitHeart = timeUnLimitHeart;
        }
    }
}
