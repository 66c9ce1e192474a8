using UnityEngine;

/// <summary>
/// Page controller with no behavior of its own.
/// </summary>
public class GameModeLevelSelectPageController : MonoBehaviour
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
