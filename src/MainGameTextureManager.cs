/*
 * Renders the game camera into a RenderTexture sized to a fraction of the screen and shows it
 * through a RawImage. In Awake, the serialized texture is released and replaced by a new one with
 * a 16-bit depth buffer; a 1080x1920 screen at 0.75 gives 810x1440. The new texture is then
 * assigned to both the camera and the image.
 */
using UnityEngine;
using UnityEngine.UI;
public class MainGameTextureManager : MonoBehaviour
{
    [SerializeField]
    private RenderTexture mainGameTexture;
    [SerializeField]
    private RawImage RawImageToShowTexture;
    public Camera GameCamera;
    [SerializeField]
    private float renderTextureSizeFactor = 0.75f;
    // Start is called before the first frame update
    void Awake()
    {
        InitMe();
    }
    void InitMe()
    {
        float width = Screen.width * renderTextureSizeFactor;
        float height = Screen.height * renderTextureSizeFactor;
        mainGameTexture.Release();
        mainGameTexture = new RenderTexture((int)width,(int)height,16);
        mainGameTexture.Create();
        GameCamera.targetTexture = mainGameTexture;
        RawImageToShowTexture.texture = mainGameTexture;
    }
    void OnDestroy()
    {
        // The texture made in InitMe goes with the scene.
        Destroy(mainGameTexture);
    }
}
