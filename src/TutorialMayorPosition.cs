using UnityEngine;

public class TutorialMayorPosition : MonoBehaviour
{
    public GameObject MayorNPC;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnEnable()
    {
        // Moves the mayor to this spot and then deactivates itself, so each enable places him only
        // once.
        MayorNPC.transform.position = this.gameObject.transform.position;
        gameObject.SetActive(false);
    }
}
