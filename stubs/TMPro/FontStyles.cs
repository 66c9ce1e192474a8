// Stand-in for TextMesh Pro's FontStyles (text plug-in; not rebuilt): the style flags the scripts set.
using System;

namespace TMPro
{
    [Flags]
    public enum FontStyles { Normal = 0, Bold = 1 }
}
