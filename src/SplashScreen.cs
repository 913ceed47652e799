/*
 * Keeps one splash object alive across scene loads. On first launch it stores the current time in
 * Common.PreviousTimeViewInterstitialAds, and it hides the splash sprite 0.2 seconds after start.
 */
using System.Collections;
using UnityEngine;

public class SplashScreen : MonoBehaviour
{

    public static SplashScreen Instance { get; set; }

    private SpriteRenderer Splash;
    private void Awake()
    {
        // A second copy destroys its own object, so the first instance is the one kept across
        // scenes.
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        Splash = this.GetComponent<SpriteRenderer>();

    }
    void Start()
    {
        if (!Common.isFirstOpenGame)
        {
            Common.isFirstOpenGame = true;
            Common.PreviousTimeViewInterstitialAds = System.DateTime.Now.ToString();
        }
        StartCoroutine(DisableFlashAfterTime());
    }

    IEnumerator DisableFlashAfterTime()
    {
        yield return new WaitForSeconds(0.2f);
        Splash.enabled = false;
    }
}
