/*
 * Switches the cube reflection keyword on shader materials to match the current game mode. When
 * the mode's asset disables reflection maps, or the device uses OpenGL ES 2, the keyword is turned
 * off on the mode's default and inverse materials and on the listed wireframe materials. Otherwise
 * it is turned on, and each of the two mode materials gets its cubemap. In both cases those two
 * materials are then passed to HelixColorManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class InGameReflectionMapManager : MonoBehaviour
{
    [SerializeField]
    List<Material> WireframeMaterialsWithRefMap_List;

    private void Start()
    {
        InitMe();
    }

    public void InitMe()
    {
        if ((GameModeManager.current.CurrentGameMode_SO.EnableReflectionMaps == false) || SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.OpenGLES2)
        {
            DisableReflectionMaps();
            DisableAllRefmapMaterialList();
        }
        else if (GameModeManager.current.CurrentGameMode_SO.EnableReflectionMaps == true)
        {
            EnableReflectionMaps();
            // The listed wireframe materials get the keyword back after a mode that turned it off.
            foreach (Material mMaterial in WireframeMaterialsWithRefMap_List)
            {
                mMaterial.EnableKeyword("V_WIRE_REFLECTION_CUBE_SIMPLE");
            }
            // The default and inverse materials each take their own cubemap from the same game
            // mode asset, in the "_Cube" texture slot.
            GameModeManager.current.CurrentGameMode_SO.RefMap_DefaultMaterial.SetTexture("_Cube", GameModeManager.current.CurrentGameMode_SO.RefMap_DefaultMaterialTexture);
            GameModeManager.current.CurrentGameMode_SO.RefMap_InverseMaterial.SetTexture("_Cube", GameModeManager.current.CurrentGameMode_SO.RefMap_InverseMaterialTexture);
        }

        //Should do this last to update the new refmap materials:
       HelixColorManager.current.SetHelixRefelctionMaterialsMaterials(GameModeManager.current.CurrentGameMode_SO.RefMap_DefaultMaterial, GameModeManager.current.CurrentGameMode_SO.RefMap_InverseMaterial);
    }

    void EnableReflectionMaps()
    {
        GameModeManager.current.CurrentGameMode_SO.RefMap_DefaultMaterial.EnableKeyword("V_WIRE_REFLECTION_CUBE_SIMPLE");
        GameModeManager.current.CurrentGameMode_SO.RefMap_InverseMaterial.EnableKeyword("V_WIRE_REFLECTION_CUBE_SIMPLE");
    }

    void DisableReflectionMaps()
    {
        GameModeManager.current.CurrentGameMode_SO.RefMap_DefaultMaterial.DisableKeyword("V_WIRE_REFLECTION_CUBE_SIMPLE");
        GameModeManager.current.CurrentGameMode_SO.RefMap_InverseMaterial.DisableKeyword("V_WIRE_REFLECTION_CUBE_SIMPLE");
    }

    /// <summary>
    /// A keyword change on a material asset affects every renderer that shares that material, not
    /// only this scene's objects.
    /// </summary>
    public void DisableAllRefmapMaterialList()
    {
        if(WireframeMaterialsWithRefMap_List.Count > 0)
        {
            foreach (Material mMaterial in WireframeMaterialsWithRefMap_List)
            {
                mMaterial.DisableKeyword("V_WIRE_REFLECTION_CUBE_SIMPLE");
            }
        }
    }
}
