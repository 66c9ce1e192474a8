/// <summary>
/// Kind of a queued new-content item. Saved (ContentAvailableItem.type in the BinaryFormatter file):
/// keep the order, add new values only at the end.
/// </summary>
public enum ContentAvailableType
{
    HyperAvatar = 0,
    Avatar = 1,
    Planet = 2,
    Achievement = 3,
    GemGiftBox = 4,
    appReviewRequest = 5,
    newAppVersion = 6,
    newUserRank = 7
}
