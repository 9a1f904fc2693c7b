/*
 * Swaps a character's walking sprite for a prop animation at its work spot, and back.
 * HandleDayOperation hides the child sprite and shadow, sets the prop animator's ShowPerson flag,
 * marks CharacterDestinationAnimator.isHidden and enables an optional MarkerHandler.
 * UndoHandleDayOperation reverses each step. Both rely on references cached in Start, so Start
 * must run first.
 */
using Pathfinding;
using UnityEngine;

public class DestinationReachedAnimationUpdateManager : MonoBehaviour
{
    public Animator PropAnimator;
    public GameObject ShadowGameObject;
    public bool isDebug = false;


    GameObject ChildSprite;
    bool HasHandledDayOperation = false;
    CharacterDestinationAnimator characterDestinationAnimator;
    MarkerHandler propMarkerHandler;
    void Start()
    {
        // GetComponentInChildren checks this object before its children, so the first Animator
        // found in that order is the one that gets hidden.
        ChildSprite = GetComponentInChildren<Animator>().gameObject;
        characterDestinationAnimator = PropAnimator.GetComponent<CharacterDestinationAnimator>();
        propMarkerHandler = PropAnimator.GetComponent<MarkerHandler>();
    }

    public void HandleDayOperation()
    {

        if (isDebug)
        {
            Debug.Log("HasHandledDayOperation : " + HasHandledDayOperation.ToString());
        }
        // Repeat calls, which CharacterController makes every frame at the work spot, do nothing
        // until an undo clears the flag.
        if (!HasHandledDayOperation)
        {

            if (isDebug)
            {
                Debug.Log("Performing all operations in  HandleDayOperation: " + HasHandledDayOperation.ToString());
            }

            PropAnimator.SetBool("ShowPerson", true);
            ChildSprite.SetActive(false);
            ShadowGameObject.SetActive(false);
            HasHandledDayOperation = true;
            characterDestinationAnimator.isHidden = true;

            //This only for characters with MarkerHandler
            if (propMarkerHandler != null)
            {
                propMarkerHandler.enabled = true;
            }


            if (isDebug)
            {
                Debug.Log("Done HasHandledDayOperation : " + HasHandledDayOperation.ToString());
            }

        }
    }

    /// <summary>
    /// Runs without checking the flag, so it also resets a character that was never hidden.
    /// </summary>
    public void UndoHandleDayOperation()
    {
        if (isDebug)
        {
            Debug.Log("UndoHandleDayOperation called");
        }

        PropAnimator.SetBool("ShowPerson", false);
        ChildSprite.SetActive(true);
        ShadowGameObject.SetActive(true);
        HasHandledDayOperation = false;
        characterDestinationAnimator.isHidden = false;
        if (propMarkerHandler != null)
        {
            propMarkerHandler.enabled = false;
        }
    }
}
