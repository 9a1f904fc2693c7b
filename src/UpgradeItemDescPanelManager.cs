/*
 * Fills one row of the upgrade requirement list. It keeps the raw item name, looks up the
 * localized name in the ItemsCollection table with that name as key, and shows the icon and the
 * quantity text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization;

public class UpgradeItemDescPanelManager : MonoBehaviour
{
    public Text ItemName;
    public Image ItemImage;
    public Text ItemQuantity;
    public string ItemNameText;
    public void UpdateDescPanel(string itemname, Sprite itemSprite, string quantity)
    {
        ItemNameText = itemname;
        LocalizedString localKey=new LocalizedString("ItemsCollection", itemname);        
        ItemName.text = localKey.GetLocalizedString();
        ItemImage.sprite = itemSprite;
        ItemQuantity.text = quantity;
    }
}
