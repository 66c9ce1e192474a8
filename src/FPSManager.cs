using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Debug readout of smoothed frame time. The "average fps" it shows is actually a mean frame time in
/// seconds, not frames per second.
/// </summary>
public class FPSManager : MonoBehaviour {

	[SerializeField]
	private Text averageFPS;

	float singleFrameExpectedTime;
	float actualFrameTime, averageFrameTime;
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

			averageFrameTime += (actualFrameTime - averageFrameTime) / totalFrames;

			averageFPS.text = "average fps: " + (averageFrameTime).ToString() + "\n ActualFrameTime: " + actualFrameTime.ToString();
			Debug.Log ("FPSManager ActualFrameTime:" + actualFrameTime + " average fps: " + averageFrameTime + "expected frameTime: " + singleFrameExpectedTime);
		}
	}

	public void StartCalculation(){
		// If targetFrameRate is -1, this value is negative. It is only logged.
		singleFrameExpectedTime = 1.0f / Application.targetFrameRate;

		actualFrameTime = 0;
		averageFrameTime = 0;
		totalFrames = 0;
		calculateAverage = true;
	}

	public void StopCalculation(){
		calculateAverage = false;
	}
}
