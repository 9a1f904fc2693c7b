/*
 * Holds the scene's PlayerController, looking one up at Start if none is assigned.
 */
using UnityEngine;

public class PlayerControllerManager : MonoBehaviour
{
    public PlayerController playerController;
    private void Start()
    {
        if (playerController == null)
        {
            playerController = FindObjectOfType<PlayerController>();
        }
    }
}
