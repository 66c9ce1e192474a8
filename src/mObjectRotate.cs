using UnityEngine;

/// <summary>
/// Spins the object about rotationAxis at speed degrees per second each frame, and stops while the
/// game pause event reports paused.
/// </summary>
public class mObjectRotate : MonoBehaviour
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
    private void OnEnable()
    {
        GameSceneController.GamePausedEvent += PauseToggle;
    }
    private void OnDisable()
    {
        GameSceneController.GamePausedEvent -= PauseToggle;
    }
    void PauseToggle(bool pause)
    {
        // The event value maps straight onto the flag: true stops rotation and false resumes it.
        CanRotate = !pause;
    }
}
