/*
 * Snapshots and restores the level. Each SttGoPlay records Level's direct children with their
 * local positions; RecoverGO puts those children back and stops their bodies, and Clear destroys
 * any child missing from the snapshot. Before the first SttGoPlay the snapshot is empty, so
 * RecoverGO does nothing and Clear removes every child.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelController : MonoBehaviour
{
    public static LevelController Instance;

    public GameObject objHint;

    private List<Transform> lstGO = new List<Transform>();
    private List<Vector3> lstPosGO = new List<Vector3>();

    void Awake()
    {
        Instance = this;
        this.RegisterListener(EventID.SttGoPlay, (param) => SaveGO());
    }

    // how the level stands before Play
    void SaveGO()
    {
        lstGO.Clear();
        lstPosGO.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            lstGO.Add(transform.GetChild(i));
            lstPosGO.Add(transform.GetChild(i).localPosition);
        }
    }

    public void ShowObjHint()
    {
        objHint.SetActive(true);
    }

    public void RecoverGO()
    {
        for (int i = 0; i < lstGO.Count; i++)
        {
            lstGO[i].localPosition = lstPosGO[i];
            Rigidbody2D body = lstGO[i].GetComponent<Rigidbody2D>();
            if (body != null)
            {
                // With gravity off, a recovered body stays in place; Player.SetGraPlayer turns
                // gravity back on for the ball.
                body.gravityScale = 0;
                body.velocity = Vector2.zero;
            }
        }
    }

    // removes what playing added to the level
    public void Clear()
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            if (!lstGO.Contains(transform.GetChild(i)))
            {
                Destroy(transform.GetChild(i).gameObject);
            }
        }
    }
}
