/*
 * Relays animation events from the believer's sprite: sucking end always passes true so the badge
 * appears, death end goes to the SermonBeliever, and the gulp plays this object's AudioSource when
 * one exists.
 */
using UnityEngine;

public class SermonBelieverSpriteHandler : MonoBehaviour
{
    public SermonBeliever sermonBeliever;

    public void EndSucking()
    {
        sermonBeliever.EndSucking(true);
    }


    public void HandleDie()
    {
        sermonBeliever.DieEnd();
    }

    public void PlayGulpSound()
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        if(audioSource != null)
        {
            audioSource.Play();
        }
    }
}
