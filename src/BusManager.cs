using UnityEngine;

/// <summary>
/// The bus stop's opener: the stop's marker enables this object, which opens the ticket menu.
/// BusTicketCanvasManager hides this object again on close, so the marker can reopen it.
/// </summary>
public class BusManager : MonoBehaviour
{
    public GameObject BusTicketCanvas;

    private void OnEnable()
    {
        BusTicketCanvas.SetActive(true);
    }
}
