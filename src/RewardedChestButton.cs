/*
 * Drives a button that offers a gem chest for watching a rewarded video, at most once per
 * interval. The time of the last chest is kept in PlayerPrefs as a binary DateTime string, and the
 * interval in minutes is read from RemoteCommunicationsManager each time data is loaded.
 * isRewardedChestAvailable combines elapsed time with ad readiness into canBeTaken and the
 * highlight. The button opens a message window, and PlayRewardedAds subscribes GiveRewardedChest
 * to the ad finish notification before requesting the video. The saved time is updated as soon as
 * the request succeeds, before the video result arrives.
 */
using UnityEngine;

using System.Collections;

using UnityEngine.UI;
using System;




// handles the persistence of this button actions


public class RewardedChestButton : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. The last instance to wake owns the field.
	/// </summary>
	public static RewardedChestButton current;

	[SerializeField]
	Button myButton;

	[SerializeField]
	GameObject HighLight_GO;



	/// <summary>
	/// Prefix of the PlayerPrefs key, so the stored key is this text followed by
	/// LastTimeChestWasTaken.
	/// </summary>
	string RewardedChestButtonStringIDPrefix="RewardedChestButtonStringIDPrefix_";

	AppStatesManager mAppStatesManager;


	/// <summary>
	/// Default only. LoadData, which Awake calls at once, overwrites it from
	/// RemoteCommunicationsManager.
	/// </summary>
	int RewardedChestIntervalMinutes = 60; // retrieved from remote settings script

	TimeSpan RewardedChestInterval;

	DateTime LastTimeChestWasTaken;

	/// <summary>
	/// Set only by isRewardedChestAvailable and read by RewardedAdsChest_BTN, so it holds the
	/// result of the last availability check.
	/// </summary>
	bool canBeTaken;




	void Awake()
	{

		current = this;

		RewardedChestInterval = new TimeSpan(0, RewardedChestIntervalMinutes, 0);

		LoadData ();

	}

	void Start()
	{
		// Looked up in Start, so GiveRewardedChest depends on Start having run before a reward
		// arrives.
		mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();
	}
		

	/// <summary>
	/// Refreshes availability and the highlight each time the object is enabled.
	/// </summary>
	void OnEnable(){

		isRewardedChestAvailable ();
	}


	public bool isRewardedChestAvailable()
	{
		LoadData ();

		Debug.LogWarning ("RewardedChestInterval.TotalSeconds:" + RewardedChestInterval.TotalSeconds.ToString () );

		// The chest needs the interval to be strictly exceeded and a video to be ready. With 60
		// minutes, 3601 elapsed seconds pass and exactly 3600 do not.
		if (DateTime.UtcNow.Subtract (LastTimeChestWasTaken).TotalSeconds > RewardedChestInterval.TotalSeconds) {
			//button view can be active

			Debug.LogWarning ("isRewardedChestAvailable AVAILABLE time elapsed:" + DateTime.UtcNow.Subtract (LastTimeChestWasTaken).TotalSeconds.ToString ());

			if (AdvertisingManager.current.isVideoAdsReady ()) {

				canBeTaken = true; //! OK CAN GIVE AWARD
				HighlightButtonToggle (true);

				return true;

			} else {
				
				canBeTaken = false;
				HighlightButtonToggle (false);

				return false; // NOT READY BUT WE HAVE ELAPSED INTERVAL

			}


		} else {
			
			Debug.LogWarning ("isRewardedChestAvailable NOT AVAILABLE time elapsed:" + DateTime.UtcNow.Subtract (LastTimeChestWasTaken).TotalSeconds.ToString ());

			canBeTaken = false;
			HighlightButtonToggle (false);

			return false; // INTERVAL STILL NOT ELAPSED


		}

	}
	

	void LoadData(){



		TimeSpan twoDays = new TimeSpan(2,0,0,0); // wait 2 days for giftbox to be initialized for first time without any saved data from serialization
		DateTime defaultLastTime = DateTime.UtcNow.Subtract (twoDays);

		// Convert.ToInt64 throws if the stored string is not a number.
		long lastTimeBinary = Convert.ToInt64(PlayerPrefs.GetString(RewardedChestButtonStringIDPrefix + "LastTimeChestWasTaken", defaultLastTime.ToBinary ().ToString ()) );
		LastTimeChestWasTaken  = DateTime.FromBinary(lastTimeBinary);
		
		//or whatever remote is configured with

		RewardedChestIntervalMinutes = RemoteCommunicationsManager.current.ADSRewardedChestButton_IntervalMinutes;
		RewardedChestInterval = new TimeSpan(0,RewardedChestIntervalMinutes,0);
	}

	void SaveLatestTimeWasTaken(){
		
		PlayerPrefs.SetString (RewardedChestButtonStringIDPrefix + "LastTimeChestWasTaken", LastTimeChestWasTaken.ToBinary ().ToString ());


	}


	/// <summary>
	/// The interval is read from RemoteCommunicationsManager, and intervalMinutes is only logged.
	/// The availability check reloads the data, so the highlight reflects the new interval at once.
	/// </summary>
	public void RemoteSettingsUpdate(int intervalMinutes){

		RewardedChestIntervalMinutes =  RemoteCommunicationsManager.current.ADSRewardedChestButton_IntervalMinutes;
		isRewardedChestAvailable ();

		Debug.Log ("RewardedChestButton RemoteSettingsUpdate intervalMinutes:" + intervalMinutes.ToString ());
	}





	/// <summary>
	/// Uses canBeTaken from the last availability check rather than checking again.
	/// </summary>
	public void RewardedAdsChest_BTN(){

		if (canBeTaken) {
			
			ShowWindow ("canShowAds");
		} else {
			
			ShowWindow ("AdsNotAvilable");

		}



	}

	public void PlayRewardedAds(){
		// Subscribes before requesting the ad so the finish notification cannot be missed.
		// GiveRewardedChest unsubscribes itself; a refused request unsubscribes at once.
		AdvertisingManager.NotifyRewardedVideoFinish += GiveRewardedChest;
		StartCoroutine (RewardedAdsChest_BTN_Actions ());
		InternalAnalyticsManager.current.AskForRewardedADSGiftChest (); //send analytics event
	}

	IEnumerator RewardedAdsChest_BTN_Actions(){

		// When the request is granted, the interval starts now, before the video result, so a
		// skipped or failed video also uses up the interval.
		if (AdvertisingManager.current.RequestRewardedVideoAD()) {
			
			Debug.Log ("RewardedAdsChest_BTN_Actions: Video REWARDED ADS Available!! Playing");
			LastTimeChestWasTaken =  DateTime.UtcNow; //registrs now
			SaveLatestTimeWasTaken ();
			// Checking again after saving the time clears canBeTaken and hides the highlight.
			isRewardedChestAvailable ();

		} else {

			AdvertisingManager.NotifyRewardedVideoFinish -= GiveRewardedChest;
			Invoke ("ActivateButton", 5f); //reactivate after 5 seconds
			Debug.Log ("RewardedAdsChest_BTN_Actions: ADVERTISING NOT INITIALIZED or ready.....tell user to try again later..!!!");

		}

		// All work happens before this first yield, so it runs inside the StartCoroutine call.
		yield return null;
	}

	/// <summary>
	/// Runs through Invoke, after 5 seconds on a refused request or 15 seconds on an unrewarded
	/// video.
	/// </summary>
	void ActivateButton(){

		myButton.interactable = true;

	}

	void HighlightButtonToggle(bool toggle){

		HighLight_GO.SetActive (toggle);
	}

	void GiveRewardedChest(bool canGive){
		if (canGive) {

			//CAN GIVE AWARD!!!

			//give gems
			Debug.Log ("RewardedAdsChest_BTN_Actions: OK REWARD USER GIVE GEMS NOW!!!");

			// Gems are a random rank factor times a random step, and integer Random.Range excludes
			// its maximum. For rank 2 the factor is 3 to 5. With DailyGiftGemsStep 10 the step is
			// 5 plus 1 to 16, so 6 to 21, giving 18 to 105 gems.
			int ChestGems = UnityEngine.Random.Range( PlayerRankingSystemManager.current.GetPlayerRank()+1,PlayerRankingSystemManager.current.GetPlayerRank()+4)*(GiftsManager.current.DailyGiftGemsStep/2 + (UnityEngine.Random.Range (1,17)));
			GiftsManager.current.GiveStaticGift (ChestGems, string.Empty);
			mAppStatesManager.currentState.ToMainPage(); //wipe this button away


		} else {
			
			//DO NOT GIVE
			Invoke ("ActivateButton", 15f); //reactivate after 15 seconds
			Debug.Log ("RewardedAdsChest_BTN_Actions: Video probably skipped or Generig ERROR NO REWARD!!!");

		}
		// Unsubscribes on both branches, so each subscription serves a single video result.
		AdvertisingManager.NotifyRewardedVideoFinish -= GiveRewardedChest;
	}


	/// <summary>
	/// Action picks the window layout. An unknown action matches no case, so the window opens with
	/// no title, text or buttons set here.
	/// </summary>
	void ShowWindow(String Action)
	{
		MessageWindowContent mMessageWindowContent = new MessageWindowContent();
		String[] buttonNo = new String[2];    //1:text 2:callback

		String[] buttonOK = new String[2];

		Debug.Log("SettingsSceneController BTN_SettingsScene called Action: " + Action);
		switch (Action)
		{
	
		// The available case adds a close button and a show-video button. The not-available case
		// adds only close.
		case "canShowAds":
			mMessageWindowContent.MessageTitle = MyLocalizedStrings.current.GetLocalizedString("labelRewardedChest");
			mMessageWindowContent.MessageText = MyLocalizedStrings.current.GetLocalizedString("RewardedChestInstructions");


			buttonNo[0] = MyLocalizedStrings.current.GetLocalizedString("labelChiudi");
			buttonNo[1] = "RewardedChest_Close";
			mMessageWindowContent.ButtonsList.Add(buttonNo);

			buttonOK[0] = MyLocalizedStrings.current.GetLocalizedString("labelShowVideoADS");
			buttonOK[1] = "RewardedChest_ShowADS";
			mMessageWindowContent.ButtonsList.Add(buttonOK);

			break;

		case "AdsNotAvilable":
			mMessageWindowContent.MessageTitle = MyLocalizedStrings.current.GetLocalizedString("labelRewardedChest");
			mMessageWindowContent.MessageText = MyLocalizedStrings.current.GetLocalizedString("RewardedChestNotAvailable");

			buttonNo[0] = MyLocalizedStrings.current.GetLocalizedString("labelChiudi");
			buttonNo[1] = "RewardedChest_Close";
			mMessageWindowContent.ButtonsList.Add(buttonNo);

			break;

		}
		m_AppController.current.OpenMessageWindow(mMessageWindowContent);
	}


}
