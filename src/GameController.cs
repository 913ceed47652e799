/*
 * Shows one screen at a time: ChangeScreen always hides the main menu and sets level select and
 * gameplay opposite each other.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static GameController Instance;

    public GameObject MainMenu;
    public GameObject ChooseLevel;
    public GameObject GamePlay;

    void Awake()
    {
        Instance = this;
    }

    // true: level screen, false: level select
    public void ChangeScreen(bool isGamePlay)
    {
        MainMenu.SetActive(false);
        ChooseLevel.SetActive(!isGamePlay);
        GamePlay.SetActive(isGamePlay);
    }
}
