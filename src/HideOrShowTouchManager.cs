using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// With ShowOnTouch true, the object is visible only when touch UI is on. With it false, the object
/// is visible only when touch UI is off.
/// </summary>
public class HideOrShowOnTouch : MonoBehaviour
{
    public bool ShowOnTouch;
}

public class HideOrShowTouchManager : MonoBehaviour
{

    public bool ShowTouchUI;

    public List<HideOrShowOnTouch> hideOrShowOnTouches;

    /// <summary>
    /// Applies ShowTouchUI to every listed object. Nothing watches the flag, so call this again
    /// after changing it.
    /// </summary>
    public void UpdateTouchUI()
    {
        foreach(var touchObject in hideOrShowOnTouches) {
            if (touchObject.ShowOnTouch)
            {// only show when touch is enabled
                if(ShowTouchUI) // touch is enabled. Show them
                {
                    touchObject.gameObject.SetActive(true);
                } else
                { // touch is disabled. Hide them
                    touchObject.gameObject.SetActive(false);
                }
            } else
            {// show whenever
                if (ShowTouchUI) // touch is enabled. Hide them
                {
                    touchObject.gameObject.SetActive(false);
                }
                else
                { // touch is disabled. Show them
                    touchObject.gameObject.SetActive(true);
                }
            }
        }
    }
}
