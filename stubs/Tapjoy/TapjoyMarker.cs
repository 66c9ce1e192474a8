// Stand-in for the Tapjoy Unity plug-in (ads SDK; not rebuilt): imported only, so one type keeps the namespace alive.
namespace Tapjoy
{
    public static class TapjoyStandInMarker { }
}
