/*
 * Shows queued new-content notices one at a time: unlocked avatars, planets, achievements, gift
 * boxes, rank-ups and app-update prompts. Start launches the ShowItemActions coroutine, which asks
 * NewContentsAvailableGeneralManager for the next item, picks a presentation by the name of the
 * item's placeholder object, fills the texts through setContentLabels and reveals the right
 * buttons. When nothing is left it returns to the stored app state. Each button handler ends in
 * Collect_BTN, except an unlock-window path; Collect_BTN removes the item and restarts
 * ShowItemActions, so the screen loops until the queue is empty. The per-item fields are set by
 * ShowItemActions and read later by the button handlers and the payout coroutines.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class NewContentAvailableSceneController : MonoBehaviour
{

    /// <summary>
    /// Looked up in Start, so button handlers that touch app states must not run before Start.
    /// </summary>
    AppStatesManager myAppStatesManager;

	[SerializeField] private SingleObjectToTextureManager singleObjectToTextureManager;

    [SerializeField] private GameObject ItemPanel_GO;
    /// <summary>
    /// Holds the panel's own Transform, not a copy, so reading localScale from it gives the panel's
    /// current scale.
    /// </summary>
    private Transform ItemPanel_OriginalTransform;
    /// <summary>
    /// Handle to the panel's punch tween, kept so it can be killed before a new punch starts on the
    /// same transform.
    /// </summary>
    private Tween ItemPanelTween;

    [SerializeField] private TextMeshProUGUI TitleText_TMP;
    [SerializeField] private Text DescriptionText;
    [SerializeField] private Text ReasonText;
	[SerializeField] private TextMeshProUGUI TMP_PlayerRankNumber;

	[SerializeField] private Button DefaultCollectButton;
    [SerializeField] private TextMeshProUGUI DefaultCollectButton_TMP;
    [SerializeField] private Button UseNowButton;
    [SerializeField] private TextMeshProUGUI UseNowButton_TMP;

    [SerializeField] private Button CollectPrizeButton;
    [SerializeField] private Text CollectPrizeButtonText;
    [SerializeField] private Text PrizeValueText;
    [SerializeField] private Image PrizeIconImage;

    [SerializeField] private GameObject ScoreTextContainer;
    [SerializeField] private Text ScoreValueText; 

    private Tween CollectButtonTween;

    [SerializeField] private Text ItemStringID_Text;

    [SerializeField] private GameObject RenderedTextureObject;
    [SerializeField] private GameObject StandardTextureObject;

    /// <summary>
    /// The item currently on screen. It is read by every button handler, so it must be set by
    /// ShowItemActions before any button becomes visible.
    /// </summary>
    private ContentAvailableItem contentAvailableItem;

    [SerializeField] AudioSource AchievementAudio;
    [SerializeField] AudioSource ContentUnlockedAudio;
    [SerializeField] AudioSource CollectAudio;

    [SerializeField] CollectingEffectController mCollectingEffectController;

    /// <summary>
    /// Gems credited by CollectWithPrizeActions. Only the achievement, gift box and rank branches
    /// set it, so other items leave the previous value in place.
    /// </summary>
    private int TotalGemsToCollect;
    /// <summary>
    /// Score added on collection. It is reset to 0 for every item and set only for achievements, so
    /// other items add no score.
    /// </summary>
    private int TotalScoreToCollect;
    /// <summary>
    /// Set in the achievement branch before setContentLabels runs, because the Achievement labels
    /// read its StringID and Gems.
    /// </summary>
    private AchievementScriptableObject mCurrentAchievementSO;
    [SerializeField] private Texture2D newAppIcon;
    [SerializeField] private Material RawImageMaterial;
    /// <summary>
    /// Seconds that the gem effect, the button punch and the countdown of the prize text are all
    /// sized to.
    /// </summary>
    private float PrizeCollectAnimationsTime = 0.9f;
    /// <summary>
    /// Divisor for large prizes in the gem effect. It is a float, so the division in
    /// CollectWithPrizeActions is not integer division.
    /// </summary>
    private float PrizeFractionToBeShown = 10;

    // Start is called before the first frame update
    void Start()
    {
        // The AppStatesManager lives on the same GameObject as m_AppController.current, and
        // GoBackToGame and the Avatar and Planet use paths depend on it.
        myAppStatesManager = m_AppController.current.gameObject.GetComponent<AppStatesManager>();
        ItemPanel_OriginalTransform = ItemPanel_GO.transform;
        // Started by name, the same way Collect_BTN restarts it later.
        StartCoroutine("ShowItemActions");

        Material matInstance = GameObject.Instantiate<Material>(StandardTextureObject.GetComponent<RawImage>().material);
        // Points the standard RawImage at the serialized material before any texture is shown on
        // it.
        StandardTextureObject.GetComponent<RawImage>().material = RawImageMaterial;




        InternalAnalyticsManager.current.AppIsReadyLoadingTimeEvent();
    }

    IEnumerator ShowItemActions()
    {
        // Stops a punch that may still be running, so the scale reset below is not overwritten by
        // it.
        ItemPanelTween.Kill();
        ItemPanel_GO.transform.localScale = ItemPanel_OriginalTransform.localScale;

        if (NewContentsAvailableGeneralManager.current.AreContentsAvailable())
        {
            HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.Success);
            // The item stays in the manager's list until Collect_BTN removes it, so this screen
            // and the manager agree on which item is current.
            contentAvailableItem = NewContentsAvailableGeneralManager.current.GetNextContentToShow();
            // Debug label built from the type and the joined IDs; IDArray {3, 0} on a Planet item
            // reads "Planet@3_0".
            ItemStringID_Text.text = contentAvailableItem.type + "@" + string.Join("_", contentAvailableItem.IDArray);

            GameObject CurrentGO = NewContentsAvailableGeneralManager.current.getGOFromString(contentAvailableItem);

            ItemPanel_GO.SetActive(true);
            // The punch is set up from scale 1, so each item starts from the same size no matter
            // where the last punch stopped.
            ItemPanel_GO.transform.localScale = new Vector3(1f, 1f, 1f);
            ItemPanelTween = ItemPanel_GO.transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 1f, 10, 1);
            // Every button and optional text is hidden first; each branch below and
            // setContentLabels then turn on only what that item needs.
            DefaultCollectButton.gameObject.SetActive(false);
            UseNowButton.gameObject.SetActive(false);
            CollectPrizeButton.gameObject.SetActive(false);
            ReasonText.gameObject.SetActive(false);
			TMP_PlayerRankNumber.gameObject.SetActive(false);
			TotalScoreToCollect = 0;
            ScoreTextContainer.SetActive(false);

            // The branch is chosen by the name of the placeholder object the manager returns, not
            // by contentAvailableItem.type; the last else covers every object that is rendered
            // live.
            if (CurrentGO.name == "Achievement_PlaceHolder")
            {
                AchievementAudio.Play();

                // Content_Params carries the achievement's string ID here; the returned asset
                // supplies both the gem and score rewards.
                mCurrentAchievementSO = AchievementsManager.current.getAch_SOFromStringID(contentAvailableItem.Content_Params);


                TotalGemsToCollect = mCurrentAchievementSO.Gems;
                TotalScoreToCollect = mCurrentAchievementSO.Score;

				// Must come after mCurrentAchievementSO is set above, since the Achievement case
				// reads it.
				setContentLabels(contentAvailableItem);
                ReasonText.gameObject.SetActive(true);

				RenderedTextureObject.SetActive(false);
				StandardTextureObject.SetActive(true);
				StandardTextureObject.GetComponent<RawImage>().texture = AchievementsManager.current.GetAchievementIcon(contentAvailableItem.Content_Params);

				// A full turn: RotateMode.LocalAxisAdd adds the 360 degrees to the current rotation,
				// where RotateMode.Fast would take the shortest path and barely turn.
				StandardTextureObject.transform.DORotate(new Vector3(0, 360, 0),1f, RotateMode.LocalAxisAdd).SetEase(Ease.OutElastic);
                StandardTextureObject.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 2f, 10, 1);

				// The prize button appears only after the spin has mostly played, so it cannot be
				// tapped during the intro.
				yield return new WaitForSeconds(0.7f);

				// Made interactable again because CollectWithPrizeActions disabled it for the
				// previous prize.
				CollectPrizeButton.gameObject.GetComponent<Button>().interactable = true;
				CollectPrizeButton.gameObject.SetActive(true);

                ScoreTextContainer.SetActive(true);
                ScoreValueText.text = MyLocalizedStrings.current.GetLocalizedString("labelScore") + " +" + TotalScoreToCollect.ToString();

			}
            else
            if (CurrentGO.name == "GemGiftBox_PlaceHolder")
            {
                AchievementAudio.Play();
                // For gift boxes IDArray[1] is the gem count, the same value setContentLabels
                // writes into PrizeValueText.
                TotalGemsToCollect = contentAvailableItem.IDArray[1];
                setContentLabels(contentAvailableItem);
                ReasonText.gameObject.SetActive(true);

                RenderedTextureObject.SetActive(false);
                StandardTextureObject.SetActive(true);
                StandardTextureObject.GetComponent<RawImage>().texture = GiftsManager.current.GetGiftBoxTexture();

                StandardTextureObject.transform.DORotate(new Vector3(0, 360, 0), 1f, RotateMode.LocalAxisAdd).SetEase(Ease.OutElastic);
                StandardTextureObject.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 2f, 10, 1);

                yield return new WaitForSeconds(0.7f);

                CollectPrizeButton.gameObject.GetComponent<Button>().interactable = true;
                CollectPrizeButton.gameObject.SetActive(true);
            }
            else
            if (CurrentGO.name == "newAppVersion_PlaceHolder")
            {
                // An update prompt that no longer applies is dropped, and the coroutine restarts
                // itself for the next item; yield break stops this run so two runs do not fill the
                // panel at once.
                if (RemoteCommunicationsManager.current.isAppUpdated())
                {
                    NewContentsAvailableGeneralManager.current.RemoveLastContentFromList();
                    StartCoroutine("ShowItemActions");
                    yield break;
                }


                ContentUnlockedAudio.Play();
                setContentLabels(contentAvailableItem);

                RenderedTextureObject.SetActive(false);
                StandardTextureObject.SetActive(true);
                StandardTextureObject.GetComponent<RawImage>().texture = newAppIcon;

                StandardTextureObject.transform.DORotate(new Vector3(0, 360, 0), 1f, RotateMode.LocalAxisAdd).SetEase(Ease.OutElastic);
                StandardTextureObject.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 2f, 10, 1);

                yield return new WaitForSeconds(0.7f);

                // Update prompts use the default button, whose handler opens the store page
                // through Collect_BTN.
                DefaultCollectButton.gameObject.SetActive(true);


            }
			else
			if (CurrentGO.name == "newUserRank_PlaceHolder")
			{
				AchievementAudio.Play();
				// Rank-ups reward IDArray[1] gems; IDArray[0] is the rank number shown by
				// setContentLabels.
				TotalGemsToCollect = contentAvailableItem.IDArray[1];
				setContentLabels(contentAvailableItem);

				ReasonText.gameObject.SetActive(false);
				TMP_PlayerRankNumber.gameObject.SetActive(true);

				RenderedTextureObject.SetActive(false);
				StandardTextureObject.SetActive(true);
				StandardTextureObject.GetComponent<RawImage>().texture = PlayerRankingSystemManager.current.GetUserRankIcon();

				StandardTextureObject.transform.DORotate(new Vector3(0, 360, 0), 1f, RotateMode.LocalAxisAdd).SetEase(Ease.OutElastic);
				StandardTextureObject.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 2f, 10, 1);

				yield return new WaitForSeconds(0.7f);
    
				CollectPrizeButton.gameObject.GetComponent<Button>().interactable = true;
				CollectPrizeButton.gameObject.SetActive(true);
            }
            else
            {
                ContentUnlockedAudio.Play();
                setContentLabels(contentAvailableItem);

                // Content such as avatars and planets is drawn live into a render texture instead
                // of a fixed icon.
                RenderedTextureObject.SetActive(true);
                StandardTextureObject.SetActive(false);

                GameObject GameObjectToRender = NewContentsAvailableGeneralManager.current.getGOFromString(contentAvailableItem);

                // HyperAvatar objects are shown with both flags off, every other rendered object
                // with both on.
                if (contentAvailableItem.type == ContentAvailableType.HyperAvatar)
                {
                    singleObjectToTextureManager.ShowObj(GameObjectToRender, false, false);

                }
                else
                {
                    singleObjectToTextureManager.ShowObj(GameObjectToRender, true, true);

                }


                RenderedTextureObject.transform.DORotate(new Vector3(0, 360, 0), 1f, RotateMode.LocalAxisAdd).SetEase(Ease.OutElastic);
                RenderedTextureObject.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 3f, 10, 1);

                // No delay here, unlike the icon branches: the default button shows at once while
                // the spin plays.
                DefaultCollectButton.gameObject.SetActive(true);
            }
        }
        else
        {
            // With the queue empty the app leaves for
            // NewContentsAvailableGeneralManager.current.StateToGo, which the Planet use path may
            // have changed.
            GoBackToGame();
        }

        yield return null;
    }

    /// <summary>
    /// Writes title, description, reason and button texts for the item's type. It also switches on
    /// the use-now button and the reason text for some types, so it must run after ShowItemActions
    /// has hidden them.
    /// </summary>
    private void setContentLabels (ContentAvailableItem mContentAvailableItem)
    {

        switch (mContentAvailableItem.type)
        {
            case ContentAvailableType.HyperAvatar:
                // Both HyperAvatar cases use the same hard-coded title; only the
                // not-newly-available case adds the reason line and a localized use label.
                if (mContentAvailableItem.Reason == ContentAvailabilityReason.NewlyAvailable)
                {
                    TitleText_TMP.text = "NEW AVATAR \n<b>UNLOCKED";
                    DescriptionText.text = string.Empty;

                    DefaultCollectButton_TMP.text = "DISMISS";
                    UseNowButton.gameObject.SetActive(true);
                    UseNowButton_TMP.text = "TAP TO USE";
                }
                else
                {
                    TitleText_TMP.text = "NEW AVATAR \n<b>UNLOCKED";
                    DescriptionText.text = string.Empty;
                    DefaultCollectButton_TMP.text = "DISMISS";

                    ReasonText.text = MyLocalizedStrings.current.GetLocalizedString("newAvatarAvailableReason");
                    ReasonText.gameObject.SetActive(true);

                    UseNowButton.gameObject.SetActive(true);
                    UseNowButton_TMP.text = MyLocalizedStrings.current.GetLocalizedString("labelUseNow");
                }
                break;

            case ContentAvailableType.Avatar:
                if (mContentAvailableItem.Reason == ContentAvailabilityReason.NewlyAvailable)
                {
                  
                    // IDArray[0] indexes the avatar name list, and that name's localized text
                    // replaces "@" in the title template.
                    string TitlePart = MyLocalizedStrings.current.GetLocalizedString(mAvatarsList.current.GetAvatarNamesList()[mContentAvailableItem.IDArray[0]]);

                    TitleText_TMP.text = MyLocalizedStrings.current.GetLocalizedString("newAvatarUnlockedTitle").Replace("@", TitlePart);
                    DescriptionText.text = MyLocalizedStrings.current.GetLocalizedString("newAvatarUnlockedDescription");
                    DefaultCollectButton_TMP.text = MyLocalizedStrings.current.GetLocalizedString("newAvatarUnlockedButtonLabel");
                    

                    UseNowButton.gameObject.SetActive(true);
                    UseNowButton_TMP.text = MyLocalizedStrings.current.GetLocalizedString("labelUseNow");
                }
                else
                {
                    string TitlePart = MyLocalizedStrings.current.GetLocalizedString(mAvatarsList.current.GetAvatarNamesList()[mContentAvailableItem.IDArray[0]]);

                    TitleText_TMP.text = MyLocalizedStrings.current.GetLocalizedString("newAvatarAvailableTitle");
                    // For avatars that are available but not newly unlocked, the name goes into
                    // the description, upper-cased, and the title is a fixed template.
                    DescriptionText.text = TitlePart.ToUpper();
                    DefaultCollectButton_TMP.text = MyLocalizedStrings.current.GetLocalizedString("newAvatarUnlockedButtonLabel");

                    ReasonText.text = MyLocalizedStrings.current.GetLocalizedString("newAvatarAvailableReason");
                    ReasonText.gameObject.SetActive(true);

                    UseNowButton.gameObject.SetActive(true);
                    UseNowButton_TMP.text = MyLocalizedStrings.current.GetLocalizedString("labelUseNow");
                }
                break;

            case ContentAvailableType.Planet:
                // IDArray[0] is the planet ID, resolved to a name key and then localized before it
                // replaces "@" in the title.
                string LocalizedPlanetName =MyLocalizedStrings.current.GetLocalizedString(mPlanetsList.current.GetPlanetNameByID(mContentAvailableItem.IDArray[0]));

                Debug.Log("NewContentAvailableSceneController setContentLabels planetName: " + LocalizedPlanetName + "ContentSringID: " + mContentAvailableItem.IDArray);




                TitleText_TMP.text = MyLocalizedStrings.current.GetLocalizedString("newPlanetUnlockedTitle").Replace("@", LocalizedPlanetName);
                DescriptionText.text = MyLocalizedStrings.current.GetLocalizedString("newPlanetUnlockedDescription");
                DefaultCollectButton_TMP.text = MyLocalizedStrings.current.GetLocalizedString("newPlanetUnlockedButtonLabel");

                UseNowButton.gameObject.SetActive(true);
                UseNowButton_TMP.text = MyLocalizedStrings.current.GetLocalizedString("labelGoToPlanet");

                break;


            case ContentAvailableType.Achievement:
                Debug.Log("NewContentAvailableSceneController setContentLabels Achievement: ContentSringID: " + mContentAvailableItem.IDArray);

                               
                TitleText_TMP.text = MyLocalizedStrings.current.GetLocalizedString("newAchievementUnlockedTitle");
                // The description key is the manager's prefix joined to Content_Params, the same
                // string ID used to fetch the achievement asset.
                DescriptionText.text = MyLocalizedStrings.current.GetLocalizedString(AchievementsManager.current.LocalizedStrings_StringIDPrefix + mContentAvailableItem.Content_Params);
                CollectPrizeButtonText.text = MyLocalizedStrings.current.GetLocalizedString("labelCollectAchievementPrize");
                 
                ReasonText.text = AchievementsManager.current.GetAchReasonFromStringID(mCurrentAchievementSO.StringID);
                // Shows the full gem reward; AnimatePrizeText later counts this text down during
                // collection.
                PrizeValueText.text = mCurrentAchievementSO.Gems.ToString();
                

                break;

            case ContentAvailableType.GemGiftBox:
                Debug.Log("NewContentAvailableSceneController setContentLabels GemGiftBox: ContentSringID: " + mContentAvailableItem.IDArray);

                // IDArray[0] selects the gift kind: 0 daily, 1 static. Any other value leaves
                // title, description and reason as the previous item set them.
                if (mContentAvailableItem.IDArray[0] == 0)// daily
                {
                    TitleText_TMP.text = MyLocalizedStrings.current.GetLocalizedString("newDailyRewardTitle");
                    DescriptionText.text = MyLocalizedStrings.current.GetLocalizedString("newDailyRewardDescription");
                    // IDArray[2] appears as a multiplier text, for example "x 3".
                    ReasonText.text = "x " + mContentAvailableItem.IDArray[2];
                }
                else
                if (mContentAvailableItem.IDArray[0] == 1) //static
                {
                    TitleText_TMP.text = MyLocalizedStrings.current.GetLocalizedString("newGiftAvailableTitle");
                    // For static gifts Content_Params is used directly as the localization key of
                    // the description.
                    DescriptionText.text = MyLocalizedStrings.current.GetLocalizedString(mContentAvailableItem.Content_Params);
                    ReasonText.text = string.Empty;
                }
                CollectPrizeButtonText.text = MyLocalizedStrings.current.GetLocalizedString("newDailyRewardButtonLabel");
                PrizeValueText.text = mContentAvailableItem.IDArray[1].ToString();

                break;


            case ContentAvailableType.appReviewRequest:
                TitleText_TMP.text = MyLocalizedStrings.current.GetLocalizedString("newAppReviewRequestTitle");
                DescriptionText.text = MyLocalizedStrings.current.GetLocalizedString("newAppReviewRequestDescription");
                DefaultCollectButton_TMP.text = MyLocalizedStrings.current.GetLocalizedString("newAppReviewRequestButtonLabel");
                break;

            case ContentAvailableType.newAppVersion:
                TitleText_TMP.text = MyLocalizedStrings.current.GetLocalizedString("newAppVersionAvailableTitle");
                DescriptionText.text = MyLocalizedStrings.current.GetLocalizedString("newAppVersionAvailableDescription");
                DefaultCollectButton_TMP.text =  MyLocalizedStrings.current.GetLocalizedString("newAppVersionAvailableButtonLabel");
                break;

            case ContentAvailableType.newUserRank:
                TitleText_TMP.text = MyLocalizedStrings.current.GetLocalizedString("newLevelUnlockedTitle");
                DescriptionText.text = MyLocalizedStrings.current.GetLocalizedString("newLevelUnlockedDescription");
				// IDArray[0] is the new rank number and IDArray[1] the gem prize, matching the
				// values the rank branch of ShowItemActions uses.
				TMP_PlayerRankNumber.text = mContentAvailableItem.IDArray[0].ToString();
                CollectPrizeButtonText.text = MyLocalizedStrings.current.GetLocalizedString("newDailyRewardButtonLabel");
                PrizeValueText.text = mContentAvailableItem.IDArray[1].ToString();
				break;

			default:
                // Unlisted types only log; their texts keep whatever the previous item wrote.
                Debug.Log("NewContentAvailableSceneController setContentLabels Type not implemented: DO IT HERE!!! " + mContentAvailableItem.type);

                break;
        }

    }

    public void UpdateApp_BTN()
    {
       // Opens the store link supplied by RemoteCommunicationsManager; Collect_BTN calls this for
       // update prompts.
       Application.OpenURL(RemoteCommunicationsManager.current.AppStoreLink);
    }

    /// <summary>
    /// Shared exit for every item. It gives haptic, sound and shrink feedback, removes the current
    /// item from the manager's list and restarts ShowItemActions to show the next one or leave the
    /// screen.
    /// </summary>
    public void Collect_BTN()
    {
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
        CollectAudio.Play();
        // A negative punch makes the panel briefly shrink as feedback; the show punch still running
        // is killed first, so it cannot go on scaling the next item's panel.
        ItemPanelTween.Kill();
        ItemPanelTween = ItemPanel_GO.transform.DOPunchScale(new Vector3(-0.2f, -0.2f, -0.2f), 1f, 10, 1);

        if (contentAvailableItem.type == ContentAvailableType.newAppVersion)
        {

            // Update prompts open the store instead of being collected, and the shrink punch is
            // stopped at once.
            UpdateApp_BTN();
            ItemPanelTween.Kill();

            // If the app is already updated, the prompt is removed and the next item shown.
            if (RemoteCommunicationsManager.current.isAppUpdated())
            {
                NewContentsAvailableGeneralManager.current.RemoveLastContentFromList();
                StartCoroutine("ShowItemActions");
                return;
            }
            else if (!RemoteCommunicationsManager.current.isAppUpdated() && contentAvailableItem.IDArray[0] == 1) //CriticalUpdate
            {
                StartCoroutine("ShowItemActions");
                return;
            }

        }
        NewContentsAvailableGeneralManager.current.RemoveLastContentFromList();
        StartCoroutine("ShowItemActions");

    }

    /// <summary>
    /// Gift boxes first report the collection to GiftsManager by kind: daily when IDArray[0] is 0,
    /// static when it is 1. The gems themselves are credited later, in CollectWithPrizeActions, for
    /// every prize type.
    /// </summary>
    public void CollectWithPrize_BTN()
    {
        HapticSystemInternalManager.current.DoFeedback(HapticFeedbacksInGameType.SelectionChange);
        if (contentAvailableItem.type == ContentAvailableType.GemGiftBox)
        {
            if (contentAvailableItem.IDArray[0] == 0)//daily
            {
                GiftsManager.current.CollectDailyGift();
            }

            if (contentAvailableItem.IDArray[0] == 1)//static
            {
                GiftsManager.current.CollectStaticGift();
            }
        }

        // Runs the animated payout; the item is only removed when that coroutine ends by calling
        // Collect_BTN.
        StartCoroutine("CollectWithPrizeActions");
    }

    IEnumerator CollectWithPrizeActions()
    {
		// Disabled at once because every extra tap would start another payout and add
		// TotalGemsToCollect again.
		CollectPrizeButton.gameObject.GetComponent<Button>().interactable = false;
		CollectPrizeButton.gameObject.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), PrizeCollectAnimationsTime, 10, 1);

		// The countdown of the prize text runs alongside the flying-gem effect.
		StartCoroutine("AnimatePrizeText");

		// Caps the flying-gem effect, not the reward. Above 7 the count shown is a tenth of the
		// prize, at least 1 and capped at 7. Examples: 5 gives 5, 8 gives 1, 50 gives 5, 100
		// gives 7. The full TotalGemsToCollect is still credited below.
		int gemsClampValue = 7;
		int GemsToCollect;
		if (TotalGemsToCollect > gemsClampValue)
		{
			// Float division then truncation: 19 gems gives 1.9, which becomes 1.
			GemsToCollect = Mathf.Max(1, (int)(TotalGemsToCollect / PrizeFractionToBeShown)); 
		}
		else
		{
			GemsToCollect = TotalGemsToCollect;
		}

		if (GemsToCollect > gemsClampValue)
		{
			GemsToCollect = gemsClampValue;
		}


		// Spreads the emissions over 70% of the animation time; with 5 gems the rate is 0.9 × 0.7
		// / 5 = 0.126.
		mCollectingEffectController._emissionRate = PrizeCollectAnimationsTime * 0.7f / GemsToCollect;
        mCollectingEffectController.CollectItem(GemsToCollect);
        
        // Waits 1.4 s so the effect and the text countdown end before the totals change.
        yield return new WaitForSeconds(PrizeCollectAnimationsTime +0.5f);

        // Gems are credited and saved here for achievements, gift boxes and rank-ups alike.
        MyDataManager.playerResources.gems += TotalGemsToCollect;
        MyDataManager.current.SavePlayerResources();
        // Only achievements set a score, so other prizes skip the score and ranking update.
        if (TotalScoreToCollect > 0)
        {
            Debug.LogWarning("COLLECTING SCORE HERE!!!! TotalScoreToCollect:" + TotalScoreToCollect);
            ArcadeScoreManager.current.AddAchievementsScore(TotalScoreToCollect);
            PlayerRankingSystemManager.current.Score_hasChanged();
        }

        yield return new WaitForSeconds(0.7f);
        // After a short pause the item is removed and the next one shown, through the same path as
        // the plain collect button.
        Collect_BTN();

        yield return null;
    }

    /// <summary>
    /// Counts PrizeValueText down from the prize to zero over about PrizeCollectAnimationsTime.
    /// deltaGems is at least 1: for 100 gems, 100 / 0.9 × 0.066 ≈ 7.3 gives steps of 7 over 15
    /// ticks, about 1 s.
    /// </summary>
    IEnumerator AnimatePrizeText()
    {
        // Works on a local copy, so the real reward in TotalGemsToCollect is untouched.
        int totalGems = TotalGemsToCollect;
        float interval = 0.066f;

        float gemsPerSecond = totalGems / PrizeCollectAnimationsTime;
        int deltaGems = interval * gemsPerSecond > 1 ? (int)(interval * gemsPerSecond) : 1;

        // The last pass can drive the counter below zero, say to -5, but the "0" written after the
        // loop replaces it in the same frame, so the negative value is never drawn.
        while (totalGems >= 0)
        {
            totalGems -= deltaGems;
            yield return new WaitForSeconds(interval);
            PrizeValueText.text = totalGems.ToString();
        }

        PrizeValueText.text = "0";
        yield return null;     
    }


    /// <summary>
    /// Applies the item's use action for each type, then collects it. The Avatar GenericNotifyUser
    /// path instead opens the unlock window and returns early, so the item stays current and on
    /// screen.
    /// </summary>
    public void UseNowButton_BTN()
    {

        switch (contentAvailableItem.type)
        {
            case ContentAvailableType.HyperAvatar:
                if (contentAvailableItem.Reason == ContentAvailabilityReason.NewlyAvailable)
                {

                    Debug.Log("UseNowButton_BTN New HyperAvatar SELECTED!");

                    // Content_Params must hold an '@', with the hyper avatar's string ID after it.
                    HyperAvatarManager.current.SetSelectedAvatarByStringID(contentAvailableItem.Content_Params.Split('@')[1]);
                }
                else
                if (contentAvailableItem.Reason == ContentAvailabilityReason.GenericNotifyUser)
                {
                    Debug.LogError("UseNowButton_BTN GenericNotifyUser HyperAvatar CODE HERE");
                }
                break;

            case ContentAvailableType.Avatar:
                if (contentAvailableItem.Reason == ContentAvailabilityReason.NewlyAvailable)
                {
                    // The choice goes both to the game page state for this session and to saved
                    // player data, which is written at once.
                    myAppStatesManager.gamePageState.SelectedAvatarIndex = contentAvailableItem.IDArray[0];
                    MyDataManager.playerData.AvatarSlotSelected = contentAvailableItem.IDArray[0];
                    MyDataManager.current.SavePlayerData();
                }
                else
                if (contentAvailableItem.Reason == ContentAvailabilityReason.GenericNotifyUser)
                {
                    Debug.Log("Opening UnlockwithGemsWindow");
                    UnlockWithGemsManager.current.OpenUnlockWindow(-1,-1, UnlockWithGemsContext.UnlockRingFromNewContentsAvailable, contentAvailableItem.IDArray[0]);
                    return;
                    
                }
                break;

            case ContentAvailableType.Planet:
                // Sets where GoBackToGame goes once the queue is empty, so the player lands on the
                // game page for this planet.
                NewContentsAvailableGeneralManager.current.StateToGo = myAppStatesManager.gamePageState;
                myAppStatesManager.levelSelectPageState.planetIndex = contentAvailableItem.IDArray[0];
                myAppStatesManager.gamePageState.SelectedGamePlanetIndex = contentAvailableItem.IDArray[0];
                // Level 0 is set so the game starts the chosen planet from its first level.
                myAppStatesManager.gamePageState.ActualLevelNumber = 0;

                MyDataManager.playerData.PlanetSlotSelected = contentAvailableItem.IDArray[0];
                MyDataManager.current.SavePlayerData();
                break;
        }

        // Other types, including Planet, end here, and the item is removed from the list.
        Collect_BTN();
    }

    void OpenPanel()
    {
    }

    void ClosePanel()
    {
    }

    /// <summary>
    /// Called by ShowItemActions when no contents remain; the target state can be set by the Planet
    /// use path.
    /// </summary>
    void GoBackToGame()
    {
       myAppStatesManager.goToState(NewContentsAvailableGeneralManager.current.StateToGo);
    }

    public void Share_BTN()
    {
        // Delegates to the cross-platform helper, which shares a screenshot through the native
        // share sheet.
        CrossPlatformNativesManager.current.ShareScreenShotUsingShareSheet(1);

    }
    
}
