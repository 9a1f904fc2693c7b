using UnityEngine;

public class TutorialIndicatorSoundManager1 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The AudioSource is only turned on when the platform allows sound; otherwise it keeps its
        // inspector state.
        if (PlatformManager.CanMakeSounds)
        {
            AudioSource audioSource = GetComponent<AudioSource>();
            if(audioSource != null)
            {
                audioSource.enabled = true;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
