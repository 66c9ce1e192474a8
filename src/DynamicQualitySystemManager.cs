/*
 * Renders the main camera into one of three render textures sized at 70%, 55% or 40% of the
 * screen, shown through a RawImage, and switches between them as frame time changes. LateUpdate
 * keeps a running mean of real frame time. A coroutine started by InitMe compares that mean with
 * the target every DynamicCheckInterval seconds, steps down when frames run slow and steps back up
 * after a run of good checks. A drop below the lowest level hands over to the app-wide
 * LowestQuality setup. Nothing runs until EnableMe, and OnDisable restores the setup captured in
 * Awake.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;




public class DynamicQualitySystemManager : MonoBehaviour {

	public static DynamicQualitySystemManager current;

	/// <summary>
	/// Starts false, so Awake never calls InitMe; EnableMe starts everything.
	/// </summary>
	bool isEnabled = false;

	[SerializeField]
	RenderTexture GameTexture;
	RenderTexture GameTextureHigh, GameTextureStandard, GameTextureLow;
	[SerializeField]
	private Camera MainGameCamera;
	[SerializeField]
	private RawImage ImageToShowTexture;

	float msToleranceBeforeLowerQuality = 5f;
	float msToleranceBeforeHigherQuality = 5f;
	/// <summary>
	/// Example at 60 fps (0.01667 s expected): a drop triggers above 0.01917 s (about 52 fps), and
	/// a step up is allowed below 0.0175 s (about 57 fps). A check between the two changes nothing.
	/// </summary>
	float percentToleranceBeforeLowerQuality = 0.15f;
	float percentToleranceBeforeHigherQuality = 0.05f;

	int TextureWidth, TextureHeight;

	/// <summary>
	/// The app quality setup captured in Awake; restored by OnDisable and by a step up from High.
	/// </summary>
	QualitySetUp appQualitySetUp;

	[SerializeField]
	private bool HandleDeviceOrientation=true;
	[SerializeField]
	private bool DebugAverageFPS = false;
	[SerializeField]
	private Text averageFPS;

	float AverageExpectedFrameTime;
	float actualFrameTime, averageFrameTime;
	private int totalFrames;
	/// <summary>
	/// LateUpdate samples only while this is true; StartCalculation sets it and StopCalculation
	/// clears it.
	/// </summary>
	bool calculateAverage = false;
	float worstFrameTimeInInterval;
	int ExpectedReferenceFPS;

	//DYNAMIC CHECK: TIME IN SECS
	float ResizeResolutionLow = 0.4f, ResizeResolutionStandard=0.55f, ResizeResolutionHigh=0.7f, ResizeResolutionUltra = 1;
	float DynamicCheckInterval = 1.0f;
	
	/// <summary>
	/// Each drop subtracts 3, each good check without a step up adds 1, and a step up needs 0 or
	/// more. Example: after a drop to -3, three good checks bring it to 0 and the fourth steps up.
	/// </summary>
	int CanGoUpIndex = 0;
	float ActualResolutionMultiplier;
	/// <summary>
	/// The starting level chosen from the app setup in InitMe; steps up happen only while
	/// ActualQualityLevel differs from it.
	/// </summary>
	DynamicQualityLevel RequestedQualityLevel;
	DynamicQualityLevel ActualQualityLevel;

	ScreenOrientation currentScreenOrientation;

	//-----------------------------
	//-----------------------------
	//-----------------------------

	public void ResetAverageAndRestart (){
		if (isEnabled) {
			// Restarts the measurement after half a second, and only while enabled.
			Invoke ("StartCalculation", 0.5f);// to detect also if performance issue in gameplay are actually slow fps
		}
	}

	public void DisableMe(){
		isEnabled = false;
		StopCalculation ();
		StopAllCoroutines ();
		ImageToShowTexture.gameObject.SetActive (false);
	}
	public void EnableMe(){
		isEnabled = true;
		// The serialized texture is assigned first so that SetTexture in InitMe has a target
		// texture to release.
		MainGameCamera.targetTexture = GameTexture;
		ImageToShowTexture.gameObject.SetActive (true);
		InitMe ();
		ResetAverageAndRestart ();
	}

	void Awake (){
		current = this;

		// Requires AppSettingsGeneralManager.current to be set before this Awake runs.
		appQualitySetUp = AppSettingsGeneralManager.current.currentQualitySetup;

		if (isEnabled) {
			InitMe ();
		}
		// averageFPS must be assigned, since both branches use it.
		if (DebugAverageFPS) {
			averageFPS.gameObject.SetActive (true);
		} else {
			averageFPS.gameObject.SetActive (false);
		}
	}

	void Start (){
	}

	void InitMe (){
		currentScreenOrientation = Screen.orientation;
		// The expected FPS starts at the app's target frame rate; SetQualityLevel later replaces
		// it with 60, 50 or 30.
		ExpectedReferenceFPS = Application.targetFrameRate;
		CanGoUpIndex = 0;


		// Maps the app setup to a starting level; SetTexture then overwrites the multiplier set
		// here with the one for that level.
		switch (AppSettingsGeneralManager.current.currentQualitySetup) {
		case QualitySetUp.HighQuality:
			ActualResolutionMultiplier = ResizeResolutionUltra;
			RequestedQualityLevel = DynamicQualityLevel.High;
			ActualQualityLevel = RequestedQualityLevel;
			break;

		case QualitySetUp.BatterySaveQuality:
			ActualResolutionMultiplier = ResizeResolutionStandard;
			RequestedQualityLevel = DynamicQualityLevel.Normal;
			ActualQualityLevel = RequestedQualityLevel;
			break;

		case QualitySetUp.LowestQuality:
			ActualResolutionMultiplier = ResizeResolutionLow;
			RequestedQualityLevel = DynamicQualityLevel.Low;
			ActualQualityLevel = RequestedQualityLevel;
			break;

		default:
			ActualResolutionMultiplier = 0.5f;
			RequestedQualityLevel = DynamicQualityLevel.Normal;
			ActualQualityLevel = RequestedQualityLevel;
			break;
		}

		GenerateGameTextures ();
		SetTexture (); 
		// Started on each InitMe call; DisableMe and OnDisable stop it with StopAllCoroutines.
		StartCoroutine (DecideAndSetResolutionCycle());
	}

	/// <summary>
	/// Rebuilt whenever the orientation changes, so that width and height follow the screen. Older
	/// textures are destroyed here.
	/// </summary>
	void GenerateGameTextures(){
		// Only GameTextureHigh is checked because the three are always created together below.
		if (GameTextureHigh != null) { Destroy (GameTextureHigh); Destroy (GameTextureStandard); Destroy (GameTextureLow); }
		//--High
		int textureWidth = (int)(Screen.width * ResizeResolutionHigh);
		int textureHeight = (int)(Screen.height * ResizeResolutionHigh);

		GameTextureHigh = new RenderTexture (textureWidth, textureHeight, 16);
		GameTextureHigh.Create ();
		//--Standard
		textureWidth = (int)(Screen.width * ResizeResolutionStandard);
		textureHeight = (int)(Screen.height * ResizeResolutionStandard);

		GameTextureStandard = new RenderTexture (textureWidth, textureHeight, 16);
		GameTextureStandard.Create ();
		//--Low
		textureWidth = (int)(Screen.width * ResizeResolutionLow);
		textureHeight = (int)(Screen.height * ResizeResolutionLow);

		GameTextureLow = new RenderTexture (textureWidth, textureHeight, 16);
		GameTextureLow.Create ();

	}

	void SetTexture(){
		// Frees the current target's GPU memory before switching; the texture object itself is
		// kept for later reuse.
		MainGameCamera.targetTexture.Release();
		switch (ActualQualityLevel) {
		case 	DynamicQualityLevel.High:
			ActualResolutionMultiplier = ResizeResolutionHigh;
			MainGameCamera.targetTexture = GameTextureHigh;
			ImageToShowTexture.texture = GameTextureHigh;
			break;

		case DynamicQualityLevel.Normal:
			ActualResolutionMultiplier = ResizeResolutionStandard;
			MainGameCamera.targetTexture = GameTextureStandard;
			ImageToShowTexture.texture = GameTextureStandard;
			break;

		case DynamicQualityLevel.Low:
			ActualResolutionMultiplier = ResizeResolutionLow;
			MainGameCamera.targetTexture = GameTextureLow;
			ImageToShowTexture.texture = GameTextureLow;
			break;
		}
	}

	//TEST Button------------------------
	public void ButtoLowRes(){
		TextureWidth = Screen.width/4;
		TextureHeight = Screen.height/4;
		SetTexture ();
	}
	public void ButtonHighRes(){
		TextureWidth = Screen.width/2;
		TextureHeight = Screen.height/2;
		SetTexture ();
	}
	public void ButtonCheckResolution(){
		DecideAndSetResolution();
	}
	//----------------------

	IEnumerator DecideAndSetResolutionCycle(){
		while (true) {
			// An orientation change swaps screen width and height, so all three textures are
			// rebuilt at the new size before the next decision.
			if (HandleDeviceOrientation&&currentScreenOrientation!=Screen.orientation) {//IF CHANGED: JUST REGENERATE THEM
				currentScreenOrientation = Screen.orientation;
				GenerateGameTextures ();
				SetTexture ();
			}
			DecideAndSetResolution();

			// DynamicCheckInterval is read on each loop, so a new interval from SetQualityLevel
			// applies from the next wait.
			yield return new WaitForSeconds (DynamicCheckInterval);//TIMING CONFIG
		}
	}

	void LateUpdate(){
		if (calculateAverage) {
			// Real frame time, not scaled game time, so a timeScale of 0 does not divide by zero.
			actualFrameTime = Time.unscaledDeltaTime;

			totalFrames++;

			// Incremental mean: the first sample replaces the seed because totalFrames is then 1.
			// Example: frames of 0.02 s then 0.01 s give averages of 0.02 and then 0.015.
			averageFrameTime += (actualFrameTime - averageFrameTime) / totalFrames;
			if (worstFrameTimeInInterval < actualFrameTime) {
				worstFrameTimeInInterval = actualFrameTime;
			}

			if (DebugAverageFPS) {
				// The debug text shows reciprocals, so these values read as frames per second.
				averageFPS.text = " ExpectedFrameTime: " + (1 / AverageExpectedFrameTime).ToString()
					+ "\n averageFrameTime: " + (1 / averageFrameTime).ToString()
					+ "\n ActualFrameTime: " + (1 / actualFrameTime).ToString() 
					+ "\n ActualQualityLelvel: " + ActualQualityLevel 
					+ "\n RequestedQualityLevel: " + RequestedQualityLevel 
					+ "\n OffsetToLow: " + (1 / AverageExpectedFrameTime - (1 / AverageExpectedFrameTime * percentToleranceBeforeLowerQuality)) 
					+ "\n OffsetToHigh: " + (1 / AverageExpectedFrameTime + (1 / AverageExpectedFrameTime * percentToleranceBeforeHigherQuality)) 
					+ "\n WorsetFrameInInterval: " + (1 / worstFrameTimeInInterval);
			}
		}
	}

	void DecideAndSetResolution(){
		// Example at 50 fps expected (0.02 s): an average above 0.023 s steps down, and one below
		// 0.021 s counts as a good check.
		if (averageFrameTime > (AverageExpectedFrameTime + (AverageExpectedFrameTime * percentToleranceBeforeLowerQuality))) {
			//lower resolution: required resolution can be affected by rendering time and time spent to handle the render texture
			UpdateQuality(true);
			CanGoUpIndex-=3;
		} else if (averageFrameTime < (AverageExpectedFrameTime + (AverageExpectedFrameTime * percentToleranceBeforeHigherQuality))) {
			//can improve resolution
			if (ActualQualityLevel != RequestedQualityLevel && CanGoUpIndex >= 0) {
				UpdateQuality (false);
				CanGoUpIndex = 0;
			} else {
				CanGoUpIndex++;
			}
		}
	}

	void UpdateQuality(bool lower){
		switch (ActualQualityLevel) {

		case DynamicQualityLevel.High:
			if (lower) {
				SetQualityLevel (DynamicQualityLevel.Normal);
			} else {
				// A step up from High only returns the app setup to the one captured in Awake, and
				// only if it has changed.
				if(AppSettingsGeneralManager.current.currentQualitySetup!= appQualitySetUp)
					AppSettingsGeneralManager.current.SetQualitySetUp(appQualitySetUp, HandleDeviceOrientation);//return to user selectd high quality
				//else ignore already at higher level of selected by user Ultra!
			}
			break;


		case DynamicQualityLevel.Normal:
			if (lower) {
				SetQualityLevel (DynamicQualityLevel.Low);
			} else {
				SetQualityLevel (DynamicQualityLevel.High);
			}
			break;

		case DynamicQualityLevel.Low:
			if (lower) {
				// A drop below Low switches the whole app to LowestQuality instead of changing
				// level here.
				AppSettingsGeneralManager.current.SetQualitySetUp(QualitySetUp.LowestQuality, HandleDeviceOrientation);//switch to lowest app quality and stops this
			} else {
				SetQualityLevel (DynamicQualityLevel.Normal);
			}
			break;
		}
	}

	/// <summary>
	/// Each level sets its own target FPS and check interval: High is 60 fps every 3 s, Normal 50
	/// fps every 5 s, Low 30 fps every 6 s.
	/// </summary>
	void SetQualityLevel (DynamicQualityLevel newQualityLevel){
		switch (newQualityLevel) {
		case DynamicQualityLevel.High:
			ActualQualityLevel = DynamicQualityLevel.High;
			ExpectedReferenceFPS = 60;
			DynamicCheckInterval = 3f;
			break;

		case DynamicQualityLevel.Normal:
			ActualQualityLevel = DynamicQualityLevel.Normal;
			ExpectedReferenceFPS = 50;
			DynamicCheckInterval = 5f;
			break;

		case DynamicQualityLevel.Low:
			ActualQualityLevel = DynamicQualityLevel.Low;
			ExpectedReferenceFPS = 30;
			DynamicCheckInterval = 6f;
			break;

		default :
			ActualQualityLevel = DynamicQualityLevel.Normal;
			ExpectedReferenceFPS = 50;
			DynamicCheckInterval = 5f;
			break;
		}
		SetTexture ();
		//reset the Average Calculation of the FrameTime
		StopCalculation ();
		StartCalculation ();
	}

	void StartCalculation(){
		//single reference based FrameTime
		AverageExpectedFrameTime = 1.0f / ExpectedReferenceFPS;
		actualFrameTime = 1;
		averageFrameTime = AverageExpectedFrameTime;
		totalFrames = 0;
		calculateAverage = true;
		// The worst frame is reset only here and is used only in the debug text.
		worstFrameTimeInInterval = 0;
	}

	void StopCalculation(){
		calculateAverage = false;
	}


	void OnDisable() {
		StopAllCoroutines ();
		// Restores the app quality setup captured in Awake, with orientation handling forced on.
		AppSettingsGeneralManager.current.SetQualitySetUp(appQualitySetUp, true);
	}

	void OnDestroy() {
		// Frees the three generated textures; the serialized GameTexture is not destroyed here.
		Destroy (GameTextureHigh); Destroy (GameTextureStandard); Destroy (GameTextureLow);
	}
}
