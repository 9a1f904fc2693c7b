/*
 * Draws one row of the store list: icon, localized name, price and quantity. The store manager
 * fills every value once through SetItemValues. After that it only rewrites the quantity text and
 * the plus icon's alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization;
using UnityEngine.InputSystem;

public class BuyListItem : MonoBehaviour
{
     public Image ItemImage;
     public Text ItemName;
     public Text ItemQuantity;
     public Text Price;

     public Image PlusImage;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetItemValues(Sprite sprite, int Quantity, int price, string itemName)
    {
        ItemImage.sprite = sprite;
        ItemQuantity.text = "" + Quantity;
        Price.text = "$" + price.ToString();

        LocalizedString ls = new LocalizedString("ItemsCollection", "" +itemName);        
        
        ItemName.text = ls.GetLocalizedString();
    }

    public void UpdateQuantity(int Quantity)
    {
        ItemQuantity.text = "" + Quantity;
    }

    public void DisablePlusButton()
    {
         // Alpha 0.3 marks that one more unit is unaffordable; EnablePlusButton restores full
         // alpha.
         PlusImage.color = new Color(255, 255, 255, 0.3f);
    }

    public void EnablePlusButton()
    {
         PlusImage.color = new Color(255, 255, 255, 1);
    }
}
