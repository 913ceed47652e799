/*
 * Holds a tab entry's item id, scale and remaining count, and writes the count into its label at
 * Start and on each ShowItemCount call.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemUIKeo : MonoBehaviour
{
    public int idItem;
    public Vector3 scaleOfItem = Vector3.one;
    public int itemCount;
    public Text txtItemCount;

    void Start()
    {
        ShowItemCount();
    }

    public void ShowItemCount()
    {
        txtItemCount.text = itemCount.ToString();
    }
}
