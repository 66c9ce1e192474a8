using UnityEngine;

/// <summary>
/// Holds no logic; any menu button behaviour is wired through GeneralMenuManager.
/// </summary>
public class GeneralMenuButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
