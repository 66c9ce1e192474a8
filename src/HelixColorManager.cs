/*
 * Keeps the pipe, obstacle, reflection and background materials, plus the camera background,
 * matched to one HelixColorObject palette. Awake publishes the instance through the static current
 * field, turns on fallback pipe colors on OpenGL ES 2 devices and sets the gradient property
 * names. SetMaterials and SetHelixRefelctionMaterialsMaterials must supply the four unserialized
 * materials before any palette is applied. InitColors and SetHelixColors write a palette at once,
 * GoToColor tweens toward one, and PauseCycle and UnPauseCycle pause and resume the stored tweens.
 * Each path first kills the same set of tween handles, so no property runs two tweens from this
 * class at once.
 */
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class HelixColorManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it holds whichever instance woke last.
    /// </summary>
    public static HelixColorManager current;

    [SerializeField] Material CylinderSectionMaterial;
    /// <summary>
    /// Gets the palette's solid and wire colors swapped: WireColor goes to its _Color and
    /// SolidColor to its _V_WIRE_Color.
    /// </summary>
    [SerializeField] Material CylinderSectionMaterial_INVERSE;

    /// <summary>
    /// Filled only by SetHelixRefelctionMaterialsMaterials. SetHelixColors and GoToColor
    /// dereference them, so that call has to come first.
    /// </summary>
    Material CylinderRefMapMaterial_Default;
    Material CylinderRefMapMaterial_INVERSE;

    /// <summary>
    /// Filled only by SetMaterials, with the same ordering rule as the reflection materials.
    /// </summary>
    Material ALT_COLOR_Material;
    Material ALT_MAIN_Material;

    [SerializeField] Material GradientBackgroundMaterial;
    [SerializeField] Material ColoredObstaclesMaterial;

    [SerializeField] Camera MainGameCamera;

    /// <summary>
    /// Used for the main pipe material instead of the palette when useFallbackColorsOnPipe is set.
    /// </summary>
    [SerializeField] Color FallBackColor_Solid;
    [SerializeField] Color FallBackColor_Wire;
    bool useFallbackColorsOnPipe = false;

    /// <summary>
    /// Handles to the tweens GoToColor starts, kept so later calls can kill, pause or resume them.
    /// Each one is null until GoToColor assigns it.
    /// </summary>
    private Tween WireColorTween;
    private Tween SolidColorTween;

    private Tween WireColorTween_INVERSE;
    private Tween SolidColorTween_INVERSE;

    private Tween BGColorTween;

    private Tween ColoredObstaclesMaterialTween;

    private Tween ALT_COLOR_WireColorTween;
    private Tween ALT_COLOR_SolidColorTween;

    private Tween ALT_MAIN_WireColorTween;
    private Tween ALT_MAIN_SolidColorTween;

    Tween GradientUp_Tween;
    Tween GradientDOWN_Tween;

    Tween RefMapDefaultColorTween;
    Tween RefMapDefaultStrenghtTween;
    Tween RefMapDefaultBiasTween;


    Tween RefMapInverseColorTween;
    Tween RefMapInverseStrenghtTween;
    Tween RefMapInverseBiasTween;

    /// <summary>
    /// Shader property names for the gradient background material, set once in SetGradientParams
    /// during Awake.
    /// </summary>
    string GradientColorUP_param;
    string GradientColorDOWN_param;

    [SerializeField] Color WireColor1;
    [SerializeField] Color SolidColor1;

    [SerializeField] Color WireColor2;
    [SerializeField] Color SolidColor2;

    float CycleLenght = 20;
    int ColorsListIndex = 0;

    [SerializeField] HelixColorObject DefaultHelixColor;

    /// <summary>
    /// The fields must be ready in Awake, before any palette call, because SetHelixColors and
    /// GoToColor read the fallback flag and the gradient names.
    /// </summary>
    private void Awake()
    {
        current = this;
        CheckGraphicsAPI();
        SetGradientParams();
    }

    void CheckGraphicsAPI()
    {
        // Only OpenGL ES 2 switches the pipe to fixed fallback colors. Every other graphics API
        // uses the palette.
        if (SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.OpenGLES2)
        {
            useFallbackColorsOnPipe = true;
        }
    }

    void SetGradientParams()
    {
            // The mapping is crossed by name. The palette's BGColor is written to _BottomColor and
            // BGColor_Bottom to _TopColor.
            GradientColorUP_param = "_BottomColor";
            GradientColorDOWN_param = "_TopColor";
    }

    void Start()
    {
    }

    public void SetMaterials(Material Alt_Color, Material Alt_Main)
    {
        ALT_COLOR_Material = Alt_Color;
        ALT_MAIN_Material = Alt_Main;
    }

    public void SetHelixRefelctionMaterialsMaterials(Material DefaultMat, Material InverseMat)
    {
        CylinderRefMapMaterial_Default = DefaultMat;
        CylinderRefMapMaterial_INVERSE = InverseMat;
    }

    public void InitHelixColor()
    {
        Debug.LogWarning("InitHelixColor: Decidere cosa fare qui, al GAME READY!!");
    }

    public void StartHelixColors()
    {
        Debug.LogWarning("StartHelixColors: Decidere cosa fare qui, al GAME Start!!");
    }

    /// <summary>
    /// Applies a palette right away. SetHelixColors kills the same handles again, plus
    /// ColoredObstaclesMaterialTween, so any GoToColor transition stops where it is before the new
    /// values are written.
    /// </summary>
    public void InitColors(HelixColorObject HelixColors)
    {
        //Kill animations before setting new ones:
        WireColorTween.Kill();
        SolidColorTween.Kill();
        WireColorTween_INVERSE.Kill();
        SolidColorTween_INVERSE.Kill();
        BGColorTween.Kill();
        ALT_COLOR_WireColorTween.Kill();
        ALT_COLOR_SolidColorTween.Kill();
        ALT_MAIN_WireColorTween.Kill();
        ALT_MAIN_SolidColorTween.Kill();
        RefMapDefaultColorTween.Kill();
        RefMapDefaultStrenghtTween.Kill();
        RefMapDefaultBiasTween.Kill();
        RefMapInverseColorTween.Kill();
        RefMapInverseStrenghtTween.Kill();
        RefMapInverseBiasTween.Kill();
        GradientUp_Tween.Kill();
        GradientDOWN_Tween.Kill();

        SetHelixColors(HelixColors);
    }

    /// <summary>
    /// The kills come first because a running tween writes its property on every update and would
    /// overwrite the values set below.
    /// </summary>
    void SetHelixColors(HelixColorObject HelixColors)
    {
        //Kill animations before setting new ones:
        WireColorTween.Kill();
        SolidColorTween.Kill();
        WireColorTween_INVERSE.Kill();
        SolidColorTween_INVERSE.Kill();
        BGColorTween.Kill();
        ColoredObstaclesMaterialTween.Kill();
        ALT_COLOR_WireColorTween.Kill();
        ALT_COLOR_SolidColorTween.Kill();
        ALT_MAIN_WireColorTween.Kill();
        ALT_MAIN_SolidColorTween.Kill();
        RefMapDefaultColorTween.Kill();
        RefMapDefaultStrenghtTween.Kill();
        RefMapDefaultBiasTween.Kill();
        RefMapInverseColorTween.Kill();
        RefMapInverseStrenghtTween.Kill();
        RefMapInverseBiasTween.Kill();
        GradientUp_Tween.Kill();
        GradientDOWN_Tween.Kill();

        // In fallback mode the palette's pipe colors are ignored. The fixed serialized colors are
        // written instead.
        if (useFallbackColorsOnPipe)
        {
            CylinderSectionMaterial.SetColor("_V_WIRE_Color", FallBackColor_Wire);
            CylinderSectionMaterial.SetColor("_Color", FallBackColor_Solid);
        }
        else
        {
            // The main pipe takes the ALT_MAIN pair, the same colors written to ALT_MAIN_Material
            // further down.
            CylinderSectionMaterial.SetColor("_V_WIRE_Color", HelixColors.ALT_MAIN_WireColor);
            CylinderSectionMaterial.SetColor("_Color", HelixColors.ALT_MAIN_SolidColor);
        }

        CylinderSectionMaterial_INVERSE.SetColor("_V_WIRE_Color", HelixColors.SolidColor);
        CylinderSectionMaterial_INVERSE.SetColor("_Color", HelixColors.WireColor);

        ALT_COLOR_Material.SetColor("_V_WIRE_Color", HelixColors.ALT_COLOR_WireColor);
        ALT_COLOR_Material.SetColor("_Color", HelixColors.ALT_COLOR_SolidColor);

        ALT_MAIN_Material.SetColor("_V_WIRE_Color", HelixColors.ALT_MAIN_WireColor);
        ALT_MAIN_Material.SetColor("_Color", HelixColors.ALT_MAIN_SolidColor);

        // Colored obstacles share the ALT_COLOR solid color with ALT_COLOR_Material.
        ColoredObstaclesMaterial.SetColor("_Color", HelixColors.ALT_COLOR_SolidColor);

        CylinderRefMapMaterial_Default.SetColor("_ReflectColor", HelixColors.DefaultRefmapColor);
        CylinderRefMapMaterial_Default.SetFloat("_V_WIRE_Reflection_Strength", HelixColors.DefaultRefMapStrenght);
        CylinderRefMapMaterial_Default.SetFloat("_V_WIRE_Reflection_Fresnel_Bias", HelixColors.DefaultRefMapBias);
        
        CylinderRefMapMaterial_INVERSE.SetColor("_ReflectColor", HelixColors.InverseRefmapColor);
        CylinderRefMapMaterial_INVERSE.SetFloat("_V_WIRE_Reflection_Strength", HelixColors.InverseRefMapStrenght);
        CylinderRefMapMaterial_INVERSE.SetFloat("_V_WIRE_Reflection_Fresnel_Bias", HelixColors.InverseRefMapBias);

        // The camera clear color and the gradient's _BottomColor both take BGColor, so the plain
        // background matches one end of the gradient.
        MainGameCamera.backgroundColor = HelixColors.BGColor;

        GradientBackgroundMaterial.SetColor(GradientColorUP_param, HelixColors.BGColor);
        GradientBackgroundMaterial.SetColor(GradientColorDOWN_param, HelixColors.BGColor_Bottom);
    }

    /// <summary>
    /// Each property gets a tween length that is a multiple of duration. For example, duration 1
    /// gives solid colors 0.5 s, wire colors and reflection settings 2 s, and camera and gradient
    /// background 4 s, so solids settle first and the background last.
    /// </summary>
    public void GoToColor(HelixColorObject NewColor, float duration)
    {
        //Kill animations before setting new ones:
        WireColorTween.Kill();
        SolidColorTween.Kill();
        WireColorTween_INVERSE.Kill();
        SolidColorTween_INVERSE.Kill();
        BGColorTween.Kill();
        ColoredObstaclesMaterialTween.Kill();
        ALT_COLOR_WireColorTween.Kill();
        ALT_COLOR_SolidColorTween.Kill();
        ALT_MAIN_WireColorTween.Kill();
        ALT_MAIN_SolidColorTween.Kill();
        RefMapDefaultColorTween.Kill();
        RefMapDefaultStrenghtTween.Kill();
        RefMapDefaultBiasTween.Kill();
        RefMapInverseColorTween.Kill();
        RefMapInverseStrenghtTween.Kill();
        RefMapInverseBiasTween.Kill();
        GradientUp_Tween.Kill();
        GradientDOWN_Tween.Kill();

        // In fallback mode the pipe colors are set instantly and no new tween is stored in
        // WireColorTween or SolidColorTween. Those fields keep the handles that were just killed.
        if (useFallbackColorsOnPipe)
        {
            CylinderSectionMaterial.SetColor("_V_WIRE_Color", FallBackColor_Wire);
            CylinderSectionMaterial.SetColor("_Color", FallBackColor_Solid);
        }
        else
        {
            //Animate Colors In 
            WireColorTween = CylinderSectionMaterial.DOColor(NewColor.ALT_MAIN_WireColor, "_V_WIRE_Color", duration * 2);
            SolidColorTween = CylinderSectionMaterial.DOColor(NewColor.ALT_MAIN_SolidColor, "_Color", duration / 2);
        }

        // The inverse material gets the same swap as in SetHelixColors: SolidColor is tweened into
        // the wire slot and WireColor into the solid slot.
        WireColorTween_INVERSE = CylinderSectionMaterial_INVERSE.DOColor(NewColor.SolidColor, "_V_WIRE_Color", duration * 2);
        SolidColorTween_INVERSE = CylinderSectionMaterial_INVERSE.DOColor(NewColor.WireColor, "_Color", duration / 2);

        ALT_COLOR_WireColorTween = ALT_COLOR_Material.DOColor(NewColor.ALT_COLOR_WireColor, "_V_WIRE_Color", duration * 2);
        ALT_COLOR_SolidColorTween = ALT_COLOR_Material.DOColor(NewColor.ALT_COLOR_SolidColor, "_Color", duration / 2);

        ALT_MAIN_WireColorTween = ALT_MAIN_Material.DOColor(NewColor.ALT_MAIN_WireColor, "_V_WIRE_Color", duration * 2);
        ALT_MAIN_SolidColorTween = ALT_MAIN_Material.DOColor(NewColor.ALT_MAIN_SolidColor, "_Color", duration / 2);

        ColoredObstaclesMaterialTween = ColoredObstaclesMaterial.DOColor(NewColor.ALT_COLOR_SolidColor, "_Color", duration / 2);

        // Strength and bias are tweened as floats over the same span as the reflect color, so the
        // reflection look changes as one.
        RefMapDefaultColorTween = CylinderRefMapMaterial_Default.DOColor(NewColor.DefaultRefmapColor, "_ReflectColor", duration * 2);
        RefMapDefaultStrenghtTween = CylinderRefMapMaterial_Default.DOFloat(NewColor.DefaultRefMapStrenght, "_V_WIRE_Reflection_Strength", duration * 2);
        RefMapDefaultBiasTween = CylinderRefMapMaterial_Default.DOFloat(NewColor.DefaultRefMapBias, "_V_WIRE_Reflection_Fresnel_Bias", duration * 2);

        RefMapInverseColorTween = CylinderRefMapMaterial_INVERSE.DOColor(NewColor.InverseRefmapColor, "_ReflectColor", duration * 2);
        RefMapInverseStrenghtTween = CylinderRefMapMaterial_INVERSE.DOFloat(NewColor.InverseRefMapStrenght, "_V_WIRE_Reflection_Strength", duration * 2);
        RefMapInverseBiasTween = CylinderRefMapMaterial_INVERSE.DOFloat(NewColor.InverseRefMapBias, "_V_WIRE_Reflection_Fresnel_Bias", duration * 2);

        // DOTween's camera shortcut, which tweens backgroundColor.
        BGColorTween = MainGameCamera.DOColor(NewColor.BGColor, duration*4);

        GradientUp_Tween = GradientBackgroundMaterial.DOColor(NewColor.BGColor, GradientColorUP_param, duration * 4);
        GradientDOWN_Tween = GradientBackgroundMaterial.DOColor(NewColor.BGColor_Bottom, GradientColorDOWN_param, duration * 4);
    }

    /// <summary>
    /// Pauses every stored handle, including ones a later GoToColor has not replaced, so the whole
    /// transition freezes at its current colors.
    /// </summary>
    public void PauseCycle()
    {
        WireColorTween.Pause();
        SolidColorTween.Pause();
        WireColorTween_INVERSE.Pause();
        SolidColorTween_INVERSE.Pause();
        BGColorTween.Pause();
        ColoredObstaclesMaterialTween.Pause();
        ALT_COLOR_WireColorTween.Pause();
        ALT_COLOR_SolidColorTween.Pause();
        ALT_MAIN_WireColorTween.Pause();
        ALT_MAIN_SolidColorTween.Pause();
        RefMapDefaultColorTween.Pause();
        RefMapDefaultStrenghtTween.Pause();
        RefMapDefaultBiasTween.Pause();
        RefMapInverseColorTween.Pause();
        RefMapInverseStrenghtTween.Pause();
        RefMapInverseBiasTween.Pause();
        GradientUp_Tween.Pause();
        GradientDOWN_Tween.Pause();
    }

    /// <summary>
    /// Resumes the tweens that PauseCycle paused, from the point where they stopped.
    /// </summary>
    public void UnPauseCycle()
    {
        WireColorTween.Play();
        SolidColorTween.Play();
        WireColorTween_INVERSE.Play();
        SolidColorTween_INVERSE.Play();
        BGColorTween.Play();
        ColoredObstaclesMaterialTween.Play();
        ALT_COLOR_WireColorTween.Play();
        ALT_COLOR_SolidColorTween.Play();
        ALT_MAIN_WireColorTween.Play();
        ALT_MAIN_SolidColorTween.Play();
        RefMapDefaultColorTween.Play();
        RefMapDefaultStrenghtTween.Play();
        RefMapDefaultBiasTween.Play();
        RefMapInverseColorTween.Play();
        RefMapInverseStrenghtTween.Play();
        RefMapInverseBiasTween.Play();
        GradientUp_Tween.Play();
        GradientDOWN_Tween.Play();
    }
}

/// <summary>
/// Serializable so a palette can be edited in the Inspector. HelixColorManager reads each field by
/// name, and its headers group the fields by the material or camera that uses them.
/// </summary>
[System.Serializable]
public class HelixColorObject
{
    [Header("OLD PIPE / INVERSE OBSTACLES:")]
    public Color WireColor;
    public Color SolidColor;

    [Header("GRADIENT BG COLORS:")]
    public Color BGColor;
    public Color BGColor_Bottom;

    [Header("COLORED OBSTACLES / BG CUBES:")]
    public Color ALT_COLOR_WireColor;
    public Color ALT_COLOR_SolidColor;

    [Header("PIPE NEUTRAL COLORS:")]
    public Color ALT_MAIN_WireColor;
    public Color ALT_MAIN_SolidColor;

    [Header("REFLECTION MAPS SETTINGS:")]
    public Color DefaultRefmapColor;
    public float DefaultRefMapStrenght;
    public float DefaultRefMapBias;

    public Color InverseRefmapColor;
    public float InverseRefMapStrenght;
    public float InverseRefMapBias;
}
