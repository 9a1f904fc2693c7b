using UnityEngine;

public class PhoneAudioManager : MonoBehaviour
{
    public AudioClip CrunchClip;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Swaps the shared AudioSource's clip, so any sound already playing on it is cut off.
    /// </summary>
    public void PlayCrunchClip()
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        audioSource.clip = this.CrunchClip;
        audioSource.Play();
    }
}
