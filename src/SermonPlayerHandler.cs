/*
 * Animation event receiver for the preacher: when the sermon animation completes, it sets the
 * StopSermon trigger on its Animator and ends the sermon through SermonStarter.
 */
using UnityEngine;

public class SermonPlayerHandler : MonoBehaviour
{
    public SermonStarter sermonStarter;
    public void HandleSermonComplete()
    {
        GetComponent<Animator>().SetTrigger("StopSermon");
        sermonStarter.StopSermon();
    }
}
