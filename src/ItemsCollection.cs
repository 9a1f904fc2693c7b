using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ItemsCollection : MonoBehaviour
{
    public List<Item> items;
    private static ItemsCollection kept;

    // Start is called before the first frame update
    void Start()
    {
        // Keeps one ItemsCollection: the first to start stays, and any later one destroys itself.
        if (kept != null && kept != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            kept = this;
        }
    }
}
