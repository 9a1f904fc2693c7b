using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ItemsCollection : MonoBehaviour
{
    public List<Item> items;

    // Start is called before the first frame update
    void Start()
    {
        // Keeps one ItemsCollection: at Start any instance that finds another one destroys itself.
        if (FindObjectsOfType<ItemsCollection>().Length > 1)
        {
            Destroy(this.gameObject);
        }
    }
}
