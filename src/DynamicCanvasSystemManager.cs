/*
 * Offers static delegate events for animating gains of a resource and of revives. When no handler
 * is attached, the amount is applied straight to the player's data and saved, so a gain is not
 * dropped just because no animating UI is listening. When a handler is attached, this class leaves
 * the data alone and only invokes the handler.
 */
using UnityEngine;

public class DynamicCanvasSystemManager : MonoBehaviour
{
    public static DynamicCanvasSystemManager current;

   
    public delegate void OnAnimate_Add_Resource_0_EventDelegate(int BoltsToAdd, float animationTime);
    public static OnAnimate_Add_Resource_0_EventDelegate Animate_Add_Resource_0_Event;

    public delegate void OnAnimate_Add_Revive_EventDelegate(int ReviveToAdd, float animationTime);
    public static OnAnimate_Add_Revive_EventDelegate Animate_Add_Revive_Event;

    public delegate void OnForceRefreshInitEventDelegate();
    public static OnForceRefreshInitEventDelegate ForceRefreshInit_Event;


    void Awake()
    {
        current = this;
    }






    public void FireAnimate_Add_Resource_0_Event(int Resource_0_ToAdd, float animationTime)
    {

        // With no subscriber, the amount is added and saved at once, and animationTime is not
        // used.
        if (Animate_Add_Resource_0_Event != null)
        {
            Animate_Add_Resource_0_Event(Resource_0_ToAdd, animationTime);
        }
        else
        {
            MyDataManager.playerResources.UpdateResource_0(Resource_0_ToAdd);
            MyDataManager.current.SavePlayerResources();
        }
    }

    public void FireAnimate_Add_Revive_Event(int ReviveToAdd, float animationTime)
    {

        if (Animate_Add_Revive_Event != null)
        {
            Animate_Add_Revive_Event(ReviveToAdd, animationTime);
        }
        else
        {
            // Same fallback as for the resource: add directly, then save.
            MyDataManager.playerResources.Revive += ReviveToAdd;
            MyDataManager.current.SavePlayerResources();
        }
    }





    /// <summary>
    /// Unlike the two methods above, this one has no fallback; without a listener the call does
    /// nothing.
    /// </summary>
    public void FireForceRefreshInit_Event()
    {

        if (ForceRefreshInit_Event != null)
        {
            ForceRefreshInit_Event();
        }

    }
}
