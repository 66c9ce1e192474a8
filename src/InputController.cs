using UnityEngine;
using UnityEngine.EventSystems;

public class InputController : MonoBehaviour
{
    [SerializeField] private GameObject MainCylinder;
    [SerializeField] private GameObject TouchPanel;

    /// <summary>
    /// Set by either pointer-down and cleared by either pointer-up, so releasing one button stops
    /// turning even if the other is still held.
    /// </summary>
    private bool Turn; //true if the object is rotating
    private float turnSpeed = 0.0f; //rate to turn
    private float CurrentAngle; //current angle that the player has turned
    /// <summary>
    /// Holds +1 for right and −1 for left, matching GoRight and GoLeft.
    /// </summary>
    private int direction; //rotation direction
    /// <summary>
    /// turnSpeed, CurrentAngle and turnAcceleration are declared but never changed, and Update does
    /// nothing while Turn is set.
    /// </summary>
    float turnAcceleration = 1.0f; //how fast the object speeds up

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Drag events are accepted but ignored, so the arrow buttons are the only input source here.
    /// </summary>
    public void OnDragDelegate(PointerEventData data)
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Turn == true)
        {
        }


    }

    //Used when clicking Right Arrow Button
    void GoRight()
    {
        Turn = true;
        direction = 1;
    }

    //Used when clicking Left Arrow Button
    void GoLeft()
    {
        Turn = true;
        direction = -1;
    }

    public void RightPointerDown()
    {
        GoRight();
    }

    public void RightPointerUP()
    {
        Turn = false;
    }

    public void LeftPointerDown()
    {
        GoLeft();
    }

    public void LeftPointerUP()
    {
        Turn = false;
    }

    public void mPointerDown()
    {
        Debug.Log("mPointerDown");
    }
}
