/*
 * Displays one recipe row of the placement menu: a localized title and an image with a quantity
 * for each ingredient. PlacementTable.BuildList fills ItemName and placementItems and then calls
 * UpdatePlacementItemsInUI. That method writes item i into container i and destroys the trailing
 * containers left unused. HandleHidden removes every ingredient display for a hidden recipe.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization;

public class PlacementItemPanel : MonoBehaviour
{
    public string ItemName;
    public Text ItemText;
    public List<PlacementItem> placementItems;
    public List<PlacementItemContainer> placementItemContainers;

    public GameObject ArrowImage;

    private void Start()
    {
        UpdatePlacementItemsInUI();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UpdatePlacementItemsInUI()
    {
        // ItemName doubles as the key into the CraftingInitiatorNames table.
        LocalizedString ItemLocalized = new LocalizedString("CraftingInitiatorNames", ItemName);
        ItemText.text = ItemLocalized.GetLocalizedString();

        int i = 0;
        // There must be at least as many containers as items, since container i shows item i.
        foreach (PlacementItem placementItem in placementItems)
        {
            placementItemContainers[i].itemImage.sprite = placementItem.itemImage;
            placementItemContainers[i].QuantityText.text = "x " + placementItem.Quantity;
            
            i++;
        }

        RemoveExtraItemPanels();
    }

    public void HandleHidden(bool isHidden)
    {
        if (isHidden == true)
        {
            foreach (PlacementItemContainer placementItemContainer in placementItemContainers)
            {
                // Containers stay in the list; only their image and text objects are destroyed.
                Destroy(placementItemContainer.itemImage.gameObject);
                Destroy(placementItemContainer.QuantityText.gameObject);
            }
        }
    }

    /// <summary>
    /// While there are more containers than items, this removes the last container and recurses
    /// once per extra one. For example, 2 items with 4 containers destroy the 4th container, then
    /// the 3rd.
    /// </summary>
    private void RemoveExtraItemPanels()
    {
        if (placementItems.Count < placementItemContainers.Count)
        {
            PlacementItemContainer itemContainerToRemove = placementItemContainers[placementItemContainers.Count - 1];
            

            Destroy(itemContainerToRemove.itemImage.gameObject);
            Destroy(itemContainerToRemove.QuantityText.gameObject);
            placementItemContainers.RemoveAt(placementItemContainers.Count - 1);
            
            RemoveExtraItemPanels();
        }
    }
}

[System.Serializable]
public class PlacementItem
{
    public Sprite itemImage;
    public int Quantity;
}

[System.Serializable]
public class PlacementItemContainer
{
    public Image itemImage;
    public Text QuantityText;
}
