/*
 * Drives one row of the task list: HandleTrack and HandleUnTrack toggle SelectImage, ShowCompleted
 * shows DoneImage, UpdateIndex stores the row's index string, and the select pair toggles the row
 * background.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskListItemManager : MonoBehaviour
{
    public GameObject SelectImage;
    public GameObject DoneImage;
    public string ItemIndex;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void HandleTrack()
    {
        SelectImage.SetActive(true);
    }

    public void HandleUnTrack()
    {
        SelectImage.SetActive(false);
    }

    public void HandleSelect()
    {
        // Only alpha differs between select and unselect: 1 shows the row's Image, and 0 in
        // HandleUnSelect makes it transparent.
        GetComponent<Image>().color = new Color(255, 255, 255, 1);
    }

    public void UpdateIndex(string Index)
    {
        ItemIndex = Index;
    }

    public void HandleUnSelect()
    {
        GetComponent<Image>().color = new Color(255, 255, 255, 0);
    }

    public void ShowCompleted()
    {
        DoneImage.SetActive(true);
    }
}
