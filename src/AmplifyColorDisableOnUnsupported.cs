/*
 * On start, pre-compiles the assigned shader variant collection if it is set and not yet warmed
 * up, then turns the AmplifyColorEffect on this same object on or off to match the
 * color-correction setting.
 */
using UnityEngine;

public class AmplifyColorDisableOnUnsupported : MonoBehaviour
{
    [SerializeField]
    ShaderVariantCollection AmplifyColorShaderVariantCollection;

    private void Start()
    {
        ColorCorrectionToggle();
    }

    void ColorCorrectionToggle()
    {
        if (AmplifyColorShaderVariantCollection != null)
        {
            if (!AmplifyColorShaderVariantCollection.isWarmedUp)
            {
                AmplifyColorShaderVariantCollection.WarmUp();
            }
        }
        
        GetComponent<AmplifyColorEffect>().enabled = AppSettingsGeneralManager.current.ActivateColorCorrection;
    }

}
