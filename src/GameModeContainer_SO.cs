/*
 * A ScriptableObject asset holding one game mode's settings: its identity and look,
 * dynamic-balance step, time-scale values, rule switches, shockwave charges, endless balancing,
 * section prefabs, level lists, camera, environment, materials and UI placement. It has no logic
 * of its own; other code reads its fields. Several fields have the shape of parameters elsewhere,
 * such as the two dynamic-balance values and the endless chunk step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SubjectNerd.Utilities;

public class GameModeContainer_SO : ScriptableObject
{
	[Header ("ID INFO:")]
	public string GameModeName = "MODE NAME";

	public string GameModeFIXEDStringID = "_MODE_PREFIX_KEEP_IT_CONSTANT";

	public Color GameModeListingColor;
	public Sprite GameModeSplashThumb;

	public SleekRender.SleekRenderSettings PostProcess_SleekSettings;	

	public AudioClip SlideSound;

	public float SlideSoundVolume = 0.21f;
	
///DIFFICULTY BALANCING SYSTEM
	[Header ("DYNAMIC BALANCE SYSTEM SETTINGS:")]
	public float DynamicBalance_SpeedReductionStep = 0.1f;
	/// <summary>
	/// These defaults equal DynamicDifficultyBalanceSystem's own starting values and match
	/// SetDynamicSpeedStep's two parameters. With a step of 0.1, offsets range from +0.2 to -0.35.
	/// </summary>
	public float DynamicBalance_MaxSpeedReduction = 0.6f;

/// TIME RELATED
	[Header ("TIME AND BULLETTIME:")]
	public float DefaultTimeScale = 1f;
	public float RotationBulletTimeStep1 = 0.7f;
	public float RotationBulletTimeStep2 = 0.4f;
	public float TouchDownBullettime = 0.25f;

	
	[Header ("RULES ICONS:")]
	public List<Sprite>  RulesSpriteList;
	/// <summary>
	/// This is a separate list from RulesSpriteList; nothing here keeps their lengths equal.
	/// </summary>
	public List<bool> 	 RulesEnabledList;
	
	[Header ("TUTORIAL TIPS LIST:")]
	public bool DisableTips = false;
	public List<internalTipObject> ListOfTips;
	
	[Header ("RULES:")]
	
	public bool CanMissFlags = true;
	
	[Header ("Rotation BULLETTIME:")]
	
	public bool DoRotationBulletTime;
	
	[Header ("Touch BULLETTIME:")]
	public bool DoTouchBulletTime;

	public bool DoTouchBulletTimeINVERSE;
	public bool ControlsInverted;
	
	public bool SnappedControls;

	public bool ReleaseShockwaveOnFrontSwipe;
	public bool ReleaseShockwaveAuto;
	
	[Header ("RULES SHOCKWAVE RELEASE:")]
	
	public bool ReleaseShockwaveOnPointerUp = true;
	
	public int ReleaseShockwave_MinCharge = 7;
	
	public int ReleaseShockwave_MaxCharge = 50;
	
	/// <summary>
	/// EnergyDischargeManager.Play would raise a strength of 5 to 6, giving a 0.52 s discharge.
	/// </summary>
	public int ReleaseShockwaveAuto_Charge = 10;
	public int ReleaseShockwaveAuto_Strenght = 5;
	
	[Header ("RULES SKICONTROLS:")]
	
	public bool useSkiControls = false;
	
	public bool PlaySlideSound;

	[Header ("BALANCING ENDLESS:")]
	public int EndlessChunkStep = 4;

	/// <summary>
	/// At the 0.15 increment, ten increments reach the 1.5 cap.
	/// </summary>
	public float EndlessMaxSpeedBoost = 1.5f;

	public float EndlessSpeedBoostIncrement = 0.15f;
	
	[Header ("BALANCING GENERAL:")]
	public float MaxFlagSpeedBoost = 2f;
	
	/// <summary>
	/// At 0.01 per increment, 200 increments reach the cap of 2.
	/// </summary>
	public float FlagSpeedBoost = 0.01f;

	[Header ("AVATAR INFOS:")]
//MATERIALS
	public int AvatarMaterialIndex;
	
//SPEED
	public bool DoAvatarYRotation = true;

	[Header ("AVATAR ANIMATION:")]
	public bool DoAvatarZRotation;

	[Header ("AVATAR TRAIL:")]
//EFFECTS	
	public float ManualTrailSpeedFactor = -90f;

//GAME PREFABS
	[Header ("PREFABS:")]
	public List<GameObject> StandardSectionsList 		= new List<GameObject>();
	public List<GameObject> FlagsSectionsList 			= new List<GameObject>();
	public List<GameObject> OtherItemsSectionsList 		= new List<GameObject>();
	
	public GameObject SectionSTARTPrefab;
	public GameObject SectionENDPrefab;

///LEVELS LISTS:
	[Header ("LEVELS LISTS:")]
	public List<GenerativeSettingsList_Level_SO> EndlessLevelsList;
	
	/// <summary>
	/// The attribute applies only to the EASY list; the MID and HARD lists below it do not get it.
	/// </summary>
	[Reorderable]
	public List<GenerativeSettingsList_Level_SO> Levels_EASY_LevelsList;
	public List<GenerativeSettingsList_Level_SO> Levels_MID_LevelsList;
	public List<GenerativeSettingsList_Level_SO> Levels_HARD_LevelsList;

/// GAME CAMERA:
	[Header ("GAME CAMERA Settings:")]
	public Vector3 GameCameraPosition = new Vector3(0f, 0.013f, -2.35f);
	public Vector3 GameCameraAngles = new Vector3(-45f, 0, 0);
	public float GameCameraFOV = 60f;
	/// <summary>
	/// Has its own field, separate from the GameCameraFOV above.
	/// </summary>
	public float OrthographicSize = 1F;

	[Header ("CURVED WORLD CAMERA Settings:")]
	public float mCurvedWorld_EagleEyefieldOfView = 70f;
	
	public bool IsOrthographic;

/// BACKGROUND ENVIRONMENT
	[Header ("BACKGROUND ENVIRONMENT Settings:")]
	public bool EnableBackgroundEnvironment;
	public int BGEnv_PrefabIndex;

///MATERIALS
	[Header ("ALT_MATERIALS Settings:")]
	public Material ALT_COLOR_Material;
	public Material ALT_MAIN_Material;

/// REFLECTION MAPS:
	[Header ("REFLECTION MAPS Settings:")]
	public bool EnableReflectionMaps;

	/// <summary>
	/// The cubemap and material pairs sit behind EnableReflectionMaps.
	/// </summary>
	public Cubemap RefMap_DefaultMaterialTexture;
	public Cubemap RefMap_InverseMaterialTexture;
	public Material RefMap_DefaultMaterial;
	public Material RefMap_InverseMaterial;


///IN GAME UI:
	[Header ("IN GAME UI Settings:")]
	public float CommentaryText_Y = 350;
	public float CommentaryTextContainerScale = 1f;

	/// <summary>
	/// Although named for the background environment, these fields appear in the inspector under
	/// the IN GAME UI header, apart from EnableBackgroundEnvironment and BGEnv_PrefabIndex.
	/// </summary>
	public float BGEnv_SpeedMultiplier = -0.7f;
	public int BGEnv_StartingItems = 15;
	public float BGEnv_MinDistance = 1f; 
	public float BGEnv_MaxDistance = 3f; 
}
