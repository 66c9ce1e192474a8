using UnityEngine;

/// <summary>
/// Gem gift boxes queued as new content (type GemGiftBox, IDArray = {0 daily | 1 static, gems,
/// multiplier}). The daily gift is due DailyIntervalMinutes after the last one was collected; a
/// streak multiplier grows while each one is claimed within DailyExpireMinutes of the previous
/// collection. The new-content screen credits the gems itself (IDArray[1]); Collect* only records
/// the collection.
/// </summary>
public class GiftsManager : MonoBehaviour
{
    public static GiftsManager current;

    public int DailyGiftGemsStep = 45;
    [SerializeField] int DailyIntervalMinutes = 600;
    [SerializeField] int DailyExpireMinutes = 1200;
    [SerializeField] int MaxDailyMultiplier = 7;
    [SerializeField] float DailyCheckSeconds = 60f;
    [SerializeField] Texture GiftBoxTexture;
    [SerializeField] string DefaultStaticGiftDescriptionKey = "staticGiftDescription";

    const string DataPrefix = "GiftsManager_";
    const string LastDailyCollectKey = DataPrefix + "LastDailyCollectTicks";
    const string DailyMultiplierKey = DataPrefix + "DailyMultiplier";

    void Awake()
    {
        current = this;
    }

    void Start()
    {
        // Primo controllo dopo 2 s: MyDataManager.InitMe (m_AppController.Start) deve aver caricato la lista.
        InvokeRepeating("CheckDailyGift", 2f, DailyCheckSeconds);
    }

    public void UseRemoteSettingsToUpdateParameters(int gemsStep, int dailyIntervalMinutes, int dailyExpireMinutes)
    {
        if (gemsStep > 0) DailyGiftGemsStep = gemsStep;
        if (dailyIntervalMinutes > 0) DailyIntervalMinutes = dailyIntervalMinutes;
        if (dailyExpireMinutes > 0) DailyExpireMinutes = dailyExpireMinutes;
    }

    public Texture GetGiftBoxTexture()
    {
        return GiftBoxTexture;
    }

    /// <summary>
    /// Queues the daily gift once it is due, unless one is already waiting in the queue. On the very
    /// first run the clock starts now.
    /// </summary>
    void CheckDailyGift()
    {
        if (MyDataManager.current == null || NewContentsAvailableGeneralManager.current == null) return;
        if (IsDailyGiftQueued()) return;

        System.DateTime now = System.DateTime.UtcNow;
        string storedTicks = PlayerPrefs.GetString(LastDailyCollectKey, string.Empty);
        long ticks;
        if (!long.TryParse(storedTicks, out ticks))
        {
            PlayerPrefs.SetString(LastDailyCollectKey, now.Ticks.ToString());
            return;
        }

        double minutesSinceLast = (now - new System.DateTime(ticks, System.DateTimeKind.Utc)).TotalMinutes;
        if (minutesSinceLast < DailyIntervalMinutes) return;

        // La serie continua se il regalo è reclamato entro DailyExpireMinutes dall'ultimo ritiro.
        int multiplier = PlayerPrefs.GetInt(DailyMultiplierKey, 0);
        multiplier = (minutesSinceLast <= DailyExpireMinutes) ? multiplier + 1 : 1;
        if (multiplier < 1) multiplier = 1;
        if (multiplier > MaxDailyMultiplier) multiplier = MaxDailyMultiplier;

        ContentAvailableItem dailyGift = new ContentAvailableItem();
        dailyGift.type = ContentAvailableType.GemGiftBox;
        dailyGift.IDArray = new int[] { 0, DailyGiftGemsStep * multiplier, multiplier };
        dailyGift.Content_Params = string.Empty;
        dailyGift.Reason = ContentAvailabilityReason.NewlyAvailable;

        PlayerPrefs.SetInt(DailyMultiplierKey, multiplier);
        Debug.Log("GiftsManager: daily gift queued, gems:" + dailyGift.IDArray[1] + " x" + multiplier);
        NewContentsAvailableGeneralManager.current.AddContentAvailable(dailyGift);
    }

    bool IsDailyGiftQueued()
    {
        foreach (ContentAvailableItem item in MyDataManager.newContentsAvailableList.contentList)
        {
            if (item.type == ContentAvailableType.GemGiftBox && item.IDArray != null && item.IDArray.Length > 0 && item.IDArray[0] == 0) return true;
        }
        return false;
    }

    /// <summary>
    /// The daily box was collected (the screen credits its gems): the next interval starts now.
    /// </summary>
    public void CollectDailyGift()
    {
        PlayerPrefs.SetString(LastDailyCollectKey, System.DateTime.UtcNow.Ticks.ToString());
        Debug.Log("GiftsManager: daily gift collected");
    }

    /// <summary>
    /// A static box was collected; its gems are credited by the screen, nothing else to record.
    /// </summary>
    public void CollectStaticGift()
    {
        Debug.Log("GiftsManager: static gift collected");
    }

    /// <summary>
    /// Queues a one-off gift of the given gems; param is the localisation key of its description
    /// (empty: the default one).
    /// </summary>
    public void GiveStaticGift(int gems, string param)
    {
        ContentAvailableItem staticGift = new ContentAvailableItem();
        staticGift.type = ContentAvailableType.GemGiftBox;
        staticGift.IDArray = new int[] { 1, gems, 1 };
        staticGift.Content_Params = string.IsNullOrEmpty(param) ? DefaultStaticGiftDescriptionKey : param;
        staticGift.Reason = ContentAvailabilityReason.NewlyAvailable;

        Debug.Log("GiftsManager: static gift queued, gems:" + gems);
        NewContentsAvailableGeneralManager.current.AddContentAvailable(staticGift);
    }
}
