/*
 * Tuning asset for avatar steering: curves for easing the turn back to rest and for speed loss by
 * turn size, plus angle limits, a dead zone and easing thresholds.
 */
using UnityEngine;

public class AvatarControlSettings_SO : ScriptableObject {

	[Header ("RULES SKICONTROLS:")]
	public AnimationCurve SkiControlsCurve;
	public AnimationCurve SkiControlsSpeedReductionCurve;
	public float MaxAngleForScreenWidth = 250.0f;
	public float SkiRotationMultiplier = 2.9f;
	public float SlideSoundAngle = 40.0f;
	
	public float SkiControlsSpeedReductionFactor = 0.075f;
	public float SkiControlsMaxSpeedReduction = -1.0f;
	
	public float MinRotationOffset = 2.0f;
	public float MaxAvatarDirectionAngle = 40.0f;
	public float AvatarDirectionEASYING_Step = 0.4f;
	public float AvatarDirectionEASYING_Factor = 0.5f;
}
