// Stand-in for VoxelBusters Native Plugins' NPBinding (plug-in; not rebuilt): entry points to the native features.
namespace VoxelBusters.NativePlugins
{
    public static class NPBinding
    {
        public static Billing Billing { get; } = new Billing();
        public static GameServices GameServices { get; } = new GameServices();
        public static Utility Utility { get; } = new Utility();
        public static NativeUI UI { get; } = new NativeUI();
        public static Sharing Sharing { get; } = new Sharing();
        public static NotificationService NotificationService { get; } = new NotificationService();

        /// <summary>Stand-in only: forget everything this process holds (test marks, purchases, sign-in, scheduled notifications), as a fresh app start would. Scores on disk stay.</summary>
        public static void ResetStandIn()
        {
            Billing.ResetStandIn();
            GameServices.LocalUser.ResetStandIn();
            NotificationService.ResetStandIn();
        }
    }

    public class Utility
    {
        public RateMyApp RateMyApp { get; } = new RateMyApp();
    }

    public class RateMyApp
    {
        public void AskForReviewNow()
        {
            UnityEngine.Debug.Log("[NativePlugins] RateMyApp: review dialog would open now.");
        }
    }

    public class NativeUI
    {
        public void SetPopoverPointAtLastTouchPosition()
        {
            UnityEngine.Debug.Log("[NativePlugins] UI: popover anchored at the last touch.");
        }
    }
}
