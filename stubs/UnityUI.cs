// Stand-in for Unity's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems): Text, Image and
// Button hold their state; RaycastAll finds the images under the pointer, topmost first.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
        public bool raycastTarget = true;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        // Active raycast-target images whose rectangle (centred on the object, sizeDelta wide) holds the point;
        // later in the hierarchy is drawn on top.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var p = eventData.position;
            foreach (var go in EngineHost.Roots.SelectMany(EngineHost.Tree).Reverse())
            {
                var image = go.GetComponent<Image>();
                if (go.activeInHierarchy && image != null && image.raycastTarget && go.transform is RectTransform r
                    && System.Math.Abs(p.x - r.position.x) <= r.sizeDelta.x / 2 && System.Math.Abs(p.y - r.position.y) <= r.sizeDelta.y / 2)
                    raycastResults.Add(new RaycastResult { gameObject = go });
            }
        }
    }
}
