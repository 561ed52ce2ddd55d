// Stand-in for the engine's SortingGroup (UnityEngine.Rendering): holds the sorting values, draws nothing.
namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
    }
}
