// Stand-in for Unity UI Extensions' UI_ScrollRectOcclusion (plug-in; not rebuilt): a component that only logs its Init.
namespace UnityEngine.UI.Extensions
{
    public class UI_ScrollRectOcclusion : MonoBehaviour
    {
        public void Init()
        {
            Debug.Log("[UI_ScrollRectOcclusion] Init on " + name);
        }
    }
}
