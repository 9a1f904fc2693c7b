using UnityEngine;

public class PlayerTutorialHelper : MonoBehaviour
{
    public TutorialItemManager tutorialItemManager;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Forwards item pickups to the tutorial manager; tutorialItemManager must be assigned in the
    /// inspector.
    /// </summary>
    public void HandleItem(string itemName)
    {
        Debug.Log("Handle Item called with " + itemName);
        tutorialItemManager.HandleItem(itemName);
    }
}
