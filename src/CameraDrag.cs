/*
 * Pans the camera with a held mouse drag while Common.isClickBG is set and Common.isPlay is false.
 * Update marks each press as a background click and notes the pointer; LateUpdate then moves the
 * camera.
 */
using UnityEngine;

public class CameraDrag : MonoBehaviour
{
    public static CameraDrag Instance;

    private Vector3 posStart;
    private Vector3 posMouseLast;

    void Awake()
    {
        Instance = this;
        posStart = transform.position;
    }

    // a press that UIElementDragger does not take is on the background
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Common.isClickBG = true;
            posMouseLast = Input.mousePosition;
        }
    }

    void LateUpdate()
    {
        if (!Common.isClickBG || Common.isPlay || !Input.GetMouseButton(0)) return;

        if (Input.GetMouseButtonDown(0))
        {
            this.PostEvent(EventID.Off_TheRing);
        }
        Camera cam = GetComponent<Camera>();
        // Subtracting the new world point from the old moves the camera against the pointer, so
        // the scene follows the drag.
        transform.position += cam.ScreenToWorldPoint(posMouseLast) - cam.ScreenToWorldPoint(Input.mousePosition);
        posMouseLast = Input.mousePosition;
    }

    public void ResetCam()
    {
        transform.position = posStart;
    }
}
