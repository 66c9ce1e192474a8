/*
 * Keeps a saved difficulty index and turns it into a speed offset written to
 * MainCylinderController.current.DifficultyBalanceSystemSpeed, where low values add speed and high
 * values take it away. Awake loads the index from PlayerPrefs and applies it.
 * UpdateDifficultyBalanceIndex, ResetDifficultyBalanceIndex and SetDynamicSpeedStep each change
 * the index or step and then apply again, so the speed follows every change. The index is saved
 * when the component is disabled and when the app pauses. MainCylinderController.current and
 * m_AppController.current must already exist when Awake runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DynamicDifficultyBalanceSystem : MonoBehaviour
{
//--GENERAL:

	public static DynamicDifficultyBalanceSystem current;

	/// <summary>
	/// Read only in non-release builds, where it forces the speed offset to zero after the computed
	/// value has been logged.
	/// </summary>
	[SerializeField] bool DEBUG_DisableBalanceSystem = false;

	string DataPrefixString = "DynamicDifficultyBalanceSystem_";
	
	/// <summary>
	/// Used when PlayerPrefs holds no saved value; 4 falls in the (2, 4] band, giving an offset of
	/// minus one step.
	/// </summary>
	float DifficultyBalanceIndex_Float = 4f;

	/// <summary>
	/// UpdateDifficultyBalanceIndex clamps the index to the range -9 to 15; LoadStatus does not
	/// clamp.
	/// </summary>
	float MaxDifficultyLevel = 15f;
	float MinDifficultyLevel = -9f;

	float SpeedReductionStep = 0.1f;
	float MaxSpedReduction = 0.6f;

	void Awake ()
	{
		current = this;
		
		InitMe ();
	}

	void InitMe ()
	{
		LoadStatus ();
		
		UpdateDifficultyFloat ();
	}

	void UpdateDifficultyFloat ()
	{
		// Bands map the index to a multiple of the step: up to -7 gives +2, up to -4 gives +1, up
		// to 2 gives 0, up to 4 gives -1, up to 7 gives -2, up to 11 gives -3, and up to 15 gives
		// -3.5. For example, index 5 with step 0.1 gives -0.2.
		if (DifficultyBalanceIndex_Float <= -7f)
		{
			MainCylinderController.current.DifficultyBalanceSystemSpeed = 2f*SpeedReductionStep;
		}
		else if (DifficultyBalanceIndex_Float > -7f && DifficultyBalanceIndex_Float <= -4)
		{
			MainCylinderController.current.DifficultyBalanceSystemSpeed = 1*SpeedReductionStep;
		}
		else if (DifficultyBalanceIndex_Float > -4 && DifficultyBalanceIndex_Float <= 2)
		{
			MainCylinderController.current.DifficultyBalanceSystemSpeed = 0f;
		}
		else if (DifficultyBalanceIndex_Float > 2 && DifficultyBalanceIndex_Float <= 4)
		{
			MainCylinderController.current.DifficultyBalanceSystemSpeed = -1*SpeedReductionStep;
		}
		else if (DifficultyBalanceIndex_Float > 4 && DifficultyBalanceIndex_Float <= 7)
		{
			MainCylinderController.current.DifficultyBalanceSystemSpeed = ( -2* SpeedReductionStep);
		}
		else if (DifficultyBalanceIndex_Float > 7 && DifficultyBalanceIndex_Float <= 11)
		{
			MainCylinderController.current.DifficultyBalanceSystemSpeed = -3*SpeedReductionStep;
		}
		else if (DifficultyBalanceIndex_Float > 11 && DifficultyBalanceIndex_Float <= MaxDifficultyLevel)
		{
			MainCylinderController.current.DifficultyBalanceSystemSpeed = -3.5f*SpeedReductionStep;
		}
		else 
		{
			// Reached for values above 15, such as an out-of-range loaded value, or for NaN; the
			// offset then falls back to zero.
			Debug.LogError("_ _ _ DynamicDifficultyBalanceSystem DifficultyBalanceIndex_FLOAT:" + DifficultyBalanceIndex_Float.ToString() + " NOT MANAGED....Handle here!" );
			
			MainCylinderController.current.DifficultyBalanceSystemSpeed = 0f;
		}
		
		if (!m_AppController.current.isReleaseVersion)
		{
			Debug.LogWarning("_ _ _ DynamicDifficultyBalanceSystem DifficultyBalanceIndex_Float:" + DifficultyBalanceIndex_Float.ToString() + " MainCylinderController.current.DifficultyBalanceSystemSpeed:" + MainCylinderController.current.DifficultyBalanceSystemSpeed.ToString() );
			
			if (DEBUG_DisableBalanceSystem)
			{
				MainCylinderController.current.DifficultyBalanceSystemSpeed = 0f;
			}
		}
	}

	public void SetDynamicSpeedStep(float GameModeSpeedStep, float MaxSpeedReduction)
	{
		SpeedReductionStep = GameModeSpeedStep;
		MaxSpedReduction = MaxSpeedReduction;
		
		UpdateDifficultyFloat();
	}

///DIFFICULTY BALANCING GENERAL

	public void UpdateDifficultyBalanceIndex(float step)
	{
		// Drops are halved while the index is at or below 1, so it sinks more slowly. For example,
		// index 1 with step -2 moves only to 0.
		if (DifficultyBalanceIndex_Float <= 1 && step < 0)
		{
			step /= 2;
		}
		
		DifficultyBalanceIndex_Float += step;
		
		if (DifficultyBalanceIndex_Float < MinDifficultyLevel)
		{
			DifficultyBalanceIndex_Float = MinDifficultyLevel;
		}
		
		if (DifficultyBalanceIndex_Float > MaxDifficultyLevel)
		{
			DifficultyBalanceIndex_Float = MaxDifficultyLevel;
		}
		
		UpdateDifficultyFloat();
	}

	public void ResetDifficultyBalanceIndex()
	{
		// Zero lies in the (-4, 2] band, so resetting removes any speed offset.
		DifficultyBalanceIndex_Float = 0f;
		
		UpdateDifficultyFloat();
	}

//--PLAYER STATUS AND PLAYER PREFS

	void LoadStatus ()
	{	
		// The current value is the default, so the first run keeps 4.
		DifficultyBalanceIndex_Float = PlayerPrefs.GetFloat(DataPrefixString + "DifficultyBalanceIndex_Float", DifficultyBalanceIndex_Float);
	}
	
	void SaveStatus ()
	{
		PlayerPrefs.SetFloat(DataPrefixString + "DifficultyBalanceIndex_Float", DifficultyBalanceIndex_Float);
	}		

	void OnDisable ()
	{
		SaveStatus();
	}

	/// <summary>
	/// Saves only when pausing, not when resuming.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			SaveStatus();
		}
	}
}
