using UnityEngine;
using UnityEngine.UI;
public class AvatarIconScreenshotCapture : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        CaptureScrren();
    }
    void CaptureScrren()
    {
        // Runs once at Start; Unity writes the file at the end of the frame into the persistent
        // data folder.
        ScreenCapture.CaptureScreenshot(Application.persistentDataPath + "/testIcon.png");
    }
}
