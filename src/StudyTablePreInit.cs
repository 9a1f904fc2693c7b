/*
 * When enabled, finds the sibling StudyTableHandler under the same parent and opens the table.
 */
using UnityEngine;

public class StudyTablePreInit : MonoBehaviour
{
    public StudyTableHandler studyTableHandler;

    private void OnEnable()
    {
        studyTableHandler = transform.parent.gameObject.GetComponentInChildren<StudyTableHandler>();
        studyTableHandler.HandleEnable();
    }
}
