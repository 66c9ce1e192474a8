// Stand-in for SleekRender (mobile post-processing plug-in; not rebuilt): the component and its settings asset hold their values.
using UnityEngine;

namespace SleekRender
{
    public class SleekRenderSettings : ScriptableObject
    {
        public bool vignetteEnabled = true;
        public Color vignetteColor = new Color(0f, 0f, 0f, 1f);
    }

    public class SleekRenderPostProcess : MonoBehaviour
    {
        public SleekRenderSettings settings;
    }
}
