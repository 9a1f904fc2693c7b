using UnityEngine;
using UnityEngine.UI;


public class KeyProgressManager : MonoBehaviour
{
    Image image;


    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetProgress(float val) {
        // Skips silently when called before Start or no Image is attached.
        if (image) {
            image.fillAmount = val;
        }
    }
}
