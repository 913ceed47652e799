/*
 * Compares timeCurr times 3 with timeLevel, so no division is needed: two thirds or more left
 * gives 3 stars, a third or more gives 2, and anything less gives 1. With timeLevel 60, 40 seconds
 * left gives 3 stars and 25 gives 2. The saved star count only ever goes up, and a level at or
 * above Common.maxLevelGame unlocks nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class WinPopupController : MonoBehaviour
{
    public List<GameObject> lstGoStar;

    // stars from the time left, saved with the level won and the next level unlocked
    public void ShowStar()
    {
        int star = 1;
        if (TimeGame.Instance.timeCurr * 3 >= TimeGame.Instance.timeLevel * 2)
        {
            star = 3;
        }
        else if (TimeGame.Instance.timeCurr * 3 >= TimeGame.Instance.timeLevel)
        {
            star = 2;
        }

        for (int i = 0; i < lstGoStar.Count; i++)
        {
            lstGoStar[i].SetActive(i < star);
        }

        int level = Common.CurrentLevelClickToPlay;
        if (star > GameData.Instance.GetStarLevel(level))
        {
            GameData.SetStarLevel(level, star);
        }
        GameData.SetIsWinLevel(level, true);
        if (level < Common.maxLevelGame)
        {
            GameData.SetStateLevel(level + 1, true);
        }
    }
}
