using UnityEngine;

/// <summary>
/// Unlocks content for gems. The price grows with each unlock bought:
/// GemsStep * min(GemsStepMultiplier ^ unlocksBought, MaxMultiplier) (remote-tuned). No window is
/// drawn: the request is paid and applied at once when the player has the gems, refused otherwise.
/// </summary>
public class UnlockWithGemsManager : MonoBehaviour
{
    public static UnlockWithGemsManager current;

    [SerializeField] int GemsStep = 100;
    [SerializeField] int MaxMultiplier = 256;
    [SerializeField] int GemsStepMultiplier = 3;

    const string UnlocksCountKey = "UnlockWithGemsManager_UnlocksCount";

    public int LastPrice { get; private set; }
    public bool LastUnlockSucceeded { get; private set; }

    void Awake()
    {
        current = this;
    }

    public void UpdateFromRemoteSettings(int gemsStep, int maxMultiplier, int stepMultiplier)
    {
        if (gemsStep > 0) GemsStep = gemsStep;
        if (maxMultiplier > 0) MaxMultiplier = maxMultiplier;
        if (stepMultiplier > 0) GemsStepMultiplier = stepMultiplier;
    }

    /// <summary>
    /// Price for the step-th unlock (0 = first).
    /// </summary>
    public int GetPrice(int step)
    {
        long multiplier = 1;
        for (int i = 0; i < step && multiplier < MaxMultiplier; i++) multiplier *= GemsStepMultiplier;
        if (multiplier > MaxMultiplier) multiplier = MaxMultiplier;
        return (int)(GemsStep * multiplier);
    }

    /// <summary>
    /// gemsPrice / priceStep: a fixed price or step, or -1 to work them out (step = unlocks already
    /// bought). id: for UnlockRingFromNewContentsAvailable, the avatar index of the queued item
    /// (IDArray[0]). The new-content item stays queued; the player dismisses it.
    /// </summary>
    public void OpenUnlockWindow(int gemsPrice, int priceStep, UnlockWithGemsContext context, int id)
    {
        int unlocksCount = PlayerPrefs.GetInt(UnlocksCountKey, 0);
        LastPrice = (gemsPrice >= 0) ? gemsPrice : GetPrice(priceStep >= 0 ? priceStep : unlocksCount);
        LastUnlockSucceeded = false;

        string contentCode = GetContentCode(context, id);
        if (contentCode == null)
        {
            Debug.LogWarning("UnlockWithGemsManager: nothing to unlock for " + context + " id:" + id);
            return;
        }
        if (ArcadeLockedContentsManager.current.IsHyperContentUnlocked(contentCode, ContentAvailableType.Avatar))
        {
            Debug.Log("UnlockWithGemsManager: already unlocked " + contentCode);
            return;
        }
        if (MyDataManager.playerResources.gems < LastPrice)
        {
            Debug.Log("UnlockWithGemsManager: not enough gems for " + contentCode + " price:" + LastPrice + " gems:" + MyDataManager.playerResources.gems);
            return;
        }

        MyDataManager.playerResources.gems -= LastPrice;
        MyDataManager.current.SavePlayerResources();
        ArcadeLockedContentsManager.current.UnlockHyperContent(contentCode, ContentAvailableType.Avatar, false);
        PlayerPrefs.SetInt(UnlocksCountKey, unlocksCount + 1);
        LastUnlockSucceeded = true;
        InternalAnalyticsManager.current.UnlockAvatarWithGems(id);
        Debug.Log("UnlockWithGemsManager: unlocked " + contentCode + " for " + LastPrice + " gems");
    }

    // Codice del contenuto nella lista dei contenuti sbloccati ("Avatar_<nome>").
    string GetContentCode(UnlockWithGemsContext context, int id)
    {
        switch (context)
        {
            case UnlockWithGemsContext.UnlockRingFromNewContentsAvailable:
                if (mAvatarsList.current == null || id < 0) return null;
                return mAvatarsList.current.GetAvatarStringCodeByID(id);
        }
        return null;
    }
}
