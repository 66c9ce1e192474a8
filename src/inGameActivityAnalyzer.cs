using UnityEngine;

/// <summary>
/// Empty MonoBehaviour; attaching it has no runtime effect.
/// </summary>
public class inGameActivityAnalyzer : MonoBehaviour
{
    public inGameActivityAnalyzer()
    {
    }

    private void Start()
    {

    }

    private void Update()
    {

    }
}
