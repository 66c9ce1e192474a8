// Stand-in for the MoPub Unity plug-in's MoPubInternal namespace (ads SDK; not rebuilt): imported only, so one type keeps the namespace alive.
namespace MoPubInternal
{
    public static class MoPubInternalStandInMarker { }
}
