using UnityEngine;

public class NPCSoundManager : MonoBehaviour
{
    public System.Collections.Generic.List<AudioClip> audioClips;

    /// <summary>
    /// clipIndex indexes audioClips and must be in range. The AudioSource is looked up again on each
    /// call.
    /// </summary>
    public void PlaySound(int clipIndex)
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        if (audioSource != null)
        {
            audioSource.clip = audioClips[clipIndex];
            audioSource.Play();
        }
        else
        {
            Debug.LogError("Missing Audio Source Component in NPC: " + gameObject.name);
        }
    }
    
    
    
}
