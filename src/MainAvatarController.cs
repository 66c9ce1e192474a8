/*
 * Drives the player avatar: it builds the model from the selected avatar asset and game mode,
 * turns it under input, eases it back toward straight every frame, and plays the explosion,
 * rewind-revival and blink effects. RotateAvatar pushes the turn angle (z of the direction
 * container) and the yaw (y of the geometry) away from rest, and Update pulls them back through
 * SkiControlsCurve while play is live. In ski mode each change of turn angle becomes a speed
 * decrement written to MainCylinderController. InitAvatar has to load AvatarSO before anything
 * reads it; it runs at Start and again at the end of a revive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class MainAvatarController : MonoBehaviour {


	/// <summary>
	/// Set in Awake to the instance that woke last; other scripts reach the avatar through this
	/// field.
	/// </summary>
	public static MainAvatarController current;
	
	[SerializeField] GameObject DirectionRotationContainer;
	[SerializeField] GameObject AvatarGeometryContainer;
	[SerializeField] Transform AvatarPrefabContainerTransform;
	/// <summary>
	/// Rest pose for both rotation vectors. The snap branches assign it whole, so the equality
	/// check at the top of UpdateAvatarRotation can hold.
	/// </summary>
	Vector3 AvatarDefaultRotation = new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Yaw of the geometry container; only y changes, clamped to ±MaxAvatarrRotationAngle in
	/// SetAvatarRotation.
	/// </summary>
	Vector3 AvatarCurrentRotation = new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Turn of the direction container; only z changes, clamped to ±MaxAvatarDirectionAngle.
	/// </summary>
	Vector3 AvatarDirectionRotation = new Vector3(0.0f, 0.0f, 0.0f);
	Vector3 AvatarDefaultGeometryScale = new Vector3(1.0f, 1.0f, 1.0f); 
	float MaxAvatarrRotationAngle = 20.0f;
	/// <summary>
	/// Dead zone in degrees around rest: offsets within ±this value snap straight to rest. This
	/// default and the next one are replaced from the avatar's controls in InitAvatarMechanic.
	/// </summary>
	private float MinRotationOffset = 2.0f;
	private float MaxAvatarDirectionAngle = 40.0f;

	[SerializeField] AvatarEngineController mAvatarEngineController;
	[SerializeField] ParticleSystem ExplosionParticle;
	[SerializeField] Material ExplosionParticleMaterial;
	[SerializeField] AudioSource ExplosionSound;
	[SerializeField] AudioSource ExplosionSoundElectric;
	[SerializeField] AudioSource ExplosionSoundElectric_2;
	[SerializeField] ParticleSystem ElectricityEffect;
	[SerializeField] Collider AvatarCollider;
	/// <summary>
	/// Overwritten from the game mode in InitAvatarMechanic; Step1 applies to large turns and Step2
	/// to small ones.
	/// </summary>
	bool DoRotationBulletTime = true;
	float RotationBulletTimeStep1 = 0.7f;
	float RotationBulletTimeStep2 = 0.4f;

	bool useSkiControls;
	private float SkiRotationMultiplier = 2.9f;
	[SerializeField]AudioSource SkiingSound;
	[SerializeField]ParticleSystem SlideParticle;
	/// <summary>
	/// Turn magnitude in degrees that must be exceeded before the slide sound and particles start.
	/// </summary>
	private float SlideSoundAngle = 40.0f;
	private float SkiControlsSpeedReductionFactor;
	private float SkiControlsMaxSpeedReduction;
	private float AvatarDirectionEASYING_Step = 0.4f;
	private float AvatarDirectionEASYING_Factor = 0.5f;
	bool PlaySlideSound;
	bool DoAvatar_Z_Rotation;
	bool DoAvatar_Y_Rotation;

	Tween AvatarAnimTween;
	HyperAvatarScriptableObject AvatarSO;

	/// <summary>
	/// Seconds of blinking in InvulnerableCycleActions, used up in 0.45 s steps.
	/// </summary>
	float InvulnerableDuration = 1.0f;

	void Awake () {

		current = this;
		
	}

	void Start () {

		InitAvatar();
		
	}
	
	void Update ()
	{
		// Easing runs only while play is live, so a paused or ended game leaves the avatar frozen
		// at its current angles.
		if (!GameSceneController.current.isGameOver && !GameSceneController.current.isGamePaused) {
			
			UpdateAvatarRotation ();

		}
	}

	public void InitAvatar () {

		Debug.Log ("InitAvatar");

		// Clear the yaw before the new model is placed so the geometry starts straight.
		AvatarCurrentRotation = AvatarDefaultRotation;
		AvatarGeometryContainer.transform.localEulerAngles = AvatarDefaultRotation;

		// Must come before every step below that reads AvatarSO.
		GetCurrentAvatar ();

		// Re-shows the geometry, which ExplodeAvatar hides.
		AvatarGeometryContainer.SetActive (true);

		StopElectricityEffect();

		mAvatarEngineController.SetAvatarEngineSound (AvatarSO.EngineSoundLoop,AvatarSO.EngineSoundVolume,AvatarSO.MinEnginePitch,AvatarSO.MaxEnginePitch,AvatarSO.MinEngineSoundSpeed,AvatarSO.MaxEngineSoundSpeed,AvatarSO.PlayEngineSound);
		Gradient mGradient;
		// Material index 0 picks trail gradient A and any other index picks B, matching the
		// texture choice in GetCurrentAvatar.
		if (GameModeManager.current.CurrentGameMode_SO.AvatarMaterialIndex == 0) {
			mGradient = AvatarSO.Gradient_A;
		}
		else {
			mGradient = AvatarSO.Gradient_B;
		}
		mAvatarEngineController.SetManualTrail (GameModeManager.current.CurrentGameMode_SO.ManualTrailSpeedFactor,mGradient,AvatarSO.TrailCurve,AvatarSO.TrailMaterialColor);

		// Loads steering and bullet-time settings from the game mode and the avatar's controls,
		// then zeroes the turn and the ski speed loss.
		InitAvatarMechanic ();


		AvatarDirectionRotation.z = 0.0f;
		SlideParticle.Stop ();
		
	}
	
	
	
	void GetCurrentAvatar () {

		// Destroy is deferred to the end of the frame, so the old models are still children while
		// the new one is instantiated below.
		foreach (Transform child in AvatarPrefabContainerTransform) {
			GameObject.Destroy(child.gameObject);
		}
		
		AvatarSO = HyperAvatarManager.current.GetSelectedAvatar_SO ();

		GameObject TargetAV = Instantiate (AvatarSO.AvatarPrefab, AvatarPrefabContainerTransform);
		
		Texture AvatarTexture;
		Color AvatarTextureColor;
		// The game mode picks the base look: index 0 uses texture and tint A, and any other index
		// uses B.
		if (GameModeManager.current.CurrentGameMode_SO.AvatarMaterialIndex == 0) {
			AvatarTexture = AvatarSO.TextureA;
			AvatarTextureColor = AvatarSO.AvatarTint_A;
		}
		else {
			AvatarTexture = AvatarSO.TextureB;
			AvatarTextureColor = AvatarSO.AvatarTint_B;
		}

		// Non-special avatars override that choice. On a dark level with
		// UseTextureBIfAvatarColorIsDark they take texture and tint B; in every other non-special
		// case the second branch fires and only the tint becomes the level's main color. Example:
		// a non-special avatar at index 0 on a level that isn't dark gets TextureA with
		// AvatarMainColor. Special avatars keep the game-mode choice.
		if (!AvatarSO.isSpecial && GameModeManager.current.GetCurrentLevelSettings_SO().AvatarColorIsDark && AvatarSO.UseTextureBIfAvatarColorIsDark) {
			AvatarTexture = AvatarSO.TextureB;
			AvatarTextureColor = AvatarSO.AvatarTint_B;
		}
		else if ((!AvatarSO.isSpecial && !AvatarSO.UseTextureBIfAvatarColorIsDark) || (!AvatarSO.isSpecial && !GameModeManager.current.GetCurrentLevelSettings_SO().AvatarColorIsDark)) {
			AvatarTextureColor = GameModeManager.current.GetCurrentLevelSettings_SO().AvatarMainColor;
		}
		
		// Reset the local transform so the model sits exactly on the container whatever pose the
		// prefab has.
		TargetAV.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		TargetAV.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		TargetAV.transform.localEulerAngles = new Vector3 (0.0f, 0.0f, 0.0f);
		
		// The texture and tint go onto AvatarSO.AvatarMaterial itself, so every renderer sharing
		// that material shows them.
		TargetAV.GetComponent <AvatarPrefabManager> ().InitME (AvatarSO.AvatarMaterial, AvatarTexture, AvatarTextureColor);

	}

	/// <summary>
	/// World position of the container the model is spawned under.
	/// </summary>
	public Vector3 GetAvatarAbsolutePosition () {

		return AvatarPrefabContainerTransform.position;
	}
	
	
	
	/// <summary>
	/// Fixed-step return to rest. In ski mode the turn angle moves MinRotationOffset / 1.1 degrees
	/// per call toward zero (2 / 1.1 ≈ 1.82 with the default) and snaps once inside the dead zone,
	/// stopping the slide sound and particles. Otherwise the yaw moves by MinRotationOffset per
	/// call in the same way.
	/// </summary>
	void BringAvatarToDefaultPosition () {
		
		if (useSkiControls) {
			
			if (AvatarDirectionRotation == AvatarDefaultRotation) {
				return;
			}
			
			float OffsetFromDefault = AvatarDefaultRotation.z - AvatarDirectionRotation.z;
			AvatarDirectionOffsetFromDefault = OffsetFromDefault;
			
			
			
			if (OffsetFromDefault >= -MinRotationOffset && OffsetFromDefault <= MinRotationOffset) {
				AvatarDirectionRotation = AvatarDefaultRotation;
				DirectionRotationContainer.transform.localEulerAngles = AvatarDirectionRotation;
				UpdateSkiControlsSpeed();
				if (SkiingSound.isPlaying) {
					SkiingSound.Stop ();
					SlideParticle.Stop ();
				}
				
				
			} else if (OffsetFromDefault < -MinRotationOffset) {
				AvatarDirectionRotation.z -= MinRotationOffset / 1.1f;
				DirectionRotationContainer.transform.localEulerAngles = AvatarDirectionRotation;
				UpdateSkiControlsSpeed();
				
			} else if (OffsetFromDefault > MinRotationOffset) {
				AvatarDirectionRotation.z += MinRotationOffset / 1.1f;
				DirectionRotationContainer.transform.localEulerAngles = AvatarDirectionRotation;
				UpdateSkiControlsSpeed();
			}
			
			return;
		}
		
		float RotationOffsetFromDefault = AvatarDefaultRotation.y - AvatarCurrentRotation.y;
		AvatarRotationOffsetFromDefault = RotationOffsetFromDefault;
		
		if (RotationOffsetFromDefault >= -MinRotationOffset && RotationOffsetFromDefault <= MinRotationOffset) {
			AvatarCurrentRotation = AvatarDefaultRotation;
			AvatarGeometryContainer.transform.localEulerAngles = AvatarDefaultRotation;
			
		} else if (RotationOffsetFromDefault < MinRotationOffset) {
			AvatarCurrentRotation.y -= MinRotationOffset;
			AvatarGeometryContainer.transform.localEulerAngles = AvatarCurrentRotation;
			
		} else if (RotationOffsetFromDefault > MinRotationOffset) {
			AvatarCurrentRotation.y += MinRotationOffset;
			AvatarGeometryContainer.transform.localEulerAngles = AvatarCurrentRotation;
		}
		
	}



	/// <summary>
	/// Input entry point. A negative direction turns the other way, and in ski mode the speed
	/// decrement is refreshed right away as well as in the next Update.
	/// </summary>
	public void RotateAvatar (float rotationAmount, float direction) {

		SetAvatarRotation (rotationAmount, direction);
		if (useSkiControls) {
			UpdateSkiControlsSpeed ();	
		}

	}

	/// <summary>
	/// Zeroes the turn angle and the ski speed decrement. ResetAvatarMechanic does the same through
	/// ResetSkiControlsSystem and also kills the tweens.
	/// </summary>
	void ResetSkiControls () {
		
		AvatarDirectionRotation = AvatarDefaultRotation;
		skiControlsInstantSpeed = 0.0f;
		DirectionRotationContainer.transform.localEulerAngles = AvatarDirectionRotation;
		
		MainCylinderController.current.skiControlsSpeedDecrement = 0.0f;
	}


	Tween AvatarRotation_Y_Tween;
	Tween AvatarRotation_Z_Tween;
	
	void PauseAvatarMechanic () {
		
		
	}
	
	void RestoreAvatarMechanic () {
		
		
	}
	
	
	void InitAvatarMechanic () {
		
		PlaySlideSound = GameModeManager.current.CurrentGameMode_SO.PlaySlideSound;
		DoAvatar_Z_Rotation = GameModeManager.current.CurrentGameMode_SO.DoAvatarZRotation;
		DoAvatar_Y_Rotation = GameModeManager.current.CurrentGameMode_SO.DoAvatarYRotation;
		
		useSkiControls = GameModeManager.current.CurrentGameMode_SO.useSkiControls;
		SkiControlsSpeedReductionFactor = AvatarSO.AvatarControls.SkiControlsSpeedReductionFactor;
		SkiControlsMaxSpeedReduction = AvatarSO.AvatarControls.SkiControlsMaxSpeedReduction;
		SkiingSound.clip = GameModeManager.current.CurrentGameMode_SO.SlideSound;
		SkiingSound.volume = GameModeManager.current.CurrentGameMode_SO.SlideSoundVolume;
		// Lets the slide sound keep playing while AudioListener.pause is set.
		SkiingSound.ignoreListenerPause = true;
		
		// Replaces the field defaults with this avatar's values; the easing bands in
		// UpdateAvatarRotation are built from them.
		MinRotationOffset = AvatarSO.AvatarControls.MinRotationOffset;
		MaxAvatarDirectionAngle = AvatarSO.AvatarControls.MaxAvatarDirectionAngle;
		AvatarDirectionEASYING_Step = AvatarSO.AvatarControls.AvatarDirectionEASYING_Step;
		AvatarDirectionEASYING_Factor = AvatarSO.AvatarControls.AvatarDirectionEASYING_Factor;
		
		AvatarDirectionRotation.z = 0.0f;
		SkiRotationMultiplier = AvatarSO.AvatarControls.SkiRotationMultiplier;
		
		DoRotationBulletTime = GameModeManager.current.CurrentGameMode_SO.DoRotationBulletTime;
		RotationBulletTimeStep1 = GameModeManager.current.CurrentGameMode_SO.RotationBulletTimeStep1;
		RotationBulletTimeStep2 = GameModeManager.current.CurrentGameMode_SO.RotationBulletTimeStep2;
		
		TouchPanelManager.current.SetSlidingAngle (AvatarSO.AvatarControls.MaxAngleForScreenWidth);

		ResetAvatarMechanic ();
		
	}
	
	void ResetAvatarMechanic () {
		
		AvatarRotation_Y_Tween.Kill ();
		AvatarRotation_Z_Tween.Kill ();
		AvatarSkiControlSpeed_Tween.Kill ();
		AvatarDirectionRotation = AvatarDefaultRotation;
		DirectionRotationContainer.transform.localEulerAngles = AvatarDirectionRotation;
		// Also writes 0 into MainCylinderController's decrement, so speed loss from the last turn
		// doesn't carry over.
		ResetSkiControlsSystem();
	}
	
	
	float AbsoluteDirectionRotation;
	/// <summary>
	/// Applies one input step to both angles. The turn is z -= rotationAmount ×
	/// SkiRotationMultiplier × direction, clamped to ±MaxAvatarDirectionAngle; e.g. 5 × 2.9 × 1
	/// moves z from 0 to -14.5. When enabled, the yaw moves by rotationAmount × 2 the same way and
	/// clamps at ±20.
	/// </summary>
	void SetAvatarRotation (float rotationAmount, float direction) {
		
		AvatarDirectionRotation.z -= rotationAmount * SkiRotationMultiplier * direction;
		
		if (AvatarDirectionRotation.z > MaxAvatarDirectionAngle) {
			AvatarDirectionRotation.z = MaxAvatarDirectionAngle;
		}
		else if (AvatarDirectionRotation.z < -MaxAvatarDirectionAngle) {
			AvatarDirectionRotation.z = -MaxAvatarDirectionAngle;
		}
		
		// The magnitude drives both sound pitch and particle speed, so left and right turns sound
		// the same.
		AbsoluteDirectionRotation = Mathf.Abs (AvatarDirectionRotation.z);
		
		
		if (DoAvatar_Z_Rotation) {
			DirectionRotationContainer.transform.localEulerAngles = AvatarDirectionRotation;
		}
		
		// Pitch drops as the turn tightens: |z| = 40 gives 1 - 0.2 = 0.8.
		SkiingSound.pitch = 1.0f - (AbsoluteDirectionRotation * 0.005f);
		// Starts only when not already playing, so repeated input while turned doesn't restart the
		// clip. Particle speed is set only here; e.g. |z| = 50 gives 0.1 + 0.5 = 0.6.
		if (!SkiingSound.isPlaying && AbsoluteDirectionRotation > SlideSoundAngle && PlaySlideSound) {
			
			SkiingSound.Play ();
			SlideParticle.startSpeed = 0.1f+AbsoluteDirectionRotation * 0.01f;
			SlideParticle.Play ();
		}
		
		
		
		
		if (DoAvatar_Y_Rotation) {
			
			AvatarCurrentRotation.y -= rotationAmount * 2.0f * direction;
			
			// All three branches write the angle out; the clamp branches first pin it at the
			// limit.
			if (AvatarCurrentRotation.y > MaxAvatarrRotationAngle) {
				AvatarCurrentRotation.y = MaxAvatarrRotationAngle;
				AvatarGeometryContainer.transform.localEulerAngles = AvatarCurrentRotation;
			}
			else if (AvatarCurrentRotation.y < -MaxAvatarrRotationAngle) {
				AvatarCurrentRotation.y = -MaxAvatarrRotationAngle;
				AvatarGeometryContainer.transform.localEulerAngles = AvatarCurrentRotation;
			}
			else {
				
				AvatarGeometryContainer.transform.localEulerAngles = AvatarCurrentRotation;
			}
		}
		
		
	}
	
	float skiControlsInstantSpeed;
	float AvatarRotationOffsetFromDefault;
	float AvatarDirectionOffsetFromDefault;
	/// <summary>
	/// Per-frame return toward straight. The turn offset falls into bands: within
	/// ±MinRotationOffset it snaps to rest and bullet time stops; beyond MaxAvatarDirectionAngle ×
	/// AvatarDirectionEASYING_Step (40 × 0.4 = 16 by default) it eases with bullet-time step 1;
	/// between the two it eases with step 2. Example: z = 30 gives offset -30 &lt; -16, so z drops
	/// by SkiControlsCurve(30 / 40 = 0.75) and step 1 applies.
	/// </summary>
	void UpdateAvatarRotation () {
		
		// Returns only once both the turn and the yaw are back at rest.
		if (AvatarDirectionRotation == AvatarDefaultRotation && AvatarCurrentRotation == AvatarDefaultRotation) {
			return;
		}
		
		
		// The offset is rest minus current, so a positive z gives a negative offset, and the
		// branches for that case subtract from z.
		float OffsetFromDefault = AvatarDefaultRotation.z - AvatarDirectionRotation.z;
		AvatarDirectionOffsetFromDefault = OffsetFromDefault;
		
		if (OffsetFromDefault >= -MinRotationOffset && OffsetFromDefault <= MinRotationOffset) {


			// Assigning the exact rest vector lets the early return fire on later frames once the
			// yaw is also at rest.
			AvatarDirectionRotation = AvatarDefaultRotation;
			SlideParticle.Stop ();
			if (SkiingSound.isPlaying) {
				SkiingSound.Stop ();
			}
			if (DoRotationBulletTime) {
				InGameTimeScaleManager.current.StopBulletTime ();
			}

		} else if (OffsetFromDefault < -MaxAvatarDirectionAngle * AvatarDirectionEASYING_Step) {
			// The curve input is the turn as a fraction of the limit, so the easing speed depends
			// on how far out the turn is. For negative z the sign is flipped, so the same side of
			// the curve is read.
			AvatarDirectionRotation.z -= AvatarSO.AvatarControls.SkiControlsCurve.Evaluate (AvatarDirectionRotation.z / MaxAvatarDirectionAngle);
			if (DoRotationBulletTime) {
				InGameTimeScaleManager.current.SetBulletTime (RotationBulletTimeStep1,false);
			}

		} else if (OffsetFromDefault < -MinRotationOffset) {
			AvatarDirectionRotation.z -= AvatarSO.AvatarControls.SkiControlsCurve.Evaluate (AvatarDirectionRotation.z / MaxAvatarDirectionAngle);
			if (DoRotationBulletTime) {
				InGameTimeScaleManager.current.SetBulletTime (RotationBulletTimeStep2,false);
			}

		} else if (OffsetFromDefault > MaxAvatarDirectionAngle * AvatarDirectionEASYING_Step) {
			AvatarDirectionRotation.z += AvatarSO.AvatarControls.SkiControlsCurve.Evaluate (-AvatarDirectionRotation.z / MaxAvatarDirectionAngle) ;
			if (DoRotationBulletTime) {
				InGameTimeScaleManager.current.SetBulletTime (RotationBulletTimeStep1,false);
			}

		} else if (OffsetFromDefault > MinRotationOffset) {
			AvatarDirectionRotation.z += AvatarSO.AvatarControls.SkiControlsCurve.Evaluate (-AvatarDirectionRotation.z / MaxAvatarDirectionAngle);
			if (DoRotationBulletTime) {
				InGameTimeScaleManager.current.SetBulletTime (RotationBulletTimeStep2,false);
			}
		}
		
		// Ski speed loss follows the eased angle every frame.
		if (useSkiControls) {
			UpdateSkiControlsSpeed ();	
		}
		
		if (DoAvatar_Z_Rotation) {
			DirectionRotationContainer.transform.localEulerAngles = AvatarDirectionRotation;	
		}
		
		// Yaw uses the same dead zone without bullet time or the step split, and reads the curve
		// against MaxAvatarDirectionAngle rather than the yaw limit.
		if (DoAvatar_Y_Rotation) {

			float offsetFromDefault = AvatarDefaultRotation.y - AvatarCurrentRotation.y;
			AvatarRotationOffsetFromDefault = offsetFromDefault;

			if (offsetFromDefault >= -MinRotationOffset && offsetFromDefault <= MinRotationOffset) {

				AvatarCurrentRotation = AvatarDefaultRotation;
				AvatarGeometryContainer.transform.localEulerAngles = AvatarDefaultRotation;

			} else if (offsetFromDefault < MinRotationOffset) {
				AvatarCurrentRotation.y -= AvatarSO.AvatarControls.SkiControlsCurve.Evaluate (AvatarCurrentRotation.y / MaxAvatarDirectionAngle);
				AvatarGeometryContainer.transform.localEulerAngles = AvatarCurrentRotation;

			} else if (offsetFromDefault > MinRotationOffset) {
				AvatarCurrentRotation.y += AvatarSO.AvatarControls.SkiControlsCurve.Evaluate (-AvatarCurrentRotation.y / MaxAvatarDirectionAngle);
				AvatarGeometryContainer.transform.localEulerAngles = AvatarCurrentRotation;
			}
		}
		
	}
	
	Tween AvatarSkiControlSpeed_Tween;
	
	void SetSkiControlSpeed () {
		
	}
	
	void UnpdateSkiControlSpeed () {
		
	}
	
	
	void ResetSkiControlsSystem () {
		
		skiControlsInstantSpeed = 0.0f;
		
		MainCylinderController.current.skiControlsSpeedDecrement = skiControlsInstantSpeed;
		
	}
	
	
	/// <summary>
	/// Maps turn size to speed loss: the curve is read at |z| / MaxAvatarDirectionAngle, negated,
	/// then floored at SkiControlsMaxSpeedReduction. Example: z = -20 with a limit of 40 reads the
	/// curve at 0.5. A curve value of 0.3 gives -0.3, while 1.5 gives -1.5, which the default floor
	/// raises to -1.
	/// </summary>
	void UpdateSkiControlsSpeed () {

		skiControlsInstantSpeed = -AvatarSO.AvatarControls.SkiControlsSpeedReductionCurve.Evaluate(Mathf.Abs (AvatarDirectionRotation.z) / MaxAvatarDirectionAngle);

		if (skiControlsInstantSpeed < SkiControlsMaxSpeedReduction) {
			skiControlsInstantSpeed = SkiControlsMaxSpeedReduction;
		}

		MainCylinderController.current.skiControlsSpeedDecrement = skiControlsInstantSpeed;

	}

	/// <summary>
	/// Revival plays the explosion backward; the model is rebuilt when the rewind coroutine ends.
	/// </summary>
	public void ReviveAvatar () {
		
		Debug.Log ("REVIVE AVATAR HERE!!!");
		StartCoroutine (RollBackExplosion());
	}

	bool shoudBlink;
	bool isBlinking;
	/// <summary>
	/// Hides the model at once; sound, particles, engine stop and slow motion follow in the
	/// coroutine.
	/// </summary>
	public void ExplodeAvatar () {
		
		AvatarGeometryContainer.SetActive (false);
		
		StartCoroutine (ExplosionActions());
		
	}
	
	IEnumerator ExplosionActions () {
		
		// Each sound ignores listener pause and restarts from 0 at a random pitch, so repeated
		// explosions don't sound identical.
		ExplosionSound.ignoreListenerPause = true;
		ExplosionSound.time = 0.0f;
		ExplosionSound.pitch = Random.Range (1.0f, 1.2f);
		ExplosionSound.Play ();
		ExplosionSoundElectric.ignoreListenerPause = true;
		ExplosionSoundElectric.time = 0.0f;
		ExplosionSoundElectric.pitch = Random.Range (0.7f, 1.1f);
		ExplosionSoundElectric.Play ();
		ExplosionSoundElectric_2.ignoreListenerPause = true;
		ExplosionSoundElectric_2.time = 0.0f;
		ExplosionSoundElectric_2.pitch = Random.Range (0.7f, 1.1f);
		ExplosionSoundElectric_2.Play ();

		// Particles take the avatar's own colors: ColorA as the base and ColorB as the emission.
		ExplosionParticleMaterial.color = AvatarSO.ColorA;
		ExplosionParticleMaterial.SetColor ("_EmissionColor", AvatarSO.ColorB);
		// Stopped first because Unity only accepts a new randomSeed while the system isn't
		// playing; the fresh seed gives each explosion a different spray.
		ExplosionParticle.Stop ();
		ExplosionParticle.randomSeed = (uint)Random.Range (1, 1000000);
		ExplosionParticle.Play ();
		
		
		mAvatarEngineController.StopEngine ();

		// Slow motion for 0.6 real seconds. The realtime wait isn't stretched by the 0.15 scale,
		// and the scale is then set to 1, not to any earlier value.
		Time.timeScale = 0.15f;		
		yield return new WaitForSecondsRealtime (0.6f);
		Time.timeScale = 1.0f;
		
		yield return null;
	}
	
	
	IEnumerator RollBackExplosion () {
		
		float totalDuration = 1.0f;
		float playBackTime = 1.0f;
		
		// Clear, then jump the particles to their state at 1 s, the end of the burst, so the loop
		// below can step them back to 0.
		ExplosionParticle.Clear ();
		ExplosionParticle.Simulate (playBackTime);
		ExplosionParticle.Play ();

		ExplosionSound.ignoreListenerPause = true;
		ExplosionSound.time = playBackTime;
		// A negative pitch plays each clip backward from its start time, matching the rewinding
		// particles.
		ExplosionSound.pitch = -1.0f;
		ExplosionSound.Play ();
		ExplosionSoundElectric.ignoreListenerPause = true;
		ExplosionSoundElectric.time = 1.0f;
		ExplosionSoundElectric.pitch = -1.0f;
		ExplosionSoundElectric.Play ();
		ExplosionSoundElectric_2.ignoreListenerPause = true;
		ExplosionSoundElectric_2.time = 1.0f;
		ExplosionSoundElectric_2.pitch = -1.0f;
		ExplosionSoundElectric_2.Play ();

		GameCameraManager.current.EnergyDischargeShake (playBackTime);
		
		// Each pass re-simulates from scratch up to playBackTime, since Simulate restarts by
		// default, and lowers it by the frame time. The waits are scaled, so the rewind lasts
		// about 1 s of game time, e.g. around 60 passes at 60 fps.
		while (playBackTime > 0.0f) {
			ExplosionParticle.Simulate (playBackTime);
			playBackTime -= Time.deltaTime;
			totalDuration -= 0.015f;
			yield return new WaitForSeconds (0.01f);
		}
		
		// Show the start of the burst and stop; InitAvatar then rebuilds and re-shows the model.
		ExplosionParticle.Simulate (0.0f);
		ExplosionParticle.Stop ();

		InitAvatar ();
		HapticSystemInternalManager.current.DoFeedback (HapticFeedbacksInGameType.ImpactMedium);

		yield return null;
	}

	public void StartInvulnerableCycle () {
		
		Debug.Log ("StartInvulnerableCycle");
		
		// Clearing shoudBlink ends any running AvatarBlinkingCycle after its current pass, leaving
		// this cycle as the only one blinking.
		shoudBlink = false;
		
		StartCoroutine (InvulnerableCycleActions());
		
	}
	
	IEnumerator InvulnerableCycleActions () {
		
		GameSceneController.current.isInvulnerableToCollision = true;
		float currentTime = InvulnerableDuration;
		
		// Each pass hides the model for 0.25 s and shows it for 0.2 s. With the 1 s duration the
		// count runs 1.0, 0.55, 0.10, -0.35, so there are three passes and about 1.35 s of scaled
		// time.
		while (currentTime > 0.0f) {
			AvatarGeometryContainer.SetActive (false);
			yield return new WaitForSeconds (0.25f);
			AvatarGeometryContainer.SetActive (true);
			yield return new WaitForSeconds (0.2f);
			currentTime -= 0.45f;
		}
		
		GameSceneController.current.isInvulnerableToCollision = false;
		AvatarGeometryContainer.SetActive (true);
		HapticSystemInternalManager.current.DoFeedback (HapticFeedbacksInGameType.SelectionChange);
		
		// Restarts the engine that ExplosionActions stopped.
		mAvatarEngineController.PlayEngine ();
		
		yield return null;
	}
	
	public void AvatarBlinking () {
		
		Debug.Log ("BLINKING");
		shoudBlink = true;
		// isBlinking blocks a second coroutine, so repeated calls while blinking only keep
		// shoudBlink set.
		if (!isBlinking) {
			StartCoroutine (AvatarBlinkingCycle ());	
		}
	}
	
	IEnumerator AvatarBlinkingCycle () {
		
		isBlinking = true;
		
		// Blinks in 0.7 s periods until shoudBlink is cleared, which StartInvulnerableCycle does;
		// the model ends visible.
		while (shoudBlink) {
			AvatarGeometryContainer.SetActive (false);
			yield return new WaitForSeconds (0.35f);
			AvatarGeometryContainer.SetActive (true);
			yield return new WaitForSeconds (0.35f);
		}
		
		isBlinking = false;
		
		yield return null;
	}
	
	public void ShowElectricityEffect () {
		
		ElectricityEffect.Play ();
		// Kill the previous punch and restore the default scale first, so rapid hits don't start a
		// punch from an already distorted scale.
		AvatarAnimTween.Kill ();
		AvatarGeometryContainer.transform.localScale = AvatarDefaultGeometryScale;
		// Punch of 0.1 per axis over 0.2 s with 10 vibrations.
		AvatarAnimTween = AvatarGeometryContainer.transform.DOPunchScale (new Vector3 (0.1f, 0.1f, 0.1f), 0.2f, 10);
	}

	void StopElectricityEffect () {
		ElectricityEffect.Stop ();
	}

}
