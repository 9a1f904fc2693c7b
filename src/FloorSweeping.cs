/*
 * Plays the AudioSource fetched from this GameObject in Start whenever PlaySweepingSound is
 * called.
 */
using UnityEngine;

public class FloorSweeping : MonoBehaviour
{
    private AudioSource audioSource;

    private void Start() {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlaySweepingSound() {
        audioSource.Play();
    }
}
