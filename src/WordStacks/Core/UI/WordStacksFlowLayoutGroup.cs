using UnityEngine.UI;

namespace WordStacks.Core.UI
{
    /// <summary>
    /// Lays out the progress window's word containers left to right, wrapping into rows.
    /// </summary>
    public class WordStacksFlowLayoutGroup : LayoutGroup
    {
    }
}
