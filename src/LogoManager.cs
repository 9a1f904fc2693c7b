/*
 * Animation-end callbacks that hand control to the story manager, first to the next logo and then
 * to the first dialog, hiding this object each time.
 */
using UnityEngine;

public class LogoManager : MonoBehaviour
{
    public StoryManager storyManager;
    public void EndLogo1Animation()
    {
        storyManager.ShowBroculaLogo();
        this.gameObject.SetActive(false);
    }


    public void EndLogo2Animation()
    {
        storyManager.ShowFirstDialog();
        this.gameObject.SetActive(false);
    }
}
