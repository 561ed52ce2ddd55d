// Stand-in for TextMesh Pro (TMPro): text components that hold their text; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] string m_text = "";
        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public void SetText(string sourceText) => text = sourceText;
    }

    /// <summary>The world-space text component.</summary>
    public class TextMeshPro : TMP_Text { }
}
