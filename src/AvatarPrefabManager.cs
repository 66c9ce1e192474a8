/*
 * Writes the given texture and tint onto the passed-in material itself.
 */
using UnityEngine;

public class AvatarPrefabManager : MonoBehaviour {

	public void InitME (Material material, Texture tex, Color tint ) {
		
		material.mainTexture = tex;
		material.color = tint;

	}

}
