/*
 * Deactivates its GameObject at Start unless isDemo is ticked, so only objects flagged isDemo stay
 * visible.
 */
using UnityEngine;

public class ShowInDemo : MonoBehaviour
{
    public bool isDemo;
    private void Start()
    {
        if(isDemo == false)
        {
            Debug.Log("Called from isDemo");
            gameObject.SetActive(false);
        }
    }
}
