/*
 * Slides its object's local y to posYClose, -150 by default, over half a second when CloseTab is
 * called.
 */
using DG.Tweening;
using UnityEngine;

public class TestDoTween : MonoBehaviour
{
    public static TestDoTween Instance;

    public float posYClose = -150;

    void Awake()
    {
        Instance = this;
    }

    public void CloseTab()
    {
        transform.DOLocalMoveY(posYClose, 0.5f);
    }
}
