// Stand-in for the Unity engine's UI and event system (the engine is not available outside Unity; nothing is
// rendered): graphics hold their state, ScrollRect moves its content, EventSystem answers pointer-over-UI.
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
    }

    public class Canvas : Behaviour
    {
        /// <summary>The stand-in draws nothing, so no canvas holds pending work to flush.</summary>
        public static void ForceUpdateCanvases()
        {
        }
    }

    public enum ScaleMode
    {
        ScaleToFit = 2
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam.WorldToScreenPoint(worldPoint);
        }

        /// <summary>Screen-space canvas: UI positions are screen pixels, so the local point is the offset from the rect's position.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public bool raycastTarget = true;

        public virtual Texture mainTexture { get { return null; } }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }

        public override Texture mainTexture { get { return texture; } }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;

        public override Texture mainTexture { get { return sprite == null ? null : sprite.texture; } }
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; }
    }

    /// <summary>Holds at most one of its toggles on.</summary>
    public class ToggleGroup : MonoBehaviour
    {
    }

    public class Toggle : MonoBehaviour
    {
        private bool on;
        public ToggleGroup group;

        /// <summary>Turned on in a group, it turns the group's other active toggles off.</summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                on = value;
                if (!on || group == null) return;
                foreach (Toggle other in FindObjectsOfType(typeof(Toggle)))
                {
                    if (other != this && other.group == group) other.on = false;
                }
            }
        }
    }

    public class AspectRatioFitter : MonoBehaviour
    {
        public float aspectRatio { get; set; } = 1;
    }

    /// <summary>Its own rect is the viewport; dragging moves the content, kept within its scroll range.</summary>
    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public bool vertical = true;

        private float HiddenWidth
        {
            get { return content.sizeDelta.x - ((RectTransform)transform).sizeDelta.x; }
        }

        /// <summary>0 shows the content's left end, 1 its right end.</summary>
        public float horizontalNormalizedPosition
        {
            get { return HiddenWidth <= 0 ? 0 : -content.anchoredPosition.x / HiddenWidth; }
            set { content.anchoredPosition = new Vector2(-Mathf.Clamp(value, 0, 1) * System.Math.Max(0, HiddenWidth), content.anchoredPosition.y); }
        }

        /// <summary>Nothing to hold at the start: the content follows each drag step, with no inertia to stop.</summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
        }

        public void OnDrag(PointerEventData eventData)
        {
            var p = content.anchoredPosition;
            p.x = Mathf.Clamp(p.x + eventData.delta.x, -System.Math.Max(0, HiddenWidth), 0);
            if (vertical) p.y += eventData.delta.y;
            content.anchoredPosition = p;
        }

        /// <summary>Nothing to release: the content stays where the last step left it.</summary>
        public void OnEndDrag(PointerEventData eventData)
        {
        }
    }

    public static class LayoutRebuilder
    {
        /// <summary>Grows the rect to hold its active children, as a content size fitter over them would.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform rect)
        {
            float width = rect.sizeDelta.x, height = rect.sizeDelta.y;
            foreach (Transform child in rect)
            {
                if (!(child is RectTransform r) || !r.gameObject.activeSelf) continue;
                width = System.Math.Max(width, System.Math.Abs(r.anchoredPosition.x) + r.sizeDelta.x);
                height = System.Math.Max(height, System.Math.Abs(r.anchoredPosition.y) + r.sizeDelta.y);
            }
            rect.sizeDelta = new Vector2(width, height);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 delta { get; set; }
        public GameObject pointerDrag { get; set; }
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        private void OnEnable()
        {
            current = this;
        }

        public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }

        /// <summary>True when an active raycast-target graphic's rect holds that finger (or the pointer).</summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            Vector2 p = Input.mousePosition;
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).fingerId == pointerId) p = Input.GetTouch(i).position;
            }
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<UI.Graphic>())
                .Any(g => g.enabled && g.raycastTarget && g.transform is RectTransform r && r.rect.Contains(p - (Vector2)r.position));
        }
    }
}
