// Stand-in for TMPro.TMP_Text and TMPro.TextMeshProUGUI (TextMeshPro): keeps the text and its settings
// and measures it with a plain fixed-width rule (no font is loaded): half an em for a half-width
// character, one em for any other, one em per line. It draws nothing.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        private static readonly Regex s_Tag = new Regex("<[^<>]*>");
        private static readonly Regex s_Format = new Regex(@"\{0(?::(\d+))?\}");
        private const float FontSize = 36f;

        private string m_Text = "";
        private Material m_FontMaterial;
        private TMP_ColorGradient m_ColorGradientPreset;
        private TMP_SpriteAsset m_SpriteAsset;
        private int m_MaxVisibleCharacters = 99999;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; SetVerticesDirty(); }
        }

        // This text's own copy of its material, made on first use.
        public Material fontMaterial
        {
            get
            {
                if (m_FontMaterial == null)
                {
                    m_FontMaterial = new Material(material);
                }
                return m_FontMaterial;
            }
        }

        public TMP_ColorGradient colorGradientPreset
        {
            get { return m_ColorGradientPreset; }
            set { m_ColorGradientPreset = value; SetVerticesDirty(); }
        }

        public TMP_SpriteAsset spriteAsset
        {
            get { return m_SpriteAsset; }
            set { m_SpriteAsset = value; SetVerticesDirty(); }
        }

        public int maxVisibleCharacters
        {
            get { return m_MaxVisibleCharacters; }
            set { m_MaxVisibleCharacters = value; SetVerticesDirty(); }
        }

        public float preferredWidth
        {
            get { return GetPreferredValues(m_Text).x; }
        }

        public void SetText(string sourceText)
        {
            text = sourceText;
        }

        public void SetText(StringBuilder sourceText)
        {
            text = sourceText.ToString();
        }

        // {0} is replaced by the number; {0:N} writes it with N decimals.
        public void SetText(string sourceText, float arg0)
        {
            text = s_Format.Replace(sourceText, m =>
                m.Groups[1].Success
                    ? arg0.ToString("F" + m.Groups[1].Value, CultureInfo.InvariantCulture)
                    : arg0.ToString(CultureInfo.InvariantCulture));
        }

        // The text as shown: the rich text tags taken out.
        public string GetParsedText()
        {
            return s_Tag.Replace(m_Text, "");
        }

        public void ForceMeshUpdate()
        {
            SetVerticesDirty();
        }

        public Vector2 GetPreferredValues(string text)
        {
            return GetPreferredValues(text, float.PositiveInfinity, float.PositiveInfinity);
        }

        // Lines break at '\n' and wherever the next character would pass the width; an empty text
        // takes no room.
        public Vector2 GetPreferredValues(string text, float width, float height)
        {
            string parsed = s_Tag.Replace(text ?? "", "");
            if (parsed.Length == 0)
            {
                return new Vector2(0f, 0f);
            }
            float widest = 0f;
            float line = 0f;
            int lines = 1;
            foreach (char c in parsed)
            {
                if (c == '\n')
                {
                    lines++;
                    line = 0f;
                    continue;
                }
                float advance = c < 0x80 || (c >= 0xFF61 && c <= 0xFF9F) ? FontSize * 0.5f : FontSize;
                if (line > 0f && line + advance > width)
                {
                    lines++;
                    line = 0f;
                }
                line += advance;
                if (line > widest)
                {
                    widest = line;
                }
            }
            return new Vector2(widest, lines * FontSize);
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
