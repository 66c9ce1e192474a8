using UnityEngine;
using UnityEngine.UI;

using UnityEngine.AI;

/// <summary>
/// This scripts controls resolution scaling based on the average GPU
///  frame time (Scalable Buffer) to increase performance
/// </summary>
public class IntegratedDynamicResolutionSystem : MonoBehaviour
{

	// Singleton
	public static IntegratedDynamicResolutionSystem current;

	[SerializeField]
	private bool ShowDEBUGInfo;
	/// <summary>
	/// Update does nothing until EnableMe sets this.
	/// </summary>
	private bool isDynamicResEnabled;

	// fps stuff
	private float msToleranceBeforeLowerQuality = 5.0f;
	private float msToleranceBeforeHigherQuality = 5.0f;
	private float percentToleranceBeforeLowerQuality = 0.15f; // 15% default
	private float percentToleranceBeforeHigherQuality = 0.05f; // 5% default

	private float AverageExpectedFrameTime;
	private float actualFrameTime;
	private float averageFrameTime;
	private int totalFrames;
	private float worstFrameTimeInInterval;

	/// <summary>
	/// 1000 / 55 gives about 18.18 ms. This is the expected frame time that the average GPU time is
	/// compared against.
	/// </summary>
	private int ExpectedReferenceFPS = 55;
	/// <summary>
	/// GPU times from this many frames are summed before each decision. So the scale changes at
	/// most once per interval, and by one increment.
	/// </summary>
	private int FramesIntervalToCheckResolution = 100;

	// GUI
	public Text screenText;

	private uint m_frameCount;
	/// <summary>
	/// Only the newest timing, at index 0, is read.
	/// </summary>
	private const uint kNumFrameTimings = 2;
	private FrameTiming[] frameTimings = new FrameTiming[3];
	private double m_gpuFrameTime;
	private double m_cpuFrameTime;

	public float maxResolutionWidthScale = 1.0f;
	public float maxResolutionHeightScale = 1.0f;
	public float minResolutionWidthScale = 0.5f;
	public float minResolutionHeightScale = 0.5f;
	public float scaleWidthIncrement = 0.1f;
	public float scaleHeightIncrement = 0.1f;
	private float m_widthScale = 1.0f;
	private float m_heightScale = 1.0f;


	// Compute the AVERAGE OF FRAME TIMES
	private double totalTimeInAverage;
	private int totalFramesInAvarage;
	private double CalculatedAverage;








	void Awake()
	{
		current = this;

		// The debug text shows only when the flag is set and this is not a release build.
		if (ShowDEBUGInfo && !m_AppController.current.isReleaseVersion)
		{ screenText.gameObject.SetActive(true); }
		else
		{ screenText.gameObject.SetActive(false); }
	}



	/// <summary>
	/// Sets enabled to false, and EnableMe does not set it back. After this, Update stays off until
	/// enabled is set to true some other way.
	/// </summary>
	public void DisableMe()
	{
		isDynamicResEnabled = false;
		screenText.gameObject.SetActive(false);
		this.enabled = false;
	}

	public void EnableMe()
	{
		if (ShowDEBUGInfo && !m_AppController.current.isReleaseVersion)
		{ screenText.gameObject.SetActive(true); }
		else
		{ screenText.gameObject.SetActive(false); }

		isDynamicResEnabled = true;
		InitCalculation();
	}

	/// <summary>
	/// The start scale is clamped only to the minimum, and the buffers are resized at once. For
	/// example, (1, 1, 0.5, 0.5, 0.9, 0.9) starts rendering at 90% in each axis.
	/// </summary>
	public void SetParameters(float MaxWidthScale, float MaxHeightScale,
							float MinWidthScale, float MinHeightScale,
							float StartWidthScale, float StartHeightScale)
	{
		maxResolutionWidthScale = MaxWidthScale;
		maxResolutionHeightScale = MaxHeightScale;
		minResolutionWidthScale = MinWidthScale;
		minResolutionHeightScale = MinHeightScale;

		m_widthScale = Mathf.Max(minResolutionWidthScale, StartWidthScale);
		m_heightScale = Mathf.Max(minResolutionHeightScale, StartHeightScale);
		ScalableBufferManager.ResizeBuffers(m_widthScale, m_heightScale);
	}

	void Start()
	{
		if (ShowDEBUGInfo && !m_AppController.current.isReleaseVersion)
		{
			// The rendered size is the scale factor times the screen size, rounded up. For
			// example, 0.9 × 1080 gives 972.
			var newWidth = (int)Mathf.Ceil(ScalableBufferManager.widthScaleFactor * Screen.currentResolution.width);
			var newHeight = (int)Mathf.Ceil(ScalableBufferManager.heightScaleFactor * Screen.currentResolution.height);
			screenText.text = string.Format("Scale: {0:F3}x{1:F3}\nResolution: {2}x{3}\n",
				m_widthScale, m_heightScale, newWidth, newHeight);
		}
	}

	void Update()
	{
		if (!isDynamicResEnabled)
		{ return; }

		DetermineResolution();

		if (ShowDEBUGInfo && !m_AppController.current.isReleaseVersion)
		{
			var newWidth = (int)Mathf.Ceil(ScalableBufferManager.widthScaleFactor * Screen.currentResolution.width);
			var newHeight = (int)Mathf.Ceil(ScalableBufferManager.heightScaleFactor * Screen.currentResolution.height);
			screenText.text = string.Format("Scale: {0:F3}x{1:F3}\nResolution: {2}x{3}\nScaleFactor: {4:F3}x{5:F3}\nGPU: {6:F3} CPU: {7:F3}\nAverageTime: {8:F3}\nAverageExpectedFrameTime: {9:F3}",
				   m_widthScale, m_heightScale, newWidth, newHeight,
				   ScalableBufferManager.widthScaleFactor, ScalableBufferManager.heightScaleFactor,
				   m_gpuFrameTime, m_cpuFrameTime, CalculatedAverage, AverageExpectedFrameTime);
		}
	}

	private void DetermineResolution()
	{
		// The first two frames only count up, because no timing data exists yet.
		m_frameCount++;

		// We don't have frame timing data until
		// - Two frames after enabling frame timing stats in project settings
		// - Or after 2 frames with the stats enabled
		if (m_frameCount <= 2)
		{
			return;
		}

		// Get the timing for the last two frames on the GPU
		FrameTimingManager.CaptureFrameTimings();
		uint numTimings = FrameTimingManager.GetLatestTimings(kNumFrameTimings, frameTimings);

		// Handle getting no results from latest timings (GPU may not be done yet)
		if (numTimings < kNumFrameTimings)
		{
			if (ShowDEBUGInfo && !m_AppController.current.isReleaseVersion)
			{
				Debug.LogFormat("Skipping frame {0}, didn't get enough frame timings.", m_frameCount);
			}

			return;
		}

		// Calculate the AVERAGE of the last frames
		UpdateAverageData();

		// GPU and CPU frame times from FrameTiming are in milliseconds, the same unit as
		// AverageExpectedFrameTime.
		m_gpuFrameTime = frameTimings[0].gpuFrameTime;
		m_cpuFrameTime = frameTimings[0].cpuFrameTime;

		// * AVERAGE of the last frames
		if (totalFramesInAvarage < FramesIntervalToCheckResolution)
		{
			// The sum is reset only inside CalculateAverageTime, so the count here always reaches
			// the interval before any decision is made.
			return;
		}

		// Get the previous value of m_widthScale and m_heightScale
		var previousWidthScale = m_widthScale;
		var previousHeightScale = m_heightScale;

		// Resize buffer only if necessary
		if (CalculateAverageTime() > AverageExpectedFrameTime) // Resize the Scale DOWN because the fps is low
		{
			// Example: an average of 20 ms is above 18.18 ms, so the scale drops from 0.9 to 0.8.
			// It never goes below the minimum.
			m_heightScale = Mathf.Max(minResolutionHeightScale, m_heightScale - scaleHeightIncrement);
			m_widthScale = Mathf.Max(minResolutionWidthScale, m_widthScale - scaleWidthIncrement);
		}
		else // Resize the Scale UP because the fps is high enough
		{
			m_heightScale = Mathf.Min(maxResolutionHeightScale, m_heightScale + scaleHeightIncrement);
			m_widthScale = Mathf.Min(maxResolutionWidthScale, m_widthScale + scaleWidthIncrement);
		}

		// Resize buffer only if they are different
		if (m_widthScale != previousWidthScale || m_heightScale != previousHeightScale)
		{
			ScalableBufferManager.ResizeBuffers(m_widthScale, m_heightScale);
		}
	}

	//Start the averages
	private void InitCalculation()
	{
		//Let's calculate the expected frame time (just one time!)
		// (1 seg / 55 FPS) = 0.018181817084360123 secs
		// * 1000 = converted into ms = 18.181817084360123 ms - for 55 FPS (just an example of a frame rate)
		AverageExpectedFrameTime = 1f / ExpectedReferenceFPS * 1000f;

		actualFrameTime = 1f;
		averageFrameTime = AverageExpectedFrameTime;
		totalFrames = 0;
		worstFrameTimeInInterval = 0f;
	}

	private void UpdateAverageData() // * AVERAGE of the last frames
	{
		// Sum the times until we have reached the number of FramesIntervalToCheckResolution
		totalTimeInAverage += frameTimings[0].gpuFrameTime;

		// Keep track of the total
		totalFramesInAvarage++;
	}

	private void ResetTotalAverage()
	{
		totalTimeInAverage = 0;
		totalFramesInAvarage = 0;
	}

	/// <summary>
	/// Clears the sums, so call it once per decision. The frame count is at least the interval
	/// here, so it never divides by zero.
	/// </summary>
	private double CalculateAverageTime()
	{
		//Update the time
		CalculatedAverage = totalTimeInAverage / totalFramesInAvarage;

		// Reset the totalTimeInAverageGPU for the next average
		ResetTotalAverage();

		return CalculatedAverage;
	}
}
