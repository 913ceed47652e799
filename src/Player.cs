/*
 * Gives the object's Rigidbody2D a gravity scale of 1.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public void SetGraPlayer()
    {
        GetComponent<Rigidbody2D>().gravityScale = 1;
    }
}
