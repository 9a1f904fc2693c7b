using UnityEngine;

public class MapTutorialHelper : MonoBehaviour
{
    public GameObject ClinicDoorTutorialIndicator;
    public GameObject MayorOfficeBuildingIndicator;
    public GameObject MayorTableTutorialIndicator;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Runs once: the helper deactivates itself after moving the tutorial indicators on to the
    /// mayor's office.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            ClinicDoorTutorialIndicator.SetActive(false);
            MayorOfficeBuildingIndicator.SetActive(true);
            MayorTableTutorialIndicator.SetActive(true);
            GetComponent<ControllerManager>().enabled = true;
            gameObject.SetActive(false);
        }
    }
}
