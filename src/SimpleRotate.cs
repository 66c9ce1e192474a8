using UnityEngine;

/// <summary>
/// Spins the object every frame about rotationAxis at speed degrees per second, scaled by
/// Time.deltaTime.
/// </summary>
public class SimpleRotate : MonoBehaviour
{
    [SerializeField] Vector3 rotationAxis;
    [SerializeField] float speed = -1;

    bool CanRotate = true;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (CanRotate)
        {
            gameObject.transform.Rotate(rotationAxis, speed * Time.deltaTime);
        }
    }

}
