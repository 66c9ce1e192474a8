/// <summary>
/// Why a new-content item is shown. Saved (ContentAvailableItem.Reason): keep the order, add new
/// values only at the end.
/// </summary>
public enum ContentAvailabilityReason
{
    NewlyAvailable = 0,
    GenericNotifyUser = 1,
    RemoteNews = 2
}
