using UnityEngine;

/// <summary>
/// Positions a non-flag item in its section.
/// </summary>
public class OtherItemPrefabManager :  MonoBehaviour
{
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    /// <summary>
    /// Angle is in degrees around the section axis, set by the snapped value from AddASection.
    /// </summary>
    public void InitMe(float Angle)
    {
        this.gameObject.transform.localEulerAngles = new Vector3(0f, Angle, 0f); 

    }




} // end OtherItemPrefabManager
