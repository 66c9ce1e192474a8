// Stand-in for TextMesh Pro's TextMeshProUGUI (text plug-in; not rebuilt): the UI text component; values held by TMP_Text.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text { }
}
