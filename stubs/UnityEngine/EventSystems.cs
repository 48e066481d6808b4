// Stand-in for UnityEngine.EventSystems: the event system and the UI base classes; no pointer events are raised.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public int pixelDragThreshold { get; set; } = 10;
    }
}
