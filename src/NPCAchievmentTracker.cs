/*
 * On every enable, passes PersonId to HandleTalktingToPeople on the first AchievementTracker
 * found.
 */
using UnityEngine;

public class NPCAchievmentTracker : MonoBehaviour
{
    public int PersonId;

    private void OnEnable()
    {
        FindObjectOfType<AchievementTracker>().HandleTalktingToPeople(PersonId);
    }
}
