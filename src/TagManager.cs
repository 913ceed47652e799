/*
 * Holds tag name strings for shared use; tPage and tItemUIKeo are constants, while the others are
 * reassignable static fields.
 */
using UnityEngine;

public class TagManager : MonoBehaviour
{
    public static string tItemKeo="itemKeo";
    public static string tVongXoay="vongxoay";
    public static string tBtnXoay="btnXoay";
	public const string tPage="Page";
    public static string tObjOfAct="ObjOfAct";
    
    public static string tPlayer="Player";
    public static string tRope="Rope";
    public const string tItemUIKeo="itemUIKeo";
}
