using UnityEngine;

public class HideInDemo : MonoBehaviour
{
    public bool isDemo;
    // Start is called before the first frame update
    void Start()
    {
        // Only hides the object at Start; it is never shown again by this script.
        if (isDemo) {
            Debug.Log("Called from isDemo");
            this.gameObject.SetActive(false);
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
