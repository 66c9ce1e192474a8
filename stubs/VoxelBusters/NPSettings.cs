// Stand-in for VoxelBusters Native Plugins' NPSettings (plug-in settings asset; not rebuilt): the store's product list.
namespace VoxelBusters.NativePlugins
{
    public static class NPSettings
    {
        public static BillingSettings Billing { get; } = new BillingSettings();
    }

    public class BillingSettings
    {
        // Codici store: devono combaciare con ShopItemScriptableObject.Android_StoreCode nei dati.
        public BillingProduct[] Products { get; } =
        {
            new BillingProduct("No Ads", "com.game.nosads", 2.99f, false),
            new BillingProduct("Small Gems Pack", "com.game.gems_small", 0.99f, true),
            new BillingProduct("Revive Pack", "com.game.revive_pack", 1.99f, true),
        };
    }
}
