using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PrizeSpinnerPrefabManager : MonoBehaviour
{
 
	[SerializeField] private GameObject WheelContainer;
	[SerializeField] private Button SpinButton;
	[SerializeField] private GeometryButtonDisabler SpinButtonDisabler;


	[SerializeField] private AudioSource SpinButtonSound;
	[SerializeField] private AudioSource SpinRotationSound;
	[SerializeField] private AudioSource SpinPrizeSound;

	[SerializeField] private GameObject SecondChanceWindow;

	Tween SpinnerTween;

	PrizeSpinnerContext CurrentContext;

	int prizePosition;
	int SpinsMade;

	bool isEnabled;

	[SerializeField] private Button RewardedSpinButton;

	private void Awake()
	{
		
	}

	public void InitMe(PrizeSpinnerContext context, bool Enable)
	{
		CurrentContext = context;
		prizePosition = 0;
		SpinsMade = 0;
		RectTransform SpinnerRect = WheelContainer.GetComponent<RectTransform>();
		// The wheel is reset to no rotation (sector zero) before each use, as prizePosition is.
		SpinnerRect.rotation = Quaternion.identity;
		SpinButtonDisabler.EnableMe(Enable);

		SecondChanceWindow.SetActive(false);

		// Kills any spin still running, so a stale OnComplete cannot award a prize into the new
		// context.
		SpinnerTween.Kill();


    }



	//LOGIC MECHANICS
	public void SpinNOW()
	{

		//good sound
		SpinButtonSound.pitch= Random.Range(0.8f, 1.1f);
        SpinButtonSound.Play();

		//immediate disable of the buttom
		SpinButtonDisabler.EnableMe(false);

		// Adds 0.5 to 2 seconds, so a spin lasts 5 to 6.5 seconds.
		float RndExtraTime = Random.Range(0.5f, 2f);

		//ROTATE THE ITEM AND THEN STORE IT INTERGER POSITION!!
		RectTransform SpinnerRect = WheelContainer.GetComponent<RectTransform>();

		//good sound
		SpinRotationSound.pitch = 1f;
		SpinRotationSound.Play();
		
		//WOOOOSHHHAAA
		SpinnerTween.Kill();
		// Each sector is 45 degrees, so the extra angle is sectorsToAdd*45 on top of five full turns (-1800).
		// The angle is added to the current rotation, so the wheel keeps its offset between spins
		// and prizePosition accumulates to match.
		SpinnerTween = SpinnerRect.DOLocalRotate(new Vector3(0f, 0f, -1800 - AngleToSpin()), 4.5f + RndExtraTime, RotateMode.WorldAxisAdd).SetEase(Ease.InOutCubic).OnComplete(SpinCompleted);


		//WKEEP HOW MANY SPINS DOES THE USER HAS DONE----CAN BE ONLY 1 FOR FREE SPIN OR 2 IF HE INTERACTS WITH THE SECOND CHANCE ADS
		SpinsMade++;
	}

	float AngleToSpin()
    {
		// Random.Range with ints excludes the upper bound, so sectorsToAdd is 0 to 7, one of eight sectors;
		// e.g. a first spin of sectorsToAdd=3 then sectorsToAdd=6 gives prizePosition 9, sector 1.
		int sectorsToAdd = Random.Range(0, 8);
		prizePosition += sectorsToAdd;
		return sectorsToAdd * 45;
    }

	void SpinCompleted()
	{
		//New integer PRIZE POSITION!!
		Debug.Log("PRIZE IN SECTOR:" + (prizePosition % 8));
		//STOP ROTATATION SOUND
		SpinRotationSound.Stop();



		GivePrize();
	}

	void GivePrize()
	{
		//good sound
		SpinPrizeSound.pitch = Random.Range(0.8f, 1.1f);
		SpinPrizeSound.Play();
		//punch the wheel
		WheelContainer.transform.DOPunchScale(new Vector3(0.1f,0.1f,0.1f), 1.1f, 10, 1f);


		//GIVE!
		switch (prizePosition % 8)
		{
			case 0:
				Debug.Log("GIVE: 1 Heart");
				PrizeSpinnerGeneralManager.current.GivePrize(PrizeSpinerPrizeType.Hearts, 1, CurrentContext);
				break;

			case 1:
				Debug.Log("GIVE: 100 bolts");
				PrizeSpinnerGeneralManager.current.GivePrize(PrizeSpinerPrizeType.Bolts, 100, CurrentContext);
					break;

			case 2:
				Debug.Log("GIVE: 25 bolts");
				PrizeSpinnerGeneralManager.current.GivePrize(PrizeSpinerPrizeType.Bolts, 25, CurrentContext);
				break;

			case 3:
				Debug.Log("GIVE: 50 bolts");
				PrizeSpinnerGeneralManager.current.GivePrize(PrizeSpinerPrizeType.Bolts, 50, CurrentContext);
				break;

			case 4:
				Debug.Log("GIVE: 3 Heart");
				PrizeSpinnerGeneralManager.current.GivePrize(PrizeSpinerPrizeType.Hearts, 3, CurrentContext);
				break;

			case 5:
				Debug.Log("GIVE: 50 bolts");
				PrizeSpinnerGeneralManager.current.GivePrize(PrizeSpinerPrizeType.Bolts, 50, CurrentContext);
				break;

			case 6:
				Debug.Log("GIVE: 25 bolts");
				PrizeSpinnerGeneralManager.current.GivePrize(PrizeSpinerPrizeType.Bolts, 25, CurrentContext);
				break;

			case 7:
				Debug.Log("GIVE: 300 bolts");
				PrizeSpinnerGeneralManager.current.GivePrize(PrizeSpinerPrizeType.Bolts, 300, CurrentContext);
				break;
		}

		//NOTIFY THIS INSTANCE TO THE GENERAL MANAGER TO MANAGE THAT THE FREE SPIN HAS BEEN DONE
		if (CurrentContext == PrizeSpinnerContext.SpinnerWindow)
		{
			PrizeSpinnerGeneralManager.current.RestartNextPrizeSpinnerTimer();
		}


		//NOW ALSO CHECK IF THE USER IS ALLOWED TO HAVE A 2ND CHANCE
		CheckIfCanSpinAgain();

	}

	void CheckIfCanSpinAgain()
    {
		// SpinsMade is counted when the spin starts, so after the first spin it is 1 and a second
		// chance can be offered; after the second it is 2 and the spinner closes.
		if(SpinsMade<2)
        {
			if (AdvertisingManager.current.isVideoAdsReady())
			{

				//SHOW THE SECOND CHANCE WINDOW
				
				Invoke("OpenSecondChanceWindow", 1f);
			}
            else
            {
				//IF ADS AREN'T AVAILABLE A CLOSE AUTOM)ATICALLY THE THING.......
				PrizeSpinnerGeneralManager.current.NotifyHasFinished(CurrentContext);
			}
        }
        else
        {
			//CLOSE SPIN
			PrizeSpinnerGeneralManager.current.NotifyHasFinished(CurrentContext);
		}
    }


	void OpenSecondChanceWindow()
	{
		PrizeSpinnerGeneralManager.current.isSecondChanceWindowOpen = true;
		SecondChanceWindow.SetActive(true);
	}

	void CloseSecondChanceWindow()
    {
		PrizeSpinnerGeneralManager.current.isSecondChanceWindowOpen =false;
		SecondChanceWindow.SetActive(false);
	}

	void HideSecondChanceWindow()
	{
		PrizeSpinnerGeneralManager.current.isSecondChanceWindowOpen = false;
		SecondChanceWindow.SetActive(false);
	}

	public void CloseSecondChanceWindow_BTN()
    {
		//closes the window
		CloseSecondChanceWindow();
		//notifies the manager that we are done
		PrizeSpinnerGeneralManager.current.NotifyHasFinished(CurrentContext);
	}

	public void WhatchADSToSpin_BTN()
    {
		//plays video
		PlayRewardedAds();
	}


	void CanSpinAgain()
    {
		HideSecondChanceWindow();
		//enable the spin button
		SpinButtonDisabler.EnableMe(true);
		//display the spin button as active
		SpinButton.transform.localScale = new Vector3(1, 1, 1);
		//Punch scale the the button=DONE
		SpinButton.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 1f, 10, 1f);
	}





	void PlayRewardedAds()
	{
		// The handler removes itself after one result, or at once when the request is refused, so
		// each ad request hears only its own finish event.
		AdvertisingManager.NotifyRewardedVideoFinish += GiveRewardedChest;//ATACH THE POINT TO THE ACTION
		StartCoroutine(RewardedAdsChest_BTN_Actions());

		InternalAnalyticsManager.current.AskForRewardedADSGiftChest();
	}

	IEnumerator RewardedAdsChest_BTN_Actions()
	{

		if (AdvertisingManager.current.RequestRewardedVideoAD())
		{
			Debug.Log("RewardedAdsChest_BTN_Actions: Video REWARDED ADS Available!! Playing");
		}
		else
		{
			// When no ad can be requested, the watch-ad button comes back after 5 seconds.
			AdvertisingManager.NotifyRewardedVideoFinish -= GiveRewardedChest;
			Invoke("ActivateButton", 5);
			Debug.Log("RewardedAdsChest_BTN_Actions: ADVERTISING NOT INITIALIZED or ready.....tell user to try again later..!!!");
		}

		yield return null;
	}

	void ActivateButton()
	{
		//after losing reward and errors this thing activates again the watch-ad button, not the spin button
		RewardedSpinButton.interactable = true;
	}
	void GiveRewardedChest(bool canGive)
	{
		if (canGive)
		{
			Debug.Log("RewardedAdsChest_BTN_Actions: OK REWARD USER GIVE GEMS NOW!!!");

			CanSpinAgain();

			
		}
		else
		{
			// A skipped or failed video brings the watch-ad button back after 15 seconds; the spin
			// button stays off, so no spin is granted.
			Invoke("ActivateButton", 15);
			Debug.Log("RewardedAdsChest_BTN_Actions: Video probably skipped or Generig ERROR NO REWARD!!!");
		}


		AdvertisingManager.NotifyRewardedVideoFinish -= GiveRewardedChest;//DE ATACH THE POINT TO THE ACTION
	}


	private void OnDisable()
	{
		// Detaches here too, so a spinner disabled while an ad is playing gets no callback.
		AdvertisingManager.NotifyRewardedVideoFinish -= GiveRewardedChest;//DE ATACH THE POINT TO THE ACTION
	}

}
