/*
 * Lets the player drag items from a UI tray into the world. Pressing on a UI element tagged
 * itemUIKeo takes one from its count and makes a half-transparent copy of its first child follow
 * the pointer. While the pointer stays over a Page or tray element, only that copy moves. Once the
 * pointer leaves the UI, the copy is removed and the matching prefab from lstObjKeo is spawned; it
 * follows the pointer, clamped to Common's drag bounds, until release. Releasing without ever
 * leaving the UI gives the item back to the tray.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;


public class UIElementDragger : MonoBehaviour {
    /// <summary>
    /// Prefabs looked up by item id. Update uses the id directly as the list index, so each
    /// prefab's ItemKeo.idItem must equal its position in this list.
    /// </summary>
    public List<GameObject> lstObjKeo;

    public const string DRAGGABLE_TAG = "itemUIKeo";

    private bool dragging;
    private bool dragItem;

    private Vector2 originalPosition;
    private Transform objectToDrag;
    private Image objectToDragImage;

    private GameObject GO;
    private GameObject shadowOfItemUI;
    private GameObject itemUI;

    private List<int> lstIdKeo;


    private int idItemUIKeo;

    Vector3 scaleItem;

    private List<RaycastResult> hitObjects = new List<RaycastResult>();

    /// <summary>
    /// Stays true while the current drag has not left the UI; on release it decides whether the
    /// item is returned to the tray.
    /// </summary>
    private bool isOnTab = true;

    void Start()
    {
        lstIdKeo = new List<int>();
        // lấy id của keo
        if (lstObjKeo != null)
        {
            foreach (var item in lstObjKeo)
            {
                lstIdKeo.Add(item.GetComponent<ItemKeo>().idItem);
            }
        }
    }

    void Update() {
        // khi nhấn chuột trái
        if (Input.GetMouseButtonDown(0))
        {
            // kiểm tra xem có object nào có tag là itemUIKeo không, nếu có trả về transform
            objectToDrag = GetDraggableTransformUnderMouse();

            if (objectToDrag != null)
            {
                itemUI = objectToDrag.gameObject;
                Common.isClickBG = false;
                dragging = true;

                // lấy id của keo
                ItemUIKeo itemClick = objectToDrag.gameObject.GetComponent<ItemUIKeo>();
                idItemUIKeo = itemClick.idItem;
                scaleItem = itemClick.scaleOfItem;

                if (objectToDrag.childCount > 0) {
                    // tạo shadowOfItemUI từ object con đầu tiên
                    shadowOfItemUI = Instantiate(objectToDrag.GetChild(0).gameObject, objectToDrag.position, Quaternion.identity, objectToDrag.parent);
                    Image shadowImage = shadowOfItemUI.GetComponent<Image>();
                    shadowImage.color = new Color(shadowImage.color.r, shadowImage.color.g, shadowImage.color.b, 0.5f);
                }

                objectToDragImage = objectToDrag.GetComponent<Image>();
                // With raycasts off, the pointer ray passes through the picked item, so the UI
                // checks see what lies beneath it; release turns raycasts back on.
                objectToDragImage.raycastTarget = false;

                // Moves the item last among its siblings so it draws on top of them.
                objectToDrag.SetAsLastSibling();

                originalPosition = objectToDrag.position;

                // The count drops as soon as the item is picked; release adds it back if the drag
                // never left the UI.
                SetStatusItemUI(itemUI);
            }
        }
        // sẽ thực thi nếu đang giữ chuột trái
        if (dragging) {
            shadowOfItemUI.transform.position = PosMouseInWorldSpace();
            // Leaving every Page and tray element switches from the UI copy to a world object; the
            // early return skips the world-drag and release checks for this frame.
            if (!CheckObjInPage()) { // không phải item UI
                if (shadowOfItemUI != null) {
                    Destroy(shadowOfItemUI);
                }
                isOnTab = false;
                dragging = false;
                dragItem = true;
                // nếu tất cả đúng nó sẽ tạo object ra sau đó xử lý
                foreach (var id in lstIdKeo) {
                    if (idItemUIKeo == id) {
                        // Spawns the prefab under the pointer and applies the tray item's scale to
                        // the prefab's second child.
                        GO = Instantiate(lstObjKeo[id], PosMouseInWorldSpace(), Quaternion.identity);
                        // set scale cho effect đẹp
                        GO.transform.GetChild(1).localScale = scaleItem;
                    }
                }
                SoundsManager.PlaySound("sfx_element_start_move");
                return;
            }
            else {
                Common.isClickBG = false;
            }
        }
        if (dragItem && Input.GetMouseButton(0) && GO != null) {
            Vector3 offset = PosMouseInWorldSpace();
            // Keeps the spawned object inside the rectangle from Common.minXAndYDrag to
            // Common.maxXAndYDrag.
            offset.x = Mathf.Clamp(offset.x, Common.minXAndYDrag.x, Common.maxXAndYDrag.x);
            offset.y = Mathf.Clamp(offset.y, Common.minXAndYDrag.y, Common.maxXAndYDrag.y);
            // set vị trí cho keo
            GO.transform.position = offset;
        }

        if (Input.GetMouseButtonUp(0)) {
            // sẽ thực thi sau đó pesetDrag
            if (dragItem) {
                dragItem = false;
            }

            if (objectToDrag != null) {
                Transform objectDrop = GetDraggableTransformUnderMouse();
                objectToDrag.position = originalPosition;
                objectToDragImage.raycastTarget = true;
                objectToDrag = null;
                // Undoes SetStatusItemUI: it reactivates the element if it was hidden at zero and
                // restores the count.
                if (isOnTab) {
                    itemUI.SetActive(true);
                    itemUI.GetComponent<ItemUIKeo>().itemCount += 1;
                    itemUI.GetComponent<ItemUIKeo>().ShowItemCount();
                }
            }
            if (shadowOfItemUI != null) {
                Destroy(shadowOfItemUI);
            }
            // Reset for the next press.
            isOnTab = true;
            dragging = false;
        }
    }

    //kiem tra co object ui hay ko
    private GameObject GetObjectUnderMouse() {
        var pointer = new PointerEventData(EventSystem.current);
        pointer.position = Input.mousePosition;
        // RaycastAll clears and refills the reused list, sorted so that the first result is the
        // frontmost hit.
        EventSystem.current.RaycastAll(pointer, hitObjects);

        if (hitObjects.Count <= 0) return null;

        return hitObjects.First().gameObject;
    }

    // Kiểm tra có object neo co tag itemuikeo trong hitObject không
    private Transform GetDraggableTransformUnderMouse() {
        GameObject clickedObject = GetObjectUnderMouse();

        if (clickedObject != null && clickedObject.tag == DRAGGABLE_TAG) {
            return clickedObject.transform;
        }

        return null;
    }

    private bool CheckObjInPage() {
        GameObject clickedObject = GetObjectUnderMouse();
        if (clickedObject != null) {
            if (clickedObject.tag == "Page" || clickedObject.tag == "itemUIKeo") {
                return true;
            }
        }
        return false;
    }

    private void SetStatusItemUI(GameObject itemUI) {
        var itemUIKeo = itemUI.GetComponent<ItemUIKeo>();
        if (itemUIKeo == null) {
            return;
        }
        itemUIKeo.itemCount -= 1;
        int count = itemUIKeo.itemCount;
        // At 0 or below, the tray element is hidden instead of showing an empty count.
        if (count <= 0) {
            itemUI.SetActive(false);
        } else {
            itemUIKeo.ShowItemCount();
        }
    }


    // get position mouse
    private Vector3 PosMouseInWorldSpace() {
        // Depth 10 places the point 10 units in front of the camera.
        return Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
    }
}
