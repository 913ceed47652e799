/*
 * A frame-driven version of the heart countdown. While hearts are below LimitLife, each Update
 * subtracts Time.deltaTime from timeRema and shows it as mm:ss, and when it runs out it adds a
 * heart and restarts from Common.timeCountDownLife. At full hearts it sets Common.isFullLife and
 * shows "Full".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TimeTemp : MonoBehaviour {

    [SerializeField] private Text txtTimeHeart;

    public float timeRema = 600;

    void Start() {
    }

    void Update() {
        TimeCountDown();

    }

    void TimeCountDown() {
        if (GameData.CurrHeart < GameData.LimitLife) {
            timeRema -= Time.deltaTime;
            // The float is truncated for display, so 125.7 shows as 02:05.
            string minute = (((int)timeRema) / 60).ToString("00");
            string second = (((int)timeRema) % 60).ToString("00");
            txtTimeHeart.text = minute + ":" + second;
            if (timeRema <= 0) {
                GameData.CurrHeart += 1;
                timeRema = Common.timeCountDownLife;
            }
        } else {
            Common.isFullLife = true;
            txtTimeHeart.text = "Full";
        }
    }

    /// <summary>
    /// Formats a given number of seconds once, after one second, using the same hour and day
    /// thresholds as TimeController.
    /// </summary>
    private IEnumerator TimeCountDown(int time) {

        yield return new WaitForSeconds(1f);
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
        yield return null;
    }
}
