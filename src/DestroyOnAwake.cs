/*
 * Removes its own GameObject at once, inside Awake, before any Start or Update can run.
 */
using UnityEngine;

public class DestroyOnAwake : MonoBehaviour
{
    void Awake()
    {
        DestroyImmediate(gameObject);
    }
}
