/*
 * Counts a level's time down in unscaled seconds while timeCurr is positive, so a time scale of 0
 * does not stop it, and opens the time dialog once when the count reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeGame : MonoBehaviour
{
    public static TimeGame Instance;

    [SerializeField] private Text txtTime;

    public int timeLevel;
    public float timeCurr;

    // the clock starts when GameManager activates it
    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (timeCurr <= 0) return;

        timeCurr -= Time.unscaledDeltaTime;
        if (timeCurr <= 0)
        {
            timeCurr = 0;
            PopupController.Instance.ShowTimeDialog();
        }
        // Rounded up, so 59.2 seconds left shows 60.
        txtTime.text = ((int)System.Math.Ceiling(timeCurr)).ToString();
    }

    public void ShowTxtTime()
    {
        txtTime.text = timeLevel.ToString();
    }
}
