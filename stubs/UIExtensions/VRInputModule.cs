// Stand-in for the UI Extensions' VR input module that VRCursor feeds: it keeps the cursor's
// position and hands pointer enter, exit and submit to that object's handlers.
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class VRInputModule : BaseInputModule
    {
        public static Vector3 cursorPosition;

        static PointerEventData Data(GameObject target) => new PointerEventData(EventSystem.current) { position = cursorPosition, pointerEnter = target };

        public static void PointerEnter(GameObject target) => ExecuteEvents.ExecuteHierarchy(target, Data(target), ExecuteEvents.pointerEnterHandler);
        public static void PointerExit(GameObject target) => ExecuteEvents.ExecuteHierarchy(target, Data(target), ExecuteEvents.pointerExitHandler);
        public static void PointerSubmit(GameObject target)
        {
            var data = Data(target);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.submitHandler);
            ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerClickHandler);
        }
    }
}
