using UnityEngine;

/// <summary>
/// Positions used by mCanvasSlide: the centre of the screen and one screen off to each side,
/// in screen-space canvas units (pixels). Read from the current screen size, so they follow rotation.
/// </summary>
public static class mCanvasSlider
{
    public static Vector3 centerPosition { get { return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f); } }
    public static Vector3 rightPosition { get { return new Vector3(Screen.width * 1.5f, Screen.height * 0.5f, 0f); } }
    public static Vector3 leftPosition { get { return new Vector3(-Screen.width * 0.5f, Screen.height * 0.5f, 0f); } }
    public static Vector3 upPosition { get { return new Vector3(Screen.width * 0.5f, Screen.height * 1.5f, 0f); } }
    public static Vector3 downPosition { get { return new Vector3(Screen.width * 0.5f, -Screen.height * 0.5f, 0f); } }
}
