using System.Collections.Generic;

/// <summary>
/// Shop screen state. ExternalTransactionsList holds purchases made outside the shop screen, which the
/// shop controllers grant and clear when they open. The shop's message windows send "BTN_OK" and "BTN_RETRY":
/// closing the window is all they need.
/// </summary>
public class ShopPageState : AppStateBase
{
    /// <summary>
    /// Never null; the shop controllers read Count, walk it and Clear it.
    /// </summary>
    public List<VoxelBusters.NativePlugins.BillingTransaction> ExternalTransactionsList = new List<VoxelBusters.NativePlugins.BillingTransaction>();

    public ShopPageState(AppStatesManager AppStatesManager) : base(AppStatesManager, "ShopScene", true)
    {
    }
}
