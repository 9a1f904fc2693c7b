/*
 * Fires the Animator's "Hide" trigger and plays the attached AudioSource when asked.
 */
using UnityEngine;

public class HideWeekDay : MonoBehaviour
{
    public void Hide()
    {
        GetComponent<Animator>().SetTrigger("Hide");
    }

    public void SoundNotify()
    {
        GetComponent<AudioSource>().Play();
    }
}
