/*
 * On every enable, turns the TargetToHide component off and TargetToShow on, skipping any that are
 * unassigned; disabling this object reverts nothing.
 */
using UnityEngine;

public class ShowTarget : MonoBehaviour
{
    public Target TargetToHide;
    public Target TargetToShow;
    private void OnEnable()
    {
        if(TargetToHide != null)
        {
            TargetToHide.enabled = false;
        }
        if (TargetToShow != null)
        {
            TargetToShow.enabled = true;
        }
    }
}
