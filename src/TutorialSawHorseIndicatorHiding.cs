using UnityEngine;

public class TutorialSawHorseIndicatorHiding : MonoBehaviour
{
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
        // Does nothing when no SawHorseTutorialHelper is in the scene.
        SawHorseTutorialHelper sawHorseTutorialHelper = FindObjectOfType<SawHorseTutorialHelper>();
        if (sawHorseTutorialHelper != null)
        {
            sawHorseTutorialHelper.TutorialIndicator.SetActive(false);
        }
    }
}
