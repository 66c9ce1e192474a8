/*
 * Holds inspector toggles named for characters, words, links, lines and bounds plus a two-line
 * stats text area; ExecuteInEditMode lets it run outside play mode.
 */
using UnityEngine;

namespace TMPro.Examples
{
    [ExecuteInEditMode]
    public class TMP_TextInfoDebugTool : MonoBehaviour
    {
        public bool ShowCharacters;
        public bool ShowWords;
        public bool ShowLinks;
        public bool ShowLines;
        public bool ShowMeshBounds;
        public bool ShowTextBounds;

        [Space(10)]
        [TextArea(2, 2)]
        public string ObjectStats;

        private TMP_Text m_TextComponent;
        private Transform m_Transform;     
    }
}
