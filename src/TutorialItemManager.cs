/*
 * Advances a tutorial by item name. Enabling it enables the PlayerTutorialHelper on the scene's
 * PlayerController and gives that helper a reference to this manager. In HandleItem, a matching
 * unfinished item either sets the bat's dialog number and shows its indicator or, as the last
 * item, shows the indicators of customers ordering that item. When the step goes through, every
 * item up to and including the match is marked done, its blocker removed and its earlier
 * indicators hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialItemManager : MonoBehaviour
{
    public DialogManager BatDialogManager;
    public List<PlayerTutorialHelperItem> playerTutorialHelperItems;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Needs a PlayerController with a PlayerTutorialHelper in the scene.
    /// </summary>
    private void OnEnable()
    {
        PlayerTutorialHelper playerTutorialHelper =
            FindObjectOfType<PlayerController>().GetComponent<PlayerTutorialHelper>();
        playerTutorialHelper.enabled = true;
        playerTutorialHelper.tutorialItemManager = this;
    }

    public void HandleItem(string itemname)
    {
        Debug.Log("Handle Item called" + itemname);

        int index = 0;
        foreach(PlayerTutorialHelperItem item in playerTutorialHelperItems)
        {
            // An item already marked done is ignored, so repeating a finished step does nothing.
            if (item.itemname == itemname && !item.isDone)
            {
                Debug.Log("item found at index: " + index);
                if (!item.isLastItem)
                {
                    // Points the bat's dialog at this step's dialognum.
                    BatDialogManager.CurrentQuestDialogNumber = item.dialognum;
                    item.TutorialIndicator.SetActive(true);
                    // Example: matching the item at index 2 marks items 0, 1 and 2 done, even
                    // steps the player skipped.
                    SetDoneToPreviousItems(index);
                }
                else
                {
                    // For the last step, each BatTutorialIndicatorManager whose Customer on the
                    // same object orders itemname shows its indicator.
                    bool IsCustomerFound = false;
                    BatTutorialIndicatorManager[] batTutorialIndicatorManagers =
                        FindObjectsOfType<BatTutorialIndicatorManager>();
                    foreach(BatTutorialIndicatorManager batTutorialIndicatorManager in batTutorialIndicatorManagers)
                    {
                        if (batTutorialIndicatorManager.GetComponent<Customer>().OrderName == itemname)
                        {
                            IsCustomerFound = true;
                            batTutorialIndicatorManager.ShowTutorialIndicator();
                        }
                    }

                    // With no such customer in the scene nothing is marked done, so the item can
                    // match again on a later call.
                    if (IsCustomerFound == true)
                    {
                        item.TutorialIndicator.SetActive(false);
                        // Turns off the MarkerHandler on this object, which must have one.
                        GetComponent<MarkerHandler>().enabled = false;
                        SetDoneToPreviousItems(index);
                    }
                }
            }
            index++;
        }
    }

    /// <summary>
    /// Inclusive of index: each item up to it has its blocker hidden, is marked done and has its
    /// PreviousTutorialIndicators turned off.
    /// </summary>
    private void SetDoneToPreviousItems(int index)
    {
        int itemIndex = 0;
        foreach (PlayerTutorialHelperItem item in playerTutorialHelperItems)
        {
            if (itemIndex <= index)
            {
                item.PlayerBlocker.SetActive(false);
                item.isDone = true;
                foreach(GameObject previousTutorialIndicator in item.PreviousTutorialIndicators)
                {
                    previousTutorialIndicator.SetActive(false);
                }
            }
            itemIndex++;
        }
    }
}

/// <summary>
/// One tutorial step set up in the Inspector; isLastItem switches HandleItem to the customer
/// search.
/// </summary>
[Serializable]
public class PlayerTutorialHelperItem
{
    public string itemname;
    public int dialognum;
    public bool isDone=false;
    public GameObject PlayerBlocker;
    public GameObject TutorialIndicator;
    public List<GameObject> PreviousTutorialIndicators;
    public bool isLastItem;
}
