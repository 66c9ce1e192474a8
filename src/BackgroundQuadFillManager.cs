/*
 * Stretches this object into a flat quad that covers the camera's whole view just inside its far
 * clip plane, or hides FillQuad on OpenGL ES 2 devices.
 */
using UnityEngine;

public class BackgroundQuadFillManager : MonoBehaviour
{
    [SerializeField]
    Camera GameCamera;

    [SerializeField]
    GameObject FillQuad;

    private void Start()
    {
        FillCameraBG();
    }

    public void FillCameraBG()
    {
        if (SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.OpenGLES2)
        {
            DisableQuad();
            return;
        }

        float illusionPlaneDist = GameCamera.farClipPlane - 0.01f;

        transform.position = GameCamera.transform.position + GameCamera.transform.forward * illusionPlaneDist;

        // Visible height at distance d is 2·d·tan(fov/2). With fov 60 and a far plane of 100 that
        // is about 2·99.99·0.577 ≈ 115.4, and width is that height times the aspect.
        var h = Mathf.Tan(GameCamera.fieldOfView * Mathf.Deg2Rad * 0.5f) * illusionPlaneDist * 2;

        //Set the height fill the camera:
        transform.localScale = new Vector3(h * GameCamera.aspect, h, 0);
    }

    public void DisableQuad()
    {
        FillQuad.SetActive(false);
    }
}
