using UnityEngine;

/// <summary>
/// Toggles TutorialIndicator. Customer hides it once a tutorial order panel is destroyed.
/// </summary>
public class BatTutorialIndicatorManager : MonoBehaviour
{
    public GameObject TutorialIndicator;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ShowTutorialIndicator()
    {
        TutorialIndicator.SetActive(true);
    }

    public void HideTutorialIndicator()
    {
        TutorialIndicator.SetActive(false);
    }
}
