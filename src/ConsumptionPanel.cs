/*
 * A single on-screen consumption message: it shows its text and keeps the manager that spawned it.
 * When it is done, it asks that manager to drop this message and spawn the next one, and it
 * destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConsumptionPanel : MonoBehaviour
{

    public ConsumtionNotificationManager consumtionNotificationManager;
    public Text text;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Called by the manager right after it creates the panel, so the back-reference used by
    /// ShowNextNotificationFromParent is set before that can run.
    /// </summary>
    public void SetUpNewPanel(ConsumtionNotificationManager consumtionNotificationManagerFromParent, string message)
    {
        text.text = message;
        consumtionNotificationManager = consumtionNotificationManagerFromParent;
    }

    public void HandleAnimationEnd()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Passing true makes the manager remove the head of its queue, which is this panel's message,
    /// before it shows the next one.
    /// </summary>
    public void ShowNextNotificationFromParent()
    {
        consumtionNotificationManager.ShowNextNotification(true);
    }
}
