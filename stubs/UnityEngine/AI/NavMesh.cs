// Stand-in for Unity's UnityEngine.AI namespace (engine; not rebuilt): imported only by the game; one type keeps the
// namespace alive.
namespace UnityEngine.AI
{
    public static class NavMesh
    {
    }
}
