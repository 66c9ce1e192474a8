/*
 * Copies this frame's touches from Unity's Input into a new list that callers can modify freely.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class InputHelper : MonoBehaviour {
    private static TouchCreator lastFakeTouch;

    public static List<Touch> GetTouches() {
        List<Touch> ret = new List<Touch>();
        ret.AddRange(Input.touches);
        return ret;
    }
}
