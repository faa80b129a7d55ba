// Stand-in for TextMesh Pro (TMPro): text components that keep their text; nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = string.Empty;

        /// <summary>What the screen shows.</summary>
        public virtual string text
        {
            get => m_text;
            set => m_text = value ?? string.Empty;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
