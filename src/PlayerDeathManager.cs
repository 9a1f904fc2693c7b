/*
 * Handles the player's death screen. HandleDeath shows the death canvas and enables a dedicated
 * input map, and the next interact press ends work at every customer spawner and resets the
 * player. The reset hides the canvas and starts a screen transition. A second later it switches
 * the background music, moves this object to the after-death spot, enables the bat death object
 * and hands it this player's controller, then deactivates the player.
 */
using StarterAssets;
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerDeathManager : MonoBehaviour
{
    public Transform PlayerLocationAfterDeath;
    public GameObject BatDeath;
    public GameObject DeathCanvas;

    private bool ShouldHandleDeath;
    private PlayerInputActions playerInputActions;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }


    // Start is called before the first frame update
    void Start()
    {
        playerInputActions.PlayerDeathManager.Interact.performed += Interact_performed;
    }

    /// <summary>
    /// The flag ignores presses that arrive when no death is pending.
    /// </summary>
    private void Interact_performed(InputAction.CallbackContext obj)
    {
        if (ShouldHandleDeath)
        {
            HandleWorkEnd();
            ResetPlayer();
        }

    }

    private void HandleWorkEnd()
    {
        CustomerSpawner[] customerSpawners = FindObjectsOfType<CustomerSpawner>();
        foreach (CustomerSpawner customerSpawner in customerSpawners)
        {
            customerSpawner.EndWorkOnDeath();
        }
    }

    private void ResetPlayer()
    {
        ShouldHandleDeath = false;
        // Disabling the map here, and enabling it in HandleDeath, keeps the interact binding live
        // only while the death screen is up.
        playerInputActions.PlayerDeathManager.Disable();
        DeathCanvas.SetActive(false);
        FindObjectOfType<ScreenTransitionEffect>().StartEffect(false);
        StartCoroutine(PutPlayerBackToCoffin());
    }

    public void HandleDeath()
    {
        Debug.Log("001");
        ShouldHandleDeath = true;
        Debug.Log("002");
        playerInputActions.PlayerDeathManager.Enable();
        Debug.Log("003");
        DeathCanvas.SetActive(true);
        Debug.Log("004");
    }

    IEnumerator PutPlayerBackToCoffin()
    {

        yield return new WaitForSeconds(1f);
        FindObjectOfType<BackgroundMusic>().ChangeAudio("bg");
        gameObject.transform.position = PlayerLocationAfterDeath.position;

        BatDeath.SetActive(true);
        BatDeath.GetComponent<DeathManager>().SetPlayerInSleepManager(gameObject.GetComponent<PlayerController>());
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        playerInputActions.PlayerDeathManager.Interact.performed -= Interact_performed;
    }
}
