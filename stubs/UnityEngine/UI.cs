// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems) and the
// scene-management namespace, with only the members the scripts call.
namespace UnityEngine
{
    /// <summary>Lets an element refuse a press at a point, as a raycast would.</summary>
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : UIBehaviour
    {
        public virtual void OnPointerDown(PointerEventData eventData) { }

        /// <summary>A press at the point, as the event system gives it: refused where a raycast filter says no.</summary>
        public static bool Press(GameObject target, Vector2 point)
        {
            foreach (var filter in target.GetComponents<ICanvasRaycastFilter>()) {
                if (!filter.IsRaycastLocationValid(point, null)) return false;
            }
            var selectable = target.GetComponent<Selectable>();
            if (selectable == null || !selectable.isActiveAndEnabled) return false;
            selectable.OnPointerDown(new PointerEventData(null) { position = point });
            return true;
        }
    }

    public class Button : Selectable { }

    /// <summary>value stays between minValue and maxValue, and moves back inside when they change.</summary>
    public class Slider : Selectable
    {
        private float min, max = 1, current;

        public float minValue { get { return min; } set { min = value; this.value = current; } }
        public float maxValue { get { return max; } set { max = value; this.value = current; } }
        public float value
        {
            get { return current; }
            set { current = value < min ? min : value > max ? max : value; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
