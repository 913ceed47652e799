/*
 * Drives one level-select button: on Start it reads the level's unlock flag and star count from
 * GameData, then shows the level number, the locked or unlocked sprite and that many star images.
 * A click spends a heart and changes screen only if the level is unlocked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonChooseLevelStatus : MonoBehaviour
{
    [SerializeField]
    int level;
    public Text txtLevel;
    public Image imgBtnChooseLevel;
    public Sprite spriLevelUnLock;
    public Sprite spriLevelLock;
    public List<GameObject> lstGoImgStarLevel;

    bool unLockLevel;
    int starLevel;
    // Use this for initialization
    void Start()
    {
        if (txtLevel == null && imgBtnChooseLevel == null && spriLevelUnLock == null && spriLevelLock == null && lstGoImgStarLevel == null)
        {
            return;
        }
        GetDataLevel();
        CheckStatusLevel(unLockLevel, starLevel);
    }

    void CheckStatusLevel(bool bUnLockLevel, int iStarLevel)
    {
        txtLevel.text = level.ToString();
        if (bUnLockLevel)
        {
            imgBtnChooseLevel.sprite = spriLevelUnLock;
        }
        else
        {        
            imgBtnChooseLevel.sprite = spriLevelLock;
        }
        // Turns on the first iStarLevel star objects in list order; a star count larger than the
        // list length throws, and stars are only switched on here, never off.
        for (int i = 0; i < iStarLevel; i++)
        {
            lstGoImgStarLevel[i].SetActive(true);
        }
    }

    void GetDataLevel()
    {
        unLockLevel = GameData.Instance.GetStateLevel(level);
        starLevel = GameData.Instance.GetStarLevel(level);
    }

    //Call by Editor
    public void LoadLevel()
    {
        // unLockLevel is set only by GetDataLevel during Start, so clicks on a locked level do
        // nothing.
        if (!unLockLevel)
            return;

        // With unlimited life the heart count is neither required nor reduced.
        if (GameData.CurrHeart > 0 || GameData.IsUnlimitedLife)
        {
            if(!GameData.IsUnlimitedLife)
            {
                GameData.CurrHeart--;
            }
            SoundsManager.PlaySound("sfx_button_click");
            Common.CurrentLevelClickToPlay = level;
            GameController.Instance.ChangeScreen(unLockLevel);
        }
        else
        {
            PopupController.Instance.ShowBuyHeartDialog();
        }
    }
}
