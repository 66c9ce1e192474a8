using UnityEngine;
using DG.Tweening;

public class AvatarStartPrefabManager : MonoBehaviour {

	Tween OpenPortalAction;

	Vector3 DefaultPortalLocalScale;

	float AppearenceDuration = 1.1f;

	// Use this for initialization
	void Start () {
		DefaultPortalLocalScale = this.gameObject.transform.localScale;

		RingAppearingActions ();

	
	}


	void RingAppearingActions(){

		// The first punch is after 0.4 s, then one every 2.3 s. The 3 s punch duration is longer
		// than that period, so each punch cuts the previous one short.
		this.InvokeRepeating ("GameStartActions", 0.4f, 2.3f);
	}


	public void GameStartActions(){



		// Punch vectors are relative offsets: 0.03 adds to the current scale, and each tween
		// returns the scale to where it started.
		OpenPortalAction.Kill();
		this.gameObject.transform.localScale = DefaultPortalLocalScale;
		OpenPortalAction = this.gameObject.transform.DOPunchScale(new Vector3(0.03f,0.03f,0.03f),3,5,0.3f);

	}


}
