using UnityEngine;
using DG.Tweening;

/// <summary>
/// Empty behaviour; it does nothing at runtime.
/// </summary>
public class RotatingSectionAnimationScript : MonoBehaviour
{
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
