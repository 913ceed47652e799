/*
 * Shows the current gem and heart counts from GameData each time the object is enabled, routing
 * both values through the event system. OnEnable posts the two events, and the listeners
 * registered in Awake write them to the labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseLevelManager : MonoBehaviour
{
    public Text txtGem;
    public Text txtHeart;

    int gem;
    int heart;
    private void Awake()
    {
        // Registration is skipped only when both labels are unassigned, so a single label is
        // enough to register both handlers.
        if (txtGem == null && txtHeart == null)
            return;
        RegisterEvent();
    }

    private void OnEnable()
    {
        LoadData();
        ShowInforUI();
        SoundsManager.PlayMusic("funky_time");
    }

    void ShowTxtGem(int value)
    {
        txtGem.text = value.ToString();
    }


    void ShowTxtHeart(int value)
    {
        txtHeart.text = value.ToString();
    }

    void LoadData()
    {
        gem = GameData.CurrGem;
        heart = GameData.CurrHeart;
    }

    void ShowInforUI()
    {
        this.PostEvent(EventID.ShowTxtGem,gem);
        this.PostEvent(EventID.ShowTxtHeart, heart);
    }

    void RegisterEvent()
    {
        this.RegisterListener(EventID.ShowTxtGem, (param) => ShowTxtGem((int)param));
        this.RegisterListener(EventID.ShowTxtHeart, (param) => ShowTxtHeart((int)param));
    }
}
