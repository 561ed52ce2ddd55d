using UnityEngine.UI;

namespace WordStacks.Core.UI
{
    /// <summary>
    /// The progress window's layout group, which places its word containers in rows; there is no
    /// layout pass here, so it only marks the container.
    /// </summary>
    public class WordStacksFlowLayoutGroup : LayoutGroup
    {
    }
}
