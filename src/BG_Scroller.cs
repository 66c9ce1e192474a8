using UnityEngine;

public class BG_Scroller : MonoBehaviour {

	public float scrollSpeed;
	public float tileSizeZ;

	private Vector3 startPosition;
	private float incrementPosition= 0 ;

	// Use this for initialization
	void Start () {

		startPosition = transform.position;
	
		// Overwrites the Inspector value: the wrap length is the object's x scale.
		tileSizeZ = this.gameObject.transform.localScale.x; //before was .z because bg was squashed

	}
	

	void Update () {

		// The modulo keeps the offset in [0, tileSizeZ). For example, size 10 and a running total
		// of 10.5 gives 0.5. A size of 0 gives NaN.
		incrementPosition = (incrementPosition + scrollSpeed * Time.deltaTime) % tileSizeZ;

		transform.position = startPosition + Vector3.left * incrementPosition; // just scroll along redux x factor

	
	}

	public void ResetBG(){

		transform.position = startPosition;
		incrementPosition = 0;
		// Setting the speed to zero stops scrolling until someone sets scrollSpeed again.
		scrollSpeed = 0;
	}
}
