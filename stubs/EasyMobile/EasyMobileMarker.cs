// Stand-in for Easy Mobile (plug-in; not rebuilt): imported only, so one type keeps the namespace alive.
namespace EasyMobile
{
    public static class EasyMobileStandInMarker { }
}
