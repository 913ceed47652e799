/*
 * Holds the item id on a draggable item's template, matching its tab entry.
 */
using UnityEngine;

public class ItemKeo : MonoBehaviour
{
    public int idItem;
}
