/*
 * Raises a static event each time this object is enabled, when anyone is listening.
 */
using UnityEngine;

public class TutorialIndicatorNotifier : MonoBehaviour
{
    public delegate void OnTutorialShown();
    public static event OnTutorialShown onTutorialShown;

    private void OnEnable()
    {
        onTutorialShown?.Invoke();
    }
}
