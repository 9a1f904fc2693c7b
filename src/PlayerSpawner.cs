/*
 * On start, calls PutPlayerToCorrectPosition whether or not the player state has been initialized.
 */
using UnityEngine;

public class PlayerSpawner : MonoBehaviour
{
    private void Start()
    {
        if (PlayerStateManager.hasInitialized)
        {
            PutPlayerToCorrectPosition();
            return;
        }

        PutPlayerToCorrectPosition();

    }
    private void PutPlayerToCorrectPosition()
    {
    }
}
