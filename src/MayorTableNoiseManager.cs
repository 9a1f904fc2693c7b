/*
 * Plays desk, keyboard and chair sound effects through the one AudioSource on this object, which
 * is fetched in Start.
 */
using UnityEngine;

public class MayorTableNoiseManager : MonoBehaviour
{
    public AudioClip PaperFlip;
    public AudioClip KeyboardClick1;
    public AudioClip KeyboardClick2;
    public AudioClip RollingChair;
    public AudioClip SlidingChair;
    
    private AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayKeyBoardClick1()
    {
        // Every play method swaps the source's clip, so starting any sound cuts off whichever one
        // was playing.
        audioSource.clip = KeyboardClick1;
        audioSource.Play();
    }
    
    public void PlayKeyBoardClick2()
    {
        audioSource.clip = KeyboardClick2;
        audioSource.Play();
    }

    public void PlaySlidingSFX()
    {
        audioSource.clip = SlidingChair;
        audioSource.Play();
    }

    public void StopSlidingSFX()
    {
        // Both stop methods halt the shared source, so they also stop any other clip that is
        // playing at the time.
        audioSource.Stop();
    }
    
    public void PlayPaperFlipSFX()
    {
        audioSource.clip = PaperFlip;
        audioSource.Play();
    }
    
    public void PlayRollingSFX()
    {
        audioSource.clip = RollingChair;
        audioSource.Play();
    }
    
    public void StopRollingSFX()
    {
        audioSource.Stop();
    }
}
