/*
 * Chooses, when the object wakes, between two performance systems: dynamic resolution scaling or
 * dynamic quality. Awake routes through the Android routine, which always picks dynamic quality.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using I2.Loc;

public class InGameDeviceBasedQualitySystem : MonoBehaviour
{
	void Awake()
	{
		CheckAndSetAllQualitySettingsForThisDevice();
	}

	private void CheckAndSetAllQualitySettingsForThisDevice()
	{
		CheckAndSetAndroidDevices();
	}

	private void CheckAndSetIOSDevices()
	{
		if (SystemInfo.graphicsDeviceType == GraphicsDeviceType.OpenGLES2)
		{
			IntegratedDynamicResolutionSystem.current.DisableMe();
			DynamicQualitySystemManager.current.EnableMe();
		}
		else if (SystemInfo.graphicsDeviceType == GraphicsDeviceType.OpenGLES3)
		{
			IntegratedDynamicResolutionSystem.current.DisableMe();
			DynamicQualitySystemManager.current.EnableMe();
		}
		else
		{
			// DisableMe turns the component off and EnableMe does not turn it back on, so this
			// line is what lets its Update run again.
			IntegratedDynamicResolutionSystem.current.enabled = true;
			if (AppSettingsGeneralManager.current.currentQualitySetup == QualitySetUp.HighQuality)
			{
				// The six arguments are max width and height, min width and height, then starting
				// width and height; high quality starts at 0.9 and may scale between 0.5 and 1.
				IntegratedDynamicResolutionSystem.current.SetParameters(1f, 1f, 0.5f, 0.5f, 0.9f, 0.9f);
			}
			else if (AppSettingsGeneralManager.current.currentQualitySetup == QualitySetUp.BatterySaveQuality)
			{
				IntegratedDynamicResolutionSystem.current.SetParameters(0.7f, 0.7f, 0.5f, 0.5f, 0.7f, 0.7f);
			}
			else
			{
				IntegratedDynamicResolutionSystem.current.SetParameters(0.5f, 0.5f, 0.5f, 0.5f, 0.5f, 0.5f);
			}

			DynamicQualitySystemManager.current.DisableMe();
			IntegratedDynamicResolutionSystem.current.EnableMe();
		}

	}

	private void CheckAndSetAndroidDevices()
	{
		IntegratedDynamicResolutionSystem.current.DisableMe();
		DynamicQualitySystemManager.current.EnableMe();
	}
}
