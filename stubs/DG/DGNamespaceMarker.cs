// Stand-in for the DG root namespace of DOTween (plug-in; not rebuilt): src/EnergyDischargeManager.cs imports `DG`,
// so the namespace must hold one public type. Nothing uses this one.
namespace DG
{
    public static class DGNamespaceMarker
    {
    }
}
