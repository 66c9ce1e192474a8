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
        typeof(GameModesDataListManager), typeof(m_SceneManager), typeof(GeneralMenuManager),
        typeof(BottomMenuManager), typeof(MessageWindow),
    };

    public const string GameScene = "GeometrySlalomGame";

    public static readonly Dictionary<string, Type[]> ByName = new Dictionary<string, Type[]>
    {
        [GameScene] = new[]
        {
            typeof(PostProcessingManager), typeof(GameCameraManager), typeof(HelixColorManager),
            typeof(CurvedWorldAnimationGeneralManager), typeof(InGameTimeScaleManager), typeof(InGameSFXManager),
            typeof(InGameMusicManager), typeof(TouchPanelManager), typeof(HyperAppController), typeof(GameModeManager),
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
        },
        ["GeometrySlalomHome"] = new[]
        {
            typeof(HomePageController), typeof(HomePageCanvasManager), typeof(GameModesListCanvasManager),
            typeof(AvatarSelectCanvasManager), typeof(HyperChallengeHomeCanvasManager), typeof(PrizeSpinnerGeneralManager),
            typeof(RewardedChestButton), typeof(PlayerRankingController), typeof(ActiveChallengesBoxManager),
        },
        ["GeometrySlalomGameModeHome"] = new[] { typeof(GameModeLevelSelectCanvasManager), typeof(GameModeLevelSelectPageController) },
        ["LanguageSelect"] = new[] { typeof(LanguageSelectController) },
        ["LeaderboardsScene"] = new[] { typeof(LeaderboardsPageController) },
        ["NewContentAvailableScene"] = new[] { typeof(SingleObjectToTextureManager), typeof(CollectingEffectController), typeof(NewContentAvailableSceneController) },
        ["ShopScene"] = new[] { typeof(ShopPageController) },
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
    };

    /// <summary>Components the object behind a GameObject field carries: "Type.field" -> components.</summary>
    public static readonly Dictionary<string, Type[]> FieldParts = new Dictionary<string, Type[]>
    {
        ["EnergyDischargeManager.ColliderObject"] = new[] { typeof(UnityEngine.BoxCollider) },
        ["StartPrefabColliderManager.GameObjectToTurnON"] = new[] { typeof(UnityEngine.MeshRenderer) },
        ["NewContentAvailableSceneController.StandardTextureObject"] = new[] { typeof(UnityEngine.UI.RawImage) },
    };

    /// <summary>Inspector values of scene components that no asset holds.</summary>
    public static readonly Dictionary<string, object[]> Values = new Dictionary<string, object[]>
    {
        ["InGameCommentaryActionSystem.GenEncouragement_labels"] = new object[] { "NICE!", "GREAT!", "AWESOME!", "AMAZING!", "UNSTOPPABLE!" },
        ["InGameCommentaryActionSystem.GenHazard_labels"] = new object[] { "WATCH OUT!", "CAREFUL!" },
        ["InGameCommentaryActionSystem.FailHazard_labels"] = new object[] { "OUCH!", "TOO CLOSE!" },
        ["InGameMusicManager.audioSourceArray"] = new object[] { typeof(UnityEngine.AudioSource), typeof(UnityEngine.AudioSource) },
        ["InGameMusicManager.audioClipArray"] = new object[] { typeof(UnityEngine.AudioClip), typeof(UnityEngine.AudioClip) },
        ["PlayerRankingSystemManager.RankStepsList"] = new object[] { 500, 1500, 3000, 6000, 10000 },
    };
}
