using UnityEngine;

// A scriptable object definition class has to inherit from ScriptableObject
public class LevelScriptableObject : ScriptableObject 
{
	public int MaxGemsInLevel = 0;

	public string LevelThumb;

	public int MusicStartSample =0;
	public string MusicName = "noMusicSettedUp_SetHere";

	/// <summary>
	/// The default of 1.3 applies unless the asset overrides it.
	/// </summary>
	public float ParallaxSpeedFactor = 1.3f;
}
