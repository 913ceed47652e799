/*
 * Settings dialog that toggles sound and music on and off. Awake loads the saved flags from
 * GameData and paints each button's on/off sprite. Each click flips one flag, applies the matching
 * mute to SoundsManager at once and repaints the button. The flags are written back to GameData
 * only in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingDialogController : MonoBehaviour
{
    [SerializeField] private Image imgBtnSound;
    [SerializeField] private Image imgBtnMusic;
    [SerializeField] private Sprite spriBtnOff;
    [SerializeField] private Sprite spriBtnOn;

    private bool isBtnSoundOn;
    private bool isBtnMusicOn;

    private void Awake() {

        isBtnSoundOn = GameData.StatusSound;
        isBtnMusicOn = GameData.StatusMusic;

        ShowStatusButton(isBtnSoundOn, imgBtnSound);
        ShowStatusButton(isBtnMusicOn, imgBtnMusic);
    }

    /// <summary>
    /// True flips sound and false flips music; the mute call gets the inverse of the flag, so "on"
    /// means unmuted.
    /// </summary>
    public void ClickBtn(bool isSoundBtn) {
        if(isSoundBtn) {
            if(isBtnSoundOn) {
                isBtnSoundOn = false;
            } else {
                isBtnSoundOn = true;
            }
            SoundsManager.SetSoundMuted(!isBtnSoundOn);
            ShowStatusButton(isBtnSoundOn, imgBtnSound);
        } else {
             if(isBtnMusicOn) {
                isBtnMusicOn = false;
            } else {
                isBtnMusicOn = true;
            }
            SoundsManager.SetMusicMuted(!isBtnMusicOn);
            ShowStatusButton(isBtnMusicOn, imgBtnMusic);
        }
        SoundsManager.PlaySound("sfx_button_click");

    }

    /// <summary>
    /// Saving here means changes persist only once the dialog is disabled, not on each click.
    /// </summary>
    private void OnDisable() {
        GameData.StatusSound = isBtnSoundOn;
        GameData.StatusMusic = isBtnMusicOn;
    }
     /// <summary>
     /// Shows spriBtnOn when stt is true, otherwise spriBtnOff.
     /// </summary>
     public void ShowStatusButton(bool stt, Image imgBtn) {
        if(stt) {
            imgBtn.sprite = spriBtnOn;
        } else {
            imgBtn.sprite = spriBtnOff;
        }
    }

  
}
