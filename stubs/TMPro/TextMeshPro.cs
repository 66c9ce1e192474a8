// Stand-in for TextMesh Pro's TextMeshPro (text plug-in; not rebuilt): the world-space text component; values held by TMP_Text.
namespace TMPro
{
    public class TextMeshPro : TMP_Text { }
}
