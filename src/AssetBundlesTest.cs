/*
 * Loads one asset bundle straight from the streaming assets folder at start, reads a level
 * scriptable object from it and logs its gem count, returning early when loading fails.
 */
using UnityEngine;

public class AssetBundlesTest : MonoBehaviour {

	// Use this for initialization
	void Start () {

		AssetBundle myLoadedAssetBundle = AssetBundle.LoadFromFile (System.IO.Path.Combine (Application.streamingAssetsPath, "moonlevelsassets"));
		if (myLoadedAssetBundle == null) {
			Debug.Log ("Failed to load AssetBundle!");
			return;
		}


		LevelScriptableObject myObject = myLoadedAssetBundle.LoadAsset<LevelScriptableObject> ("Level_0_ScriptableObject");



		Debug.Log ("asdad ASSET BUNDLE TEST: " + myObject.MaxGemsInLevel.ToString ());
	}

}
