// Stand-in for Unity UI Extensions' VRInputModule: the cursor's position; a submit presses the button of the object it points at, and hovering shows nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class VRInputModule : UIBehaviour
    {
        public static Vector3 cursorPosition;

        public static void PointerSubmit(GameObject obj)
        {
            Button button = obj.GetComponent<Button>();
            if (button && button.interactable)
            {
                button.onClick.Invoke();
            }
        }

        public static void PointerEnter(GameObject obj)
        {
        }

        public static void PointerExit(GameObject obj)
        {
        }
    }
}
