// Stand-in for I2 Localization (plug-in; not rebuilt): imported only, so one type keeps the namespace I2.Loc alive.
namespace I2.Loc
{
    public static class I2LocStandInMarker { }
}
