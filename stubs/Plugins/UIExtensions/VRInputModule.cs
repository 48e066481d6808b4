// Stand-in for Unity UI Extensions' VRInputModule: the cursor's position and the object it points at; a submit presses that object's button.
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class VRInputModule : BaseInputModule
    {
        public static GameObject targetObject;
        public static Vector3 cursorPosition;

        public override void Process()
        {
        }

        public static void PointerSubmit(GameObject obj)
        {
            targetObject = obj;
            Button button = obj.GetComponent<Button>();
            if (button && button.interactable)
            {
                button.onClick.Invoke();
            }
        }

        public static void PointerEnter(GameObject obj)
        {
            targetObject = obj;
        }

        public static void PointerExit(GameObject obj)
        {
            if (targetObject == obj)
            {
                targetObject = null;
            }
        }
    }
}
