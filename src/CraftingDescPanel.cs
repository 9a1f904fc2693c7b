/*
 * Fills one ingredient slot of a crafting or placement panel. It shows the item's sprite and
 * localized name, and how many the player holds against how many are needed. When the player holds
 * too few, the slot switches to the unavailable look. Both update methods fall back to the
 * player's ItemManager when none is passed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization;


public class CraftingDescPanel : MonoBehaviour
{
    public Image ItemImage;
    public Text ItemName;
    public Text ItemQuantity;

    public string ItemNameText;
    public Sprite UnavailableSprite;
   
    public void UpdateItem(Sprite sprite,string Name, int Quantity,CraftingRecepePanel craftingRecepePanel,ItemManager itemManager)
    {
        PlayerController PC = FindObjectOfType<PlayerController>();
        if (itemManager == null)
        {
            itemManager = PC.GetComponent<ItemManager>();
        }

        // Quantity is the amount required and quantity is the amount held, shown as "x 2/5" when 2
        // of 5 are held.
        int quantity = itemManager.GetItemQuantity(Name);
        ItemImage.sprite = sprite;

        // Name is the key into the "ItemsCollection" table, and ItemNameText keeps that key rather
        // than the translated text.
        var LocalizedItemName = new LocalizedString("ItemsCollection", Name);
        
        ItemName.text = LocalizedItemName.GetLocalizedString();
        ItemNameText = Name;
        ItemQuantity.text = "x " + quantity.ToString() + "/" + Quantity.ToString();
        if(quantity < Quantity)
        {
            DisableItem();
            // A short ingredient also clears the recipe panel's selection; the placement table
            // version does not.
            craftingRecepePanel.isSelected = false;
        }
    }

    public void UpdateItemForPlacementTable(Sprite sprite, string Name, int Quantity,ItemManager itemManager)
    {
        PlayerController PC = FindObjectOfType<PlayerController>();
        if (itemManager == null)
        {
            itemManager = PC.GetComponent<ItemManager>();
        }


        int quantity = itemManager.GetItemQuantity(Name);
        ItemImage.sprite = sprite;
        var LocalizedItemName = new LocalizedString("ItemsCollection", Name);

        ItemName.text = LocalizedItemName.GetLocalizedString();
        ItemNameText = Name;
        ItemQuantity.text = "x " + quantity.ToString() + "/" + Quantity.ToString();
        if (quantity < Quantity)
        {
            DisableItem();
        }
    }

    void DisableItem()
    {
        gameObject.GetComponent<Image>().color = new Color(255f,255f,255f,0.8f);
        gameObject.GetComponent<Image>().sprite = UnavailableSprite;
    }

    
}
