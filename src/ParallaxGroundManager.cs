/*
 * Scrolls a parallax container left every frame at speed divided by speedReductionFactor. Reset
 * puts the container back at the origin and hides it on the lowest quality setup.
 */
using UnityEngine;

public class ParallaxGroundManager : MonoBehaviour {

    [SerializeField]
    GameObject ParallaxContainer;
    Vector3 newPosition = new Vector3(0,0,0);

    public float speed;

    // Use this for initialization
    void Start () {
        Reset();

    }

    public float speedReductionFactor = 1.3f;

    // Update is called once per frame
    void Update () {
        // With speed 13 and factor 1.3, the container moves 10 units per second. The y and z of
        // newPosition are never assigned, so the container stays at y = 0, z = 0.
        newPosition.x = ParallaxContainer.transform.position.x - speed / speedReductionFactor * Time.deltaTime;
        ParallaxContainer.transform.position = newPosition;
    }

    public void Reset()
    {
        ParallaxContainer.transform.position = new Vector3(0, 0, 0);
        if (AppSettingsGeneralManager.current.currentQualitySetup== QualitySetUp.LowestQuality)
        {
            ParallaxContainer.SetActive(false);
        }
        else
        {
            ParallaxContainer.SetActive(true);
        }

      
    }

    public void RestartFromCheckPointInit(float DistanceToStart)
    {
        Debug.Log("Repositiong PARALLAX from CheckPoint!");
        
        // Uses the same division as Update, so a checkpoint at distance 13 places the container at
        // x = -10.
        ParallaxContainer.transform.position = new Vector3(-DistanceToStart/ speedReductionFactor, 0,0);
    }
}
