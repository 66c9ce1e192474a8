using UnityEngine;

/// <summary>
/// Receiver of MainSceneButton clicks (template leftover): it only logs the action.
/// </summary>
public class MainSceneController : MonoBehaviour
{
    public void BTN_MainScene(string action)
    {
        Debug.Log("MainSceneController BTN_MainScene action: " + action);
    }
}
