// Stand-in for UnityEngine.EventSystems.EventTrigger, a component that holds event entries set in
// the inspector; the scenes here set none.
namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour
    {
    }
}
