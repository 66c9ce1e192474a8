using UnityEngine;

using System.Collections.Generic;
using System.IO;


/// <summary>
/// Loads AssetBundles from StreamingAssets/LocalAssetBundles/Android and reuses any bundle Unity
/// already has loaded.
/// </summary>
public class AssetBundlesManager : MonoBehaviour {

	public static AssetBundlesManager current;


	string BundlesRootPath = "LocalAssetBundles";


	List<AssetBundle> LoadedAssets;

	void Awake(){ 
		current = this;

		LoadedAssets = new List<AssetBundle>(); //initializes loaded list

	}

	public AssetBundle GetBundle(string bundleName){
		
		// Checking what is already loaded first matters because loading the same bundle twice
		// makes LoadFromFile fail.
		AssetBundle mOutputBundle = GetBundleFromList (bundleName);
		
		if (mOutputBundle != null) {
			
			return mOutputBundle;
		}
		
		else if (LoadBundle (bundleName)) { //makes sure there are no duplicated loaded bundles ...AND TRIES TO LOAD

			mOutputBundle = GetBundleFromList (bundleName);//should be in list now!
			

			return mOutputBundle; //everything OK
		}
		
		Debug.Log ("ERROR LOADING BUNDLE!!!! name: " + bundleName);
		return null; //in case of errors
	}

	public AssetBundle GetBundleAsync(string bundleName){

		Debug.Log ("ERROR GetBundleAsync Not Yet WRITTEN!!!!!!!! name: " + bundleName);
		return null; //in case of errors

	}
	
	private AssetBundle GetBundleFromList(string bundleName){


		// Searches Unity's global set of loaded bundles, not LoadedAssets, so bundles loaded
		// elsewhere are found too.
		foreach (AssetBundle file in AssetBundle.GetAllLoadedAssetBundles()) {
			if (file.name == bundleName) {
				return file; //found it
			}
		}

		return null; //if not found in memory, return null and try to load

	}

	public void UnLoadBundle(string bundleName){

		foreach (AssetBundle file in AssetBundle.GetAllLoadedAssetBundles()) {
			if (file.name == bundleName) {

				// Unload(true) also destroys objects already created from the bundle, so any
				// references to them break.
				file.Unload (true); // unload all assets and bundle in memory....
				Debug.Log (" UnLoadBundle Bundle UNLOADED!!!! name: " + bundleName);
			}
		}		
	}
	
	/// <summary>
	/// Does not check what is already loaded, so calling it for a loaded bundle returns null.
	/// </summary>
	public AssetBundle LoadBundleDirect(string bundleName){


		
		// The platform folder is hard-coded, so other platforms resolve to the Android folder.
		string pathPlatform = "Android";
		string uri = System.IO.Path.Combine (Application.streamingAssetsPath, BundlesRootPath);
		uri = System.IO.Path.Combine (uri,pathPlatform);
		
		AssetBundle myLoadedAssetBundle = AssetBundle.LoadFromFile (System.IO.Path.Combine (uri, bundleName));

		if (myLoadedAssetBundle == null) {
			Debug.Log ("Failed to load AssetBundle!");
			
		} 


		
		return myLoadedAssetBundle;



	}
	
	bool LoadBundle(string bundleName){

		string pathPlatform = "Android";
		string uri = System.IO.Path.Combine (Application.streamingAssetsPath, BundlesRootPath);
		uri = System.IO.Path.Combine (uri,pathPlatform);

		



		AssetBundle myLoadedAssetBundle = AssetBundle.LoadFromFile (System.IO.Path.Combine (uri, bundleName));

		if (myLoadedAssetBundle == null) {

			Debug.Log ("Failed to load AssetBundle!");
			return false;
		} 

			// LoadedAssets only grows. UnLoadBundle never removes entries from it.
			LoadedAssets.Add(myLoadedAssetBundle);
		return true;

	}


}
