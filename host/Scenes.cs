// The host's knowledge of the scenes Unity would load: the root components each scene holds (in the order their Awake
// methods need), the placeholder prefabs, and the few inspector values no asset holds.
using System;
using System.Collections.Generic;

public static class Scenes
{
    /// <summary>The app root (tag "mAppController"), kept across loads by RemoteCommunicationsManager's DontDestroyOnLoad.</summary>
    public static readonly Type[] FirstScene =
    {
        typeof(m_AppController), typeof(AppStatesManager), typeof(MyDataManager), typeof(MyLocalizedStrings),
        typeof(AppSettingsGeneralManager), typeof(HapticSystemInternalManager), typeof(mSoundsManager),
        typeof(DeviceAdaptationSystemManager), typeof(InternalAnalyticsManager), typeof(internalAppsFlyerSDKController),
        typeof(AdvertisingManager), typeof(MoPub_ADV_Adapter), typeof(UnityVideoAds_ADV_Provider),
        typeof(GiftsManager), typeof(UnlockWithGemsManager), typeof(mAvatarsList), typeof(mPlanetsList),
        typeof(NewContentsAvailableGeneralManager), typeof(RemoteCommunicationsManager),
        typeof(ArcadeLockedContentsManager), typeof(PlayerRankingSystemManager), typeof(ArcadeScoreManager),
        typeof(AchievementsManager), typeof(CrossPlatformNativesManager), typeof(LocalNotificationsManager),
        typeof(HyperAvatarManager), typeof(HyperChallengeSystemGeneralManager), typeof(DynamicCanvasSystemManager),
        // The level progress: on the root, so its Start sets the game page's level once and a route to another mode holds.
        typeof(GameModesDataListManager), typeof(HyperAppController), typeof(m_SceneManager), typeof(GeneralMenuManager),
        typeof(BottomMenuManager), typeof(MessageWindow),
    };

    public const string GameScene = "GeometrySlalomGame";

    public static readonly Dictionary<string, Type[]> ByName = new Dictionary<string, Type[]>
    {
        [GameScene] = new[]
        {
            typeof(PostProcessingManager), typeof(GameCameraManager), typeof(HelixColorManager),
            typeof(CurvedWorldAnimationGeneralManager), typeof(InGameTimeScaleManager), typeof(InGameSFXManager),
            typeof(InGameMusicManager), typeof(TouchPanelManager), typeof(GameModeManager),
            typeof(InGameReflectionMapManager), typeof(BackGroundWorldManager), typeof(BackgroundEnvironmentManager),
            typeof(MainCylinderController), typeof(EnergyDischargeManager), typeof(DynamicDifficultyBalanceSystem),
            typeof(IntegratedDynamicResolutionSystem), typeof(DynamicQualitySystemManager),
            typeof(InGameDeviceBasedQualitySystem), typeof(InGameCommentaryActionSystemDataManager),
            typeof(InGameCanvasManager), typeof(InGameContextualInfoManager), typeof(InGameCommentaryActionSystem),
            typeof(HyperScoreManager), typeof(GameTimerManager), typeof(MainAvatarController),
            typeof(AvatarEnergyChargeController), typeof(AvatarEngineController), typeof(LevelClearedAnimationSystem),
            typeof(inGameLoaderManager), typeof(AlmostHitVisualizationManager), typeof(HyperGameSummaryInfoCanvasManager),
            typeof(EndlessGameOverCanvasManager), typeof(ReviveCanvasManager), typeof(GameReadyCanvasManager),
            typeof(InGameTipsSystemManager), typeof(AvatarSelectCanvasManager), typeof(HyperLevelSelectCanvasManager),
            typeof(HyperShopManager), typeof(PrizeSpinnerGeneralManager), typeof(HyperChallengeCompletedCanvasManager),
            typeof(HyperChallengeHomeCanvasManager), typeof(EndlessDifficultyLogicSystem), typeof(GameSceneController),
            typeof(RewardeBoltsBtnPrefabManager),
        },
        ["GeometrySlalomHome"] = new[]
        {
            typeof(HomePageController), typeof(HomePageCanvasManager), typeof(GameModesListCanvasManager),
            typeof(AvatarSelectCanvasManager), typeof(HyperChallengeHomeCanvasManager), typeof(PrizeSpinnerGeneralManager),
            typeof(RewardedChestButton), typeof(PlayerRankingController), typeof(ActiveChallengesBoxManager),
            typeof(TopInfoPanel_PrefabManager), typeof(HyperChallengeButtonManager), typeof(PrizeSpinnerButtonManager),
            typeof(SocialRandomButtonManager),
        },
        ["GeometrySlalomGameModeHome"] = new[] { typeof(GameModeLevelSelectCanvasManager), typeof(GameModeLevelSelectPageController) },
        ["LanguageSelect"] = new[] { typeof(LanguageSelectController) },
        ["LeaderboardsScene"] = new[] { typeof(LeaderboardsPageController) },
        ["NewContentAvailableScene"] = new[] { typeof(SingleObjectToTextureManager), typeof(CollectingEffectController), typeof(NewContentAvailableSceneController) },
        ["ShopScene"] = new[] { typeof(ShopPageController), typeof(StaticShopItemRewardedResource) },
        // No script of src/ belongs to these: the achievements screen is the game services' own view, the others hold art only.
        ["AchievementsScene"] = new Type[0],
        ["AppSettingsScene"] = new Type[0],
        ["TutorialScene"] = new Type[0],
        ["SplashScreen"] = new Type[0],
    };

    /// <summary>Placeholder prefabs: path -> parts (child name or null for the root, tag, components).</summary>
    public static readonly Dictionary<string, (string, string, Type[])[]> PrefabParts = new Dictionary<string, (string, string, Type[])[]>
    {
        ["Prefabs/Section_Standard"] = new[] { Part(null, null, typeof(CylinderSectionPrefabManager)) },
        ["Prefabs/Section_START"] = new[] { Part(null, null, typeof(CylinderSectionPrefabManager), typeof(StartPrefabColliderManager), typeof(AvatarStartPrefabManager)) },
        ["Prefabs/Section_END"] = new[] { Part(null, null, typeof(CylinderSectionPrefabManager), typeof(EndPrefabColliderManager)) },
        ["Prefabs/Section_Flag"] = new[] { Part(null, null, typeof(FlagPrefabManager)), Part("FlagOK", null, typeof(FlagOKColliderManager)), Part("FlagMissed", null, typeof(FlagMissedColliderManager)) },
        ["Prefabs/Section_Wall"] = new[] { Part(null, null, typeof(OtherItemPrefabManager)), Part("Wall", null, typeof(WallColliderTrigger)) },
        ["Prefabs/Section_Coin"] = new[] { Part(null, null, typeof(OtherItemPrefabManager)), Part("Coin", null, typeof(CoinColliderManager)) },
        ["Prefabs/Avatar"] = new[] { Part(null, null, typeof(AvatarPrefabManager)) },
        ["Prefabs/BGItem"] = new[] { Part(null, null, typeof(BgEnvironmentItemPrefabManager)), Part("Trigger", null, typeof(BgEnvironmentItemTrigger)) },
        ["Prefabs/ScoreRow"] = new[] { Part(null, null, typeof(ScoreRowPrefabManager)) },
        ["Prefabs/CtxItem"] = new[] { Part(null, null, typeof(InGameContextualItemPrefabManager)) },
        ["Prefabs/ChallengeRow"] = new[] { Part(null, null, typeof(ChallengeRow_PrefabManager)) },
        ["Prefabs/StaticPrize"] = new[] { Part(null, null, typeof(HyperChallengeStaticPrizePrefabManager)) },
        ["Prefabs/PrizeSpinner"] = new[] { Part(null, null, typeof(PrizeSpinnerPrefabManager)) },
        ["Prefabs/AvatarIcon"] = new[] { Part(null, null, typeof(AvatarIconPrefabManager)) },
        ["Prefabs/AccordionHeader"] = new[] { Part(null, null, typeof(AccordionItemHeaderPrefabManager)) },
        ["Prefabs/AccordionContent"] = new[] { Part(null, null, typeof(AccordionItemContentPrefabManager)) },
        ["Prefabs/LevelItem"] = new[] { Part(null, null, typeof(LevelItemPrefabManager)) },
        ["Prefabs/LevelIcon"] = new[] { Part(null, null, typeof(HyperLevelIconPrefabManager)) },
        ["Prefabs/ShopItem"] = new[] { Part(null, null, typeof(ShopItemPrefabManager)) },
        ["Prefabs/RestorePurchases"] = new[] { Part(null, null, typeof(RestorePurchasesPrefabManager)) },
        ["Prefabs/CategoryButton"] = new[] { Part(null, null, typeof(InfoCircleCategoryButton)) },
    };

    static (string, string, Type[]) Part(string child, string tag, params Type[] types) => (child, tag, types);

    /// <summary>Prefab fields of scene components: "Type.field" -> prefab path.</summary>
    public static readonly Dictionary<string, string> Prefabs = new Dictionary<string, string>
    {
        ["EndlessGameOverCanvasManager.ScoreRow_GO"] = "Prefabs/ScoreRow",
        ["InGameContextualInfoManager.CtxItemPrefab1"] = "Prefabs/CtxItem",
        ["ActiveChallengesBoxManager.RowPrefab"] = "Prefabs/ChallengeRow",
        ["HyperChallengeCompletedCanvasManager.ChallengeCompletedSliderPrefab"] = "Prefabs/ChallengeRow",
        ["HyperChallengeCompletedCanvasManager.StaticPrizePrefab"] = "Prefabs/StaticPrize",
        ["HyperChallengeCompletedCanvasManager.PrizeSpinnerPrefab"] = "Prefabs/PrizeSpinner",
        ["AvatarSelectCanvasManager.AvatarIconPrefab"] = "Prefabs/AvatarIcon",
        ["GameModesListCanvasManager.AccordionHeaderPrefab"] = "Prefabs/AccordionHeader",
        ["GameModesListCanvasManager.AccordionInfoPanelPrefab"] = "Prefabs/AccordionContent",
        ["GameModeLevelSelectCanvasManager.LevelItemPrefab"] = "Prefabs/LevelItem",
        ["HyperLevelSelectCanvasManager.LevelIconPrefab"] = "Prefabs/LevelIcon",
        ["ShopPageController.ProductItemPrefab_default"] = "Prefabs/ShopItem",
        ["ShopPageController.ProductItemPrefab_highlight"] = "Prefabs/ShopItem",
        ["ShopPageController.RestorePurchaseButtonPrefab"] = "Prefabs/RestorePurchases",
        ["InfoCircleListController.CategoryButtonPrefab"] = "Prefabs/CategoryButton",
    };

    public static readonly Dictionary<string, string[]> PrefabLists = new Dictionary<string, string[]>
    {
        ["BackgroundEnvironmentManager.EnvironmentItemsList"] = new[] { "Prefabs/BGItem" },
    };

    /// <summary>Objects behind GameObject fields that sit under the object of another field: "Type.field" -> that field.</summary>
    public static readonly Dictionary<string, string> FieldParents = new Dictionary<string, string>
    {
        ["EnergyDischargeManager.ColliderObject"] = "Container",
    };

    /// <summary>GameObject fields that point at a part of the prefab's own object: "Type.field" -> child name.</summary>
    public static readonly Dictionary<string, string> FieldChildren = new Dictionary<string, string>
    {
        ["FlagPrefabManager.FlagTAKEN_COLLIDER"] = "FlagOK",
        ["FlagPrefabManager.FlagFAILED_COLLIDER"] = "FlagMissed",
    };

    /// <summary>Tags of the objects behind GameObject fields: "Type.field" -> tag.</summary>
    public static readonly Dictionary<string, string> FieldTags = new Dictionary<string, string>
    {
        ["EnergyDischargeManager.ColliderObject"] = "EnergyDischarge",
    };

    /// <summary>Colliders a scene object carries as children: owner type -> (child name = tag, local position).</summary>
    public static readonly Dictionary<Type, (string, UnityEngine.Vector3)[]> Colliders = new Dictionary<Type, (string, UnityEngine.Vector3)[]>
    {
        [typeof(MainAvatarController)] = new[] { ("Player", UnityEngine.Vector3.zero), ("LeftBump", new UnityEngine.Vector3(-0.1f, 0, 0)), ("RightBump", new UnityEngine.Vector3(0.1f, 0, 0)), ("AlmostHit", UnityEngine.Vector3.zero) },
        [typeof(MainCylinderController)] = new[] { ("BottomCollider_ItemDestroy", new UnityEngine.Vector3(0, AvatarY - 0.8f, 0)), ("BottomCollider_SectionDestroy", new UnityEngine.Vector3(0, AvatarY - 2f, 0)) },
    };

    /// <summary>Height of the avatar over the tunnel's origin: the start gate (the ninth section) lies ahead of it.</summary>
    public const float AvatarY = 1.6f;

    /// <summary>Components a script finds beside it on its own object.</summary>
    public static readonly Dictionary<Type, Type[]> Siblings = new Dictionary<Type, Type[]>
    {
        [typeof(ManualTrail)] = new[] { typeof(UnityEngine.LineRenderer) },
        [typeof(GameCameraManager)] = new[] { typeof(UnityEngine.Camera) },
        [typeof(UnityEngine.UI.Button)] = new[] { typeof(UnityEngine.UI.Image) },
        [typeof(HyperChallengeButtonManager)] = new[] { typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Button) },
        [typeof(PrizeSpinnerButtonManager)] = new[] { typeof(UnityEngine.UI.Image), typeof(UnityEngine.UI.Button) },
    };

    /// <summary>Components the object behind a GameObject field carries: "Type.field" -> components.</summary>
    public static readonly Dictionary<string, Type[]> FieldParts = new Dictionary<string, Type[]>
    {
        ["EnergyDischargeManager.ColliderObject"] = new[] { typeof(UnityEngine.BoxCollider) },
        ["StartPrefabColliderManager.GameObjectToTurnON"] = new[] { typeof(UnityEngine.MeshRenderer) },
        ["EndPrefabColliderManager.GameObjectToTurnON"] = new[] { typeof(UnityEngine.MeshRenderer) },
        ["NewContentAvailableSceneController.StandardTextureObject"] = new[] { typeof(UnityEngine.UI.RawImage) },
        ["PrizeSpinnerGeneralManager.PrizeSpinnerPrefab"] = new[] { typeof(PrizeSpinnerPrefabManager) },
    };

    /// <summary>Inspector values of scene components that no asset holds: a list's items, or one value for a plain field.</summary>
    public static readonly Dictionary<string, object[]> Values = new Dictionary<string, object[]>
    {
        ["InGameCommentaryActionSystem.GenEncouragement_labels"] = new object[] { "NICE!", "GREAT!", "AWESOME!", "AMAZING!", "UNSTOPPABLE!" },
        ["InGameCommentaryActionSystem.GenHazard_labels"] = new object[] { "WATCH OUT!", "CAREFUL!" },
        ["InGameCommentaryActionSystem.FailHazard_labels"] = new object[] { "OUCH!", "TOO CLOSE!" },
        ["InGameMusicManager.audioSourceArray"] = new object[] { typeof(UnityEngine.AudioSource), typeof(UnityEngine.AudioSource) },
        ["InGameMusicManager.audioClipArray"] = new object[] { typeof(UnityEngine.AudioClip), typeof(UnityEngine.AudioClip) },
        ["PlayerRankingSystemManager.RankStepsList"] = new object[] { 500, 1500, 3000, 6000, 10000 },
        // A rank-up is announced on the new-content screen with its gem prize (rank x step).
        ["PlayerRankingSystemManager.NotifyNewContentsAvailable"] = new object[] { true },
        ["PlayerRankingSystemManager.GemPrizeStep"] = new object[] { 50 },
        ["RewardeBoltsBtnPrefabManager.BoltsToGive"] = new object[] { 100 },
        ["AvatarIconPrefabManager.AvatarSelected_Color"] = new object[] { new UnityEngine.Color(0.3f, 1f, 0.4f, 1f) },
        ["AvatarIconPrefabManager.AvatarAvailable_Color"] = new object[] { UnityEngine.Color.white },
        ["AvatarIconPrefabManager.AvatarLocked_Color"] = new object[] { new UnityEngine.Color(0.3f, 0.3f, 0.3f, 1f) },
        ["LevelItemPrefabManager.LevelCompletedColor"] = new object[] { new UnityEngine.Color(0.3f, 1f, 0.4f, 1f) },
        ["LevelItemPrefabManager.LevelNotCompletedColor"] = new object[] { UnityEngine.Color.white },
        ["LevelItemPrefabManager.LevelUnlockableColor"] = new object[] { new UnityEngine.Color(1f, 0.8f, 0.2f, 1f) },
        ["LevelItemPrefabManager.LevelLockedColor"] = new object[] { new UnityEngine.Color(0.3f, 0.3f, 0.3f, 1f) },
        ["EndlessGameOverCanvasManager.Star_ON_Color"] = new object[] { new UnityEngine.Color(1f, 0.8f, 0.2f, 1f) },
        ["EndlessGameOverCanvasManager.Star_OFF_Color"] = new object[] { new UnityEngine.Color(0.3f, 0.3f, 0.3f, 1f) },
        // Switch of a release build (as MakeRealShopTransactions): the achievements are synced with game services at sign-in.
        ["CrossPlatformNativesManager.CheckAndSyncGameServicesAtLogin"] = new object[] { true },
        // Release switches: local notifications on; the bottom banner on until remote settings say otherwise.
        ["LocalNotificationsManager.EnableLocalNotifications"] = new object[] { true },
        ["RemoteCommunicationsManager.ShowBottomBanner"] = new object[] { true },
        // The avatar list of the unlock-with-gems offers (new-content screen): names and their models.
        ["mAvatarsList.AvatarList"] = new object[] { "Rocket", "Comet", "Saucer" },
        ["mAvatarsList.AvatarPrefabsList"] = new object[] { typeof(UnityEngine.GameObject), typeof(UnityEngine.GameObject), typeof(UnityEngine.GameObject) },
        // The level grid's medal icons: bronze, silver, gold.
        ["HyperLevelIconPrefabManager.MedalIconsList"] = new object[] { typeof(UnityEngine.Sprite), typeof(UnityEngine.Sprite), typeof(UnityEngine.Sprite) },
        // The revive offer: a run must last 5 s to earn it, and it counts down 5 s.
        ["GameSceneController.SecondForRevive"] = new object[] { 5 },
        ["ReviveCanvasManager.SecondsToCount"] = new object[] { 5 },
    };
}
