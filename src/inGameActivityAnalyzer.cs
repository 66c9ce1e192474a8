/*
 * MonoBehaviour whose Start and Update callbacks have empty bodies.
 */
using UnityEngine;

public class inGameActivityAnalyzer : MonoBehaviour
{
    private void Start()
    {

    }

    private void Update()
    {

    }
}
