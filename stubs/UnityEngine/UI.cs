// Stand-in for Unity's UI (UnityEngine.UI widgets, Canvas, RectTransform, RectTransformUtility).
// Unity cannot be had here. Nothing is drawn: the widgets record what the scripts set (text,
// sprite, colour, fill, interactable) for the host's "show" and the tests to read.
namespace UnityEngine
{
    /// <summary>A UI transform: the world position of a screen-space-overlay element is its screen position.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>The local rectangle, placed around the pivot.</summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The screen point in the rect's local space. With no camera (screen-space overlay) the
        /// screen point is a world point; with one, the point is where the camera's ray through the
        /// screen point meets the rect's plane (false when it does not).
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world;
            if (cam == null) world = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            else
            {
                Vector3 origin = cam.transform.position;
                Vector3 dir = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 1f)) - origin;
                Vector3 normal = rect.rotation * Vector3.forward;
                float denom = Vector3.Dot(dir, normal);
                if (Mathf.Abs(denom) < 1e-6f) return false;
                float t = Vector3.Dot(rect.position - origin, normal) / denom;
                if (t < 0) return false;
                world = origin + dir * t;
            }
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        float m_FillAmount = 1f;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable { }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }
}
