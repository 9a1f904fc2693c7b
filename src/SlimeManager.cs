using UnityEngine;

public class SlimeManager : MonoBehaviour
{
    private AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayCollisionSound()
    {
        // Plays whatever clip the AudioSource already holds, restarting it if it is already
        // playing.
        audioSource.Play();
    }
}
