using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Debug readout of smoothed frame time. The averageFps field actually holds a mean frame time in
/// seconds, not frames per second.
/// </summary>
public class FPSManager : MonoBehaviour {

	[SerializeField]
	private Text averageFPS;

	float singleFrameExpectedTime;
	float actualFrameTime, averageFps;
	private int totalFrames;
	bool calculateAverage = false;


	void Start(){
		Debug.Log ("FPSManager singleFrameExpectedTime:" + singleFrameExpectedTime);
		// Waits three seconds so startup hitches are left out of the average.
		Invoke ("StartCalculation", 3);
	}

	void LateUpdate(){
		if (calculateAverage) {
			actualFrameTime = Time.smoothDeltaTime;

			totalFrames++;

			averageFps += (actualFrameTime - averageFps) / totalFrames;

			averageFPS.text = "average fps: " + (averageFps).ToString() + "\n ActualFrameTime: " + actualFrameTime.ToString();
			Debug.Log ("FPSManager ActualFrameTime:" + actualFrameTime + " average fps: " + averageFps + "expected frameTime: " + singleFrameExpectedTime);
		}
	}

	public void StartCalculation(){
		// If targetFrameRate is -1, this value is negative. It is only logged.
		singleFrameExpectedTime = 1.0f / Application.targetFrameRate;

		actualFrameTime = 0;
		averageFps = 0;
		totalFrames = 0;
		calculateAverage = true;
	}

	public void StopCalculation(){
		calculateAverage = false;
	}
}
