/*
 * Moves a tunnel tile left at speed units per second and measures how far it has moved from a
 * start marker. This lets a level resume at a given distance.
 */
using UnityEngine;

public class TunnelTile : MonoBehaviour {

    [SerializeField]
    Transform startTransform;
    [SerializeField]
    Transform endTransform;

    public float LevelDistanceDone;

    public float speed;
    Vector3 newPosition = new Vector3(0, 0, 0);

    // Use this for initialization
    void Start()
    {
        transform.position = startTransform.position;
        // Update reuses these y and z values, so only x changes while scrolling.
        newPosition.y = transform.position.y;
        newPosition.z = transform.position.z;
    }

    // Update is called once per frame
    void Update()
    {

        newPosition.x = transform.position.x - speed * Time.deltaTime;
        transform.position=newPosition;





    }

    public float GetLevelDistanceDone()
    {
        Debug.Log("GetLevelDistanceDone: " + (startTransform.position.x - transform.position.x).ToString());
        // With the start marker at x = 16 and the tile at x = 6, this returns 10.
        // GoToDistanceDone(10) is the inverse and puts the tile back at x = 6.
        return (startTransform.position.x- transform.position.x);
    }

    public void Reset()
    {
        transform.position = new Vector3(16, 0, 0.5f);
        startTransform.position = transform.position;


    }


    public void GoToDistanceDone(float distanceToGo)
    {


        newPosition.x = startTransform.position.x - distanceToGo;
        transform.position = newPosition;
    }
}
