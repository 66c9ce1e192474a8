/*
 * Drives a LineRenderer as a lagging trail. Point 0 is pinned to this object every frame, and each
 * later point SmoothDamps toward the point before it, pushed out by offset along the chosen local
 * axis. Awake sizes the arrays and lays the points out in a straight line; InitTrail restyles the
 * trail.
 */
using UnityEngine;

public class ManualTrail : MonoBehaviour {

	public enum LocalDirections {
		XAxis,
		YAxis,
		ZAxis
	}

	public int trailResolution;

	LineRenderer lineRenderer;
	Vector3[] lineSegmentPositions;
	Vector3[] lineSegmentVelocities;
	public float offset;
	Vector3 facingDirection;
	public LocalDirections localDirectionToUse;
	public float lagTime;

	void Awake(){
		
		// Renderer.material gives this renderer its own material instance, so the tint set in
		// InitTrail stays on this trail.
		TrailMaterial = this.GetComponent <Renderer> ().material;
		lineRenderer = this.GetComponent<LineRenderer>();
		lineRenderer.SetVertexCount(trailResolution);
		lineSegmentPositions = new Vector3[trailResolution];
		lineSegmentVelocities = new Vector3[trailResolution];
		facingDirection = GetDirection();
		
		// Example: offset 0.1 and resolution 4 place points at 0, 0.1, 0.2 and 0.3 along the
		// facing axis.
		for(int i = 0; i < lineSegmentPositions.Length; i++){
			
			lineSegmentPositions[i] = new Vector3();
			lineSegmentVelocities[i] = new Vector3();
			
			if (i == 0) {
				lineSegmentPositions[i] = transform.position;
			}else{
				lineSegmentPositions[i] = transform.position + facingDirection * (offset * i);
			}
			
		}
	}
	
	Material TrailMaterial;
	public void InitTrail (Gradient TrailGradient, AnimationCurve aCurve, Color MaterialColor) {
		
		lineRenderer.colorGradient = TrailGradient;
		lineRenderer.widthCurve = aCurve;
		
		TrailMaterial.SetColor("_TintColor", MaterialColor);
		
	}
	
	void Update(){
		facingDirection = GetDirection();
		
		for (int i = 0; i < lineSegmentPositions.Length; i++) {
			
			if (i == 0) {
				lineSegmentPositions[i] = transform.position;
			}else{
				// Each point keeps its own velocity, which SmoothDamp updates by ref; lagTime sets
				// roughly how long a point takes to catch up, so a larger value gives a longer,
				// looser trail.
				lineSegmentPositions[i] = Vector3.SmoothDamp(lineSegmentPositions[i], lineSegmentPositions[i-1] + facingDirection * offset, ref lineSegmentVelocities[i], lagTime);
			}
			
			lineRenderer.SetPosition(i, lineSegmentPositions[i]);
		}
	}
	
	private Vector3 GetDirection(){
		
		switch (localDirectionToUse) {
			
		case LocalDirections.XAxis:
			return transform.right;
			
		case LocalDirections.YAxis:
			return transform.up;
			
		case LocalDirections.ZAxis:
			return transform.forward;
		}
		
		// Reached only if the enum holds a value outside the three axes; the zero direction then
		// pulls every point onto point 0.
		Debug.LogError("The variable 'localDirectionToUse' on the 'ManualTrail' script, located on object " + this.name +", was somehow invalid. Please investigate!");

		return Vector3.zero;

	}
}
