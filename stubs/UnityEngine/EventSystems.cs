// Stand-in for Unity: the UI event system component, which the game only turns on and off. Part of
// the engine stand-in, not Unity's code; the host delivers input itself.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
    }
}
