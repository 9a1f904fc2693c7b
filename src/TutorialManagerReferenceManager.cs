using UnityEngine;

public class TutorialManagerReferenceManager : MonoBehaviour
{
    public GameObject tutorialIndicator;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Shows the indicator held by this reference.
    /// </summary>
    public void ShowTutorialIndicator()
    {
        tutorialIndicator.SetActive(true);
    }
}
