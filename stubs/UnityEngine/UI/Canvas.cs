// Stand-in for Unity's canvas and layout components (Canvas, CanvasGroup, ScrollRect, LayoutElement, HorizontalLayoutGroup): they hold their settings; no layout is computed.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public Scrollbar horizontalScrollbar { get; set; }
        public Vector2 velocity { get; set; }
        /// <summary>
        /// These are stored as given; Unity derives them from content and viewport and moves the
        /// content when they are set.
        /// </summary>
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; }
    }

    public class LayoutElement : UIBehaviour
    {
        public float minWidth { get; set; } = -1f;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
    }

    public class HorizontalLayoutGroup : LayoutGroup { }
}
