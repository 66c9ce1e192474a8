/*
 * Forwards game events to Unity Analytics, GameAnalytics and Firebase Analytics from one instance
 * reached through the static current field. Two public flags gate the GameAnalytics and Firebase
 * calls, while Unity Analytics custom events are sent with no flag. PlayerPrefs keys carry state
 * across calls and launches. Awake stores the launch time and clears a sent flag, so the first
 * AppIsReadyLoadingTimeEvent of a launch reports elapsed seconds only once. Other keys mark the
 * first play of the install and count share events. Most methods build an event name or a property
 * dictionary from their arguments and pass it to each enabled service.
 */
using UnityEngine;
using System.Collections.Generic; //for generic dictonary classes
using UnityEngine.Analytics; //for AnalyticsResult

using Tapjoy;
using GameAnalyticsSDK;
using Firebase; //check dependency helper
using Firebase.Analytics; //analitics
using System;

using UnityEngine.UI;




public class InternalAnalyticsManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake. The last instance to wake replaces any earlier one, and callers reach the
	/// manager only through this field.
	/// </summary>
	public static  InternalAnalyticsManager current;


    /// <summary>
    /// Both flags are read on every call, so turning one off later stops further events to that
    /// service. Start also uses the Firebase flag to switch collection on or off.
    /// </summary>
    public bool EnableGameAnalytics = true;
    public bool EnableFirebaseAnalytics = true;



    void Awake(){

		current = this;
		// Start of this launch: AppIsReadyLoadingTimeEvent sends the loading time once, then sets the flag.
		PlayerPrefs.SetString ("AppStartDateTime", DateTime.UtcNow.ToBinary ().ToString ());
		PlayerPrefs.SetInt ("AppStartDateTimeHasBennSaved", 0);
	}

	

	/// <summary>
	/// Asks Firebase to check and repair its dependencies, then sets EnableFirebaseAnalytics from
	/// the outcome. The flag is written inside the continuation, so it changes only once the
	/// asynchronous check completes, not when this method returns.
	/// </summary>
	void CheckIfFirebaseCanBeActivated()
	{
		FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
			{
				// The continuation runs after the task has finished, so reading Result here does
				// not block.
				var dependencyStatus = task.Result;
				if (dependencyStatus == DependencyStatus.Available)
				{
                    EnableFirebaseAnalytics = true;
				}
				else
				{
					Debug.LogError(
						String.Format("Could not resolve all Firebase dependencies: {0}", dependencyStatus));
                    EnableFirebaseAnalytics = false;
				}
			});
	}
	
	// Use this for initialization
	void Start () {
		
        //First Game Analytics initialize
        if (EnableGameAnalytics) {
                        GameAnalytics.Initialize();
                    }
        
        // Collection is set explicitly either way, so a false flag switches Firebase collection
        // off for the device instead of leaving the SDK default.
        if (EnableFirebaseAnalytics)
        {
            
            // Set whether analytics collection is enabled for this app on this device.
            FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
        }
        else {
            FirebaseAnalytics.SetAnalyticsCollectionEnabled(false);
        }




    }

    /// <summary>
    /// Called when loading is done. The first-play check runs before the launch flag is tested, so
    /// it is not limited to the first call of a launch.
    /// </summary>
    public void AppIsReadyLoadingTimeEvent() {
						
		IsFirstEverPlay ();

		// Already sent in this launch (Awake clears the flag).
		if (PlayerPrefs.GetInt ("AppStartDateTimeHasBennSaved", 1) == 1) {
			return;
		}

		// The start time is stored as the string form of DateTime.ToBinary. The fallback is the
		// current time, which would give a loading time near zero if the key were missing.
		long startTimeBinary = Convert.ToInt64 (PlayerPrefs.GetString ("AppStartDateTime", DateTime.UtcNow.ToBinary ().ToString ()));
		DateTime  AppStartDateTime = DateTime.FromBinary (startTimeBinary);

		// Example: if Awake saved the time 12.7 seconds ago, TotalSeconds is 12.7. The log shows
		// 13 with F0, and Firebase gets 12 after the int cast.
		double TotalLoadingTime = DateTime.UtcNow.Subtract (AppStartDateTime).TotalSeconds;

		// The flag is set before anything is logged, so a second call in the same launch returns
		// at the check above.
		PlayerPrefs.SetInt ("AppStartDateTimeHasBennSaved", 1);




		if (!m_AppController.current.isReleaseVersion) {
			Debug.LogWarning ("App LoadingTime:" + TotalLoadingTime.ToString ("F0") + " seconds");
		}

					
			if(EnableFirebaseAnalytics){

				FirebaseAnalytics.LogEvent (
					"Loading_Time",
					new Parameter("Time_In_Seconds", (int)TotalLoadingTime)
				);
			}
		
	}
			
	/// <summary>
	/// The first play of the install goes to AppsFlyer (and Firebase when enabled), once.
	/// </summary>
	void IsFirstEverPlay(){
		//Firsttime ever play

		if (PlayerPrefs.GetInt ("AnalyticsIsFirstEverPlay", 0) == 1) {
			return;
		}
		//by appsflyer
		internalAppsFlyerSDKController.current.SendFirstAppStartEvent ();
		// The key is set right after the AppsFlyer call and before the Firebase check. If Firebase
		// is disabled on the first play, Game_Start is not sent for this install on any later
		// play.
		PlayerPrefs.SetInt ("AnalyticsIsFirstEverPlay", 1);


		if(EnableFirebaseAnalytics){

				FirebaseAnalytics.LogEvent ("Game_Start");

				if (!m_AppController.current.isReleaseVersion) {
					Debug.LogWarning ("IsFirstEverPlay!!!!!!!!!!!");
				}
						
		}

	}

	/// <summary>
	/// The event name uses the index as given, so planet code P with index 3 gives P_Level_3.
	/// GameAnalytics gets the planet code as the first progression part and the index as the
	/// second.
	/// </summary>
	public void LevelCompletedEvent(int planetIndex, int LevelIndex){

		string planetStringID = mPlanetsList.current.GetPlanetStringCodeByID (planetIndex);
		string LevelNumber = planetStringID + "_Level_"+LevelIndex.ToString();

		Analytics.CustomEvent(LevelNumber);
		if (EnableGameAnalytics) {
			GameAnalytics.NewProgressionEvent (GAProgressionStatus.Complete, planetStringID, LevelIndex.ToString ());
		}

	
	}

	/// <summary>
	/// Reports either the start or the completion of a level in a score group, as picked by
	/// isLevelStart. A start goes only to GameAnalytics and Firebase. A completion also goes to
	/// Unity Analytics and to a GameAnalytics design event, and only completions use the time,
	/// gate, respawn and score arguments.
	/// </summary>
	public void LevelProgressionInScoreGroupEvent(string scoreGroupID, GameMode gameMode, int LevelIndex, bool isLevelStart=false, double LevelTime_inSeconds = 0, int TotalGates = 0, int MissedGates =0, int autoRespawn = 0, int Ad_Respawn = 0, int LevelScore = 0){

		if (!m_AppController.current.isReleaseVersion) {
			Debug.Log ("LevelProgressionEvent:"+ "scoreGroupID:"+scoreGroupID +" gameMode:"+gameMode.ToString()+" LevelIndex:"+LevelIndex.ToString()+" isLevelStart:"+isLevelStart.ToString()+ " LevelTime_inSeconds:"+LevelTime_inSeconds.ToString()+" TotalGates:"+TotalGates.ToString()+" MissedGates:"+MissedGates.ToString()+" autoRespawn:"+autoRespawn.ToString()+" Ad_Respawn:"+Ad_Respawn.ToString());
		}

		// Level numbers are sent one-based. For group G and LevelIndex 0, endless mode gives
		// G:Sector:1 and any other mode gives G:Level:1.
		string customEventName = "";
		if (gameMode == GameMode.Endless) {
			customEventName = scoreGroupID+":Sector:"+(LevelIndex+1).ToString ();
		} else {
			customEventName = scoreGroupID+":Level:"+(LevelIndex+1).ToString ();;
		}

		string Ad_RespawnString = "Ad_Respawn "+Ad_Respawn;

		if (!isLevelStart) {
			Analytics.CustomEvent (customEventName);
		}

		if (EnableGameAnalytics) {
			if (isLevelStart) {
				GameAnalytics.NewProgressionEvent (GAProgressionStatus.Start, scoreGroupID , (LevelIndex+1).ToString ()); // so Gameanlytics will add +1 in its LevelID
			} else {
				// On completion, the ad respawn count goes as a third progression part and
				// LevelScore as the score.
				GameAnalytics.NewProgressionEvent (GAProgressionStatus.Complete, scoreGroupID , (LevelIndex+1).ToString (), Ad_Respawn.ToString(),LevelScore); // so Gameanlytics will add +1 in its LevelID
				GameAnalytics.NewDesignEvent (customEventName);
				}

            
        }


        if (EnableFirebaseAnalytics) {

            if (isLevelStart)
            {
                FirebaseAnalytics.LogEvent(
                "Level_Start",
                new Parameter("Level_ID", (LevelIndex + 1)),
                new Parameter("GameMode_Name",scoreGroupID)
                );
            }
            else {

                // The cast truncates the time to whole seconds.
                FirebaseAnalytics.LogEvent(
                "Level_Complete",
                new Parameter("Level_ID", (LevelIndex + 1)),
                new Parameter("GameMode_Name", scoreGroupID),
                new Parameter("Time_In_Seconds", (int) LevelTime_inSeconds),
                new Parameter("Total_Shots", TotalGates),
                new Parameter("Missed_Shots", (MissedGates)),
                new Parameter("Auto_Respawn",(autoRespawn)),
                new Parameter("Ad_Respawn", (Ad_Respawn))
                );
            }
        }


    }

	/// <summary>
	/// The index goes unchanged into the event name, so 4 gives ChallengeCompleted:4. Firebase gets
	/// it as the item id parameter.
	/// </summary>
	public void ChallengeCompletedEvent(int index){


		string customEventName = "ChallengeCompleted:"+(index).ToString ();

		Analytics.CustomEvent (customEventName);


		if (EnableGameAnalytics) {
			GameAnalytics.NewDesignEvent (customEventName);
		}
			
		if (EnableFirebaseAnalytics) {
			
			FirebaseAnalytics.LogEvent (
				"ChallengeCompleted",
				new Parameter(FirebaseAnalytics.ParameterItemId, index)
			);
		}
	}

	/// <summary>
	/// Failures go only to GameAnalytics. The completed fraction is cast to int and sent as the
	/// score, so 42.6 becomes 42.
	/// </summary>
	public void LevelFailedEvent(int planetIndex, int LevelIndex, float completed){

		string planetStringID = mPlanetsList.current.GetPlanetStringCodeByID (planetIndex);
		string LevelNumber = planetStringID + "_Level_"+LevelIndex.ToString();

		
		if (EnableGameAnalytics) {
			GameAnalytics.NewProgressionEvent (GAProgressionStatus.Fail, planetStringID, LevelIndex.ToString (), (int)completed);
		}

	
	}

	/// <summary>
	/// This method and the next five send Unity Analytics events only, with any arguments attached
	/// as properties.
	/// </summary>
	public void UnlockLevelWithGemsIndex(int index, int planetID, int levelID){
	
		string customEventName = "UnlockedLevelWithGemsIndex";

		var properties = new Dictionary<string,object> {

			{ "GemsMultiplierIndex", index},
			{ "planet", planetID},
			{ "level", levelID},
		};

		Analytics.CustomEvent(customEventName, properties);
	}

	public void UnlockPlanetWithGems(int planetID){

		string customEventName = "UnlockPlanetWithGems";

		var properties = new Dictionary<string,object> {
	
			{ "planetID", planetID}
		};

		Analytics.CustomEvent(customEventName, properties);
	}

	public void UnlockAvatarWithGems(int avatarID){

		string customEventName = "UnlockAvatarWithGems";

		var properties = new Dictionary<string,object> {

			{ "avatarID", avatarID}
		};

		Analytics.CustomEvent(customEventName, properties);
	}

	public void DoubleGemsWithRewardedADS(){

		string customEventName = "DoubleGemsWithRewardedADS";



		Analytics.CustomEvent(customEventName);
	}

	public void AskForRewardedADSGiftChest(){
		
		string customEventName = "AskForRewardedADSGiftChest";



		Analytics.CustomEvent(customEventName);
	}



	/// <summary>
	/// Reports the share count so far and then increments it, so the first share of an install
	/// reports SharedIndex 0 and the next reports 1.
	/// </summary>
	public void SharedSomething(int shareContext=0){
		
		int SharedIndex = PlayerPrefs.GetInt("internalAnalytics_SharedIndex", 0);
		
		string customEventName = "Share_MenuOpened";
		
		var properties = new Dictionary<string,object> {
			
			{ "SharedIndex", SharedIndex},
			{ "ShareContext", shareContext}
		};
		
		Analytics.CustomEvent(customEventName, properties);
		
		SharedIndex++;
		//save to preferences
		PlayerPrefs.SetInt("internalAnalytics_SharedIndex", SharedIndex);
	}


	/// <summary>
	/// The caller's name is used as-is for both Unity Analytics and Firebase. The value goes as a
	/// property and as Firebase's item id, and GameAnalytics is not called.
	/// </summary>
	public void SendGenericCustomEvent (string EventName, int value = 0)
	{
		string customEventName = EventName;



		var properties = new Dictionary<string,object> {
			
			{ "value", value}
		};

		Analytics.CustomEvent(customEventName, properties);

        if (EnableFirebaseAnalytics)
        {

			FirebaseAnalytics.LogEvent (
				EventName,
				new Parameter(FirebaseAnalytics.ParameterItemId, value)
			);
		}
	}

	/// <summary>
	/// The rank goes to all three services, and GameAnalytics gets it inside the event name, for
	/// example Player_Rank:5.
	/// </summary>
	public void SendPlayerRankEvent(int rank){
		
		string customEventName = "Player_Rank";
		
		var properties = new Dictionary<string,object> {
			
			{ "XP_Level", rank}
		};
		
		Analytics.CustomEvent(customEventName, properties);


        if (EnableGameAnalytics)
        {
            GameAnalytics.NewDesignEvent ("Player_Rank:"+rank.ToString ());}

        if (EnableFirebaseAnalytics)
        {
			
			FirebaseAnalytics.LogEvent (
				"Player_Rank",
				new Parameter("XP_Level", rank)
			);
		}
	}


	/// <summary>
	/// Forwards the purchase details, including receipt and signature, to the Unity Analytics
	/// transaction call without checking them.
	/// </summary>
	public void SendTransactionEvent (string productId, decimal price, string currency, string receipt, string signature)
	{
		Debug.Log("InternalAnalyticsManager SendTransactionEvent productId:"+productId +" price:"+price.ToString()+" currency:"+currency);
		Analytics.Transaction (productId, price, currency, receipt, signature);
	}

	/// <summary>
	/// The coordinates join the three indices with underscores, so 2, 5 and 1 give 2_5_1. The
	/// GameAnalytics name uses colons and appends the video flag, giving
	/// RestartFromCheckpoint:2:5:1:True.
	/// </summary>
	public void SendCheckpointRestartEvent(int PlanetIndex, int levelIndex, int checkpointIndex, bool withRewardedVideo){

		string mCoordinates = PlanetIndex.ToString () + "_" + levelIndex.ToString () + "_" + checkpointIndex.ToString ();
		
		string customEventName = "CheckpointRestartEvent_new";
	

		
		var properties = new Dictionary<string,object> {
			
			{ "PlanetIndex", PlanetIndex},
			{ "levelIndex", levelIndex},
			{ "CheckpointIndex", checkpointIndex},
			{ "withRewardedVideo", withRewardedVideo},
			{ "CheckPointCoordinates", mCoordinates}
		};
		
		Analytics.CustomEvent(customEventName, properties);

        if (EnableGameAnalytics)
        {
            GameAnalytics.NewDesignEvent("RestartFromCheckpoint:"+PlanetIndex.ToString()+":"+levelIndex.ToString()+":"+checkpointIndex.ToString () +":"+withRewardedVideo.ToString ());
        }
    }

	/// <summary>
	/// Sends the exception text as a property of a Unity Analytics event named by the caller.
	/// </summary>
	public void SendExceptionEvent(string EventName, string Exception){
		string customEventName = EventName;
		
		
		
		var properties = new Dictionary<string,object> {
			
			{ "Exception", Exception}
		};
		
		Analytics.CustomEvent(customEventName, properties);
	}



    /// <summary>
    /// This method and the next reach only GameAnalytics and Firebase. Rewarded events add the
    /// reward type, as a name suffix for GameAnalytics and as a parameter for Firebase.
    /// </summary>
    public void SendADSCustomEvent(string EventName)
    {
        if (EnableGameAnalytics)
        {
            GameAnalytics.NewDesignEvent(EventName);
        }

        if (EnableFirebaseAnalytics)
        {
			
			FirebaseAnalytics.LogEvent (
				EventName
			);
	
		}
    }

    public void SendRewardedADSCustomEvent(string EventName, string RewardType)
    {
        if (EnableGameAnalytics)
        {
            GameAnalytics.NewDesignEvent(EventName + ":" + RewardType);
        }

        if (EnableFirebaseAnalytics)
        {
			
			FirebaseAnalytics.LogEvent (
				EventName,
				new Parameter("Reward_Type", (RewardType))
			);
		}
    }
}
