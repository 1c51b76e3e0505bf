// Stand-in for Unity's UI graphics (UnityEngine.UI): Graphic, Image and Text; nothing is drawn.
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultGraphicMaterial;
        private Material m_Material;

        private static Material defaultGraphicMaterial
        {
            get
            {
                if (s_DefaultGraphicMaterial == null)
                    s_DefaultGraphicMaterial = new Material(Shader.Find("UI/Default"));
                return s_DefaultGraphicMaterial;
            }
        }

        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;

        // Setting null goes back to the shared default material.
        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultGraphicMaterial; }
            set { m_Material = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        // The mesh would be rebuilt before the next draw; the stand-in draws nothing.
        public virtual void SetVerticesDirty()
        {
        }
    }

    public class Image : Graphic
    {
        private float m_FillAmount = 1;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";

        public TextGenerator cachedTextGenerator
        {
            get { return new TextGenerator(this); }
        }
    }

    public class TextGenerator
    {
        private static readonly Regex s_RichTextTag = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>", RegexOptions.IgnoreCase);
        private readonly Text m_Text;

        public TextGenerator(Text text)
        {
            m_Text = text;
        }

        // The characters that get a glyph: the text without its rich-text tags and line breaks.
        public int characterCountVisible
        {
            get { return s_RichTextTag.Replace(m_Text.text ?? "", "").Replace("\n", "").Replace("\r", "").Length; }
        }
    }
}
