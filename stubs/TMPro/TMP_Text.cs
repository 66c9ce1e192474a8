// Stand-in for TextMesh Pro's TMP_Text (text plug-in; not rebuilt): a UI Graphic (color, rectTransform) that holds its text values; no mesh is built.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected FontStyles m_fontStyle = FontStyles.Normal;

        public string text { get { return m_text; } set { m_text = value; } }
        public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
        public FontStyles fontStyle { get { return m_fontStyle; } set { m_fontStyle = value; } }

        // Nessuna mesh da ricostruire: textBounds si calcola a ogni lettura.
        public void ForceMeshUpdate() { }

        // Stima: mezzo fontSize per carattere visibile (tag rich-text esclusi), alta una riga, centrata sul pivot.
        public Bounds textBounds
        {
            get
            {
                int visible = Regex.Replace(m_text ?? "", "<[^>]*>", "").Length;
                if (visible == 0) return new Bounds(Vector3.zero, Vector3.zero);
                return new Bounds(Vector3.zero, new Vector3(visible * m_fontSize * 0.5f, m_fontSize, 0f));
            }
        }
    }
}
