/*
 * Counts app launches in PlayerPrefs and, once the count reaches a threshold, schedules a rotating
 * set of localized local notifications through CrossPlatformNativesManager. Start loads the count
 * and one second later runs CheckAndSetNotifications, and a resume from pause runs it again. Each
 * run past the threshold calls ClearAllLocalNotifications and then schedules one entry per
 * localized text, at delays that grow by Fibonacci numbers of days. When EnableLocalNotifications
 * is off, neither Start nor the pause handler does anything.
 */
using UnityEngine;
using System.Collections.Generic;
using VoxelBusters.NativePlugins;



public class LocalNotificationsManager : MonoBehaviour {


    public static LocalNotificationsManager current;

    [SerializeField]
    int LaunchesToStartSendingNotifications=3;
    int AppLaunches;

    [SerializeField]
    bool EnableLocalNotifications;


    string LocalNotificationsPrefix = "LocalNot_";
    /// <summary>
    /// Texts read from the keys LocalNotification_0, LocalNotification_1 and so on, stopping at the
    /// first empty string. The list is rebuilt only while isNotificationCacheValid is false.
    /// </summary>
    List<string> LocalNotificationsList;
    public bool isNotificationCacheValid;
    bool wasPaused;
    // Use this for initialization
    void Awake () {

        current = this;
    }
	
	void Start () {



        if (!EnableLocalNotifications)
        {
            return;
        }
        LoadData();
        Invoke("CheckAndSetNotifications", 1.0f);

    }
    
    void CheckAndSetNotifications()
    {
        
        Debug.Log("LocalNotificationsManager - CheckAndSetNotifications() CALLED- AppLaunches:" + AppLaunches.ToString()+ "LaunchesToStartSendingNotifications:" + LaunchesToStartSendingNotifications.ToString());
        // With a threshold of 3, the first three runs only count 0→1→2→3. The fourth run takes the
        // else branch, counts to 4 and schedules. Past 1000 the count drops back to the threshold,
        // which keeps it bounded while notifications still get scheduled.
        if (AppLaunches < LaunchesToStartSendingNotifications)
        {
            AppLaunches++;
            SaveData();

        }
        else if (AppLaunches >= LaunchesToStartSendingNotifications) {
            AppLaunches++;
            if (AppLaunches>1000)
            {
                AppLaunches = LaunchesToStartSendingNotifications;
            }
            SetNotifications();
            SaveData();
        }
    }

    void OnApplicationPause(bool pause)
    {
        if (!EnableLocalNotifications)
        {
            return;
        }
        if (!pause && wasPaused)
        {
            // Resuming counts as a launch, so backgrounding and returning also advances
            // AppLaunches. The unpaused call every object gets at startup does not: Start counts
            // that launch.
            CheckAndSetNotifications();
        }
        wasPaused = pause;
    }




    void LoadData()
    {
        // With no saved key, the field's current value is kept, which is 0 on a first launch.
        AppLaunches = PlayerPrefs.GetInt(LocalNotificationsPrefix + "AppLaunches", AppLaunches);

    }

    void SaveData()
    {
        PlayerPrefs.SetInt(LocalNotificationsPrefix + "AppLaunches", AppLaunches);
    }


    void SetNotifications()
    {
        Debug.Log("LocalNotificationsManager - SetNotifications() CALLED-SENDING NOTIFICATIONS!! AppLaunches:" + AppLaunches.ToString());

        CrossPlatformNativesManager.current.RegisterForNotifications();
        CrossPlatformNativesManager.current.ClearAllLocalNotifications();



        if (!isNotificationCacheValid)
        {
            GetNotificationsList();
        }

        

        int LocalNotificationIndex = 0;
        for (int i = 0; i < LocalNotificationsList.Count; i++)
        {
            // Rotates which text comes first on each run. With 4 texts and AppLaunches 5, slots
            // 0–3 get texts 1, 2, 3, 0. An empty list skips the loop, so the modulo never runs.
            LocalNotificationIndex = (i + AppLaunches) % LocalNotificationsList.Count;
            // A text containing '@' is split into parts that fire 7 seconds apart, with IDs "i_j".
            // A plain text uses the ID "i".
            string[] messageParts = LocalNotificationsList[LocalNotificationIndex].Split('@');
            if (messageParts.Length <= 1)
            {
                CrossPlatformNativesManager.current.SetNotification(
                Application.productName,
                LocalNotificationsList[LocalNotificationIndex],
                GetNotificationInterval(i),
                eNotificationRepeatInterval.NONE,
                i.ToString()
                );
            }
            else
            {
                long actualsecondsDelay = GetNotificationInterval(i);
                for (int j = 0; j < messageParts.Length; j++)
                {
                    CrossPlatformNativesManager.current.SetNotification(
                   Application.productName,
                   messageParts[j],
                   actualsecondsDelay + (j) * 7,
                   eNotificationRepeatInterval.NONE,
                   i.ToString() + "_" + j.ToString()
                   );
                }
            }
        };
    }

    /// <summary>
    /// Delay in seconds for a slot is one day times FibonacciValue. For example, slot 2 gives 3 ×
    /// 86400 = 259200.
    /// </summary>
    long GetNotificationInterval(int index)
    {
        long singleday = 60 * 60 * 24;
        return singleday*FibonacciValue(index);
    }

    /// <summary>
    /// Returns the (index+2)th Fibonacci number, because the loop runs index+2 times starting from
    /// a=0, b=1. Indices 0, 1, 2 and 3 give 1, 2, 3 and 5.
    /// </summary>
    int FibonacciValue(int index)
    {
        int a = 0, b = 1, c, i;
        for (i = 0; i < index+2; i++)
        {
            c = a;
            a = b;
            b = c + b;
        }

        return a;
    }
    void GetNotificationsList()
    {

        LocalNotificationsList = new List<string>();

        bool tempEnd = false;

        string notificationText = string.Empty;
        int localIndex = 0;
        while (!tempEnd)
        {
            notificationText = MyLocalizedStrings.current.GetLocalizedString("LocalNotification_" + localIndex.ToString());
            if (notificationText == string.Empty)
            {
                tempEnd = true;
                break;
            }
            LocalNotificationsList.Add(notificationText);
            localIndex++;

        }

        isNotificationCacheValid = true;
    }

    
	
}
