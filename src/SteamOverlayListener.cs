/*
 * Opens the pause canvas whenever the Steam overlay opens. In Start, only when Steamworks is
 * initialized, it registers a callback for overlay activation. The callback logs each change and
 * activates the canvas from AllCanvasManager when m_bActive is nonzero; closing only logs.
 */
using UnityEngine;
using Steamworks;
using UnityEngine.UI;
using UnityEngine.InputSystem.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class SteamOverlayListener : MonoBehaviour
{
    /// <summary>
    /// Held in a field so the registered callback object stays alive for as long as this component
    /// does.
    /// </summary>
    protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;

    // Start is called before the first frame update
    void Start()
    {
        if (!SteamManager.Initialized) { return; }

        m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);

    }

    private void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
    {

        Debug.Log("Entered");

        if (pCallback.m_bActive != 0)
        {

            Debug.Log("Steam Overlay has been activated");

            FindObjectOfType<AllCanvasManager>().GetPauseCanvas().SetActive(true);

        }
        else
        {

            Debug.Log("Steam Overlay has been closed");
        }
    }
}
