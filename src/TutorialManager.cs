/*
 * Shows a sequence of tutorial pages after any collider enters this object's 2D trigger. While
 * open, each frame pushes the current item's sprite and text to the canvas's TutorialUpdater. Each
 * Fire1 release advances one page. After the last page it hides the canvas, releases the player's
 * dialog state and destroys this object.
 */
using Cinemachine;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
    public GameObject TutorialCanvas;
    public List<TutorialItem> tutorialItems;
    bool isOpen;
    int Selected;
    // Start is called before the first frame update
    void Start()
    {
        Selected = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (isOpen)
        {
            TutorialCanvas.GetComponent<TutorialUpdater>().ShowTutorial(tutorialItems[Selected].sprite, tutorialItems[Selected].text);
            if (Input.GetButtonUp("Fire1"))
            {
                Selected++;
                // With 3 items, the third release makes Selected 3 and ends the sequence;
                // destroying the object keeps Update from indexing past the list.
                if (Selected >= tutorialItems.Count)
                {
                    TutorialCanvas.SetActive(false);
                    FindObjectOfType<PlayerController>().HandleDialogHiding();
                    Destroy(gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Any collider opens the tutorial, and entering again only repeats the player's dialog-showing
    /// call.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        isOpen = true;
        FindObjectOfType<PlayerController>().HandleDialogShowing();
    }

}

[Serializable]
public class TutorialItem
{
    public Sprite sprite;
    public string text;
}
