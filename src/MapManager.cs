/*
 * Shows a map. While it is enabled, the player action map is off and the map action map is on. The
 * close action returns dialog control to the player and hides the map, which re-enables player
 * input.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class MapManager : MonoBehaviour
{
    private PlayerInputActions playerInputActions;
    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }
    void Start()
    {
        playerInputActions.Map.Close.performed += Close_performed;
    }

    private void Close_performed(InputAction.CallbackContext obj)
    {
        FindObjectOfType<PlayerController>().HandleDialogHiding();
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // These maps belong to this component's own PlayerInputActions instance, which is created
        // in Awake.
        playerInputActions.Player.Disable();
        playerInputActions.Map.Enable();
    }

    private void OnDisable()
    {
        playerInputActions.Player.Enable();
        playerInputActions.Map.Disable();
    }
    private void OnDestroy()
    {
        playerInputActions.Map.Close.performed -= Close_performed;
    }


}
