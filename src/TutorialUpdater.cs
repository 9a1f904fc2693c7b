using UnityEngine;
using UnityEngine.UI;

public class TutorialUpdater : MonoBehaviour
{
    public Image TutorialImage;
    public Text TutorialText;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Activates the panel itself, so callers need not enable it first.
    /// </summary>
    public void ShowTutorial(Sprite sprite, string tutorial)
    {
        gameObject.SetActive(true);
        TutorialImage.sprite = sprite;
        TutorialText.text = tutorial;
    }
}
