// Stand-in for the Spine runtime for Unity (plug-in; not rebuilt): imported only, so one type keeps the namespace Spine.Unity alive.
namespace Spine.Unity
{
    public static class SpineUnityStandInMarker { }
}
