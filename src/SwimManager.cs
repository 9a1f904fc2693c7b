/*
 * Starts the player's swim when an object tagged Player enters this trigger and stops it when that
 * object leaves.
 */
using UnityEngine;
using UnityEngine.Events;

public class SwimManager : MonoBehaviour
{
    private PlayerController playerController;
    // Start is called before the first frame update
    void Start()
    {
        playerController = FindObjectOfType<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {

            // Looks the player up again if the reference cached in Start is missing or its object
            // was destroyed, because Unity's null check is true for destroyed objects.
            if (playerController == null)
            {
                playerController = FindObjectOfType<PlayerController>();
            }

            playerController.StartSwim();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            if (playerController == null)
            {
                playerController = FindObjectOfType<PlayerController>();
            }
            playerController.StopSwim();
        }
    }
}
