/*
 * Fills a description panel for a selected recipe or fuel: a localized name and sprite at the top
 * and, for recipes, one ingredient row per item under ContentArea. Each call first removes the
 * previous rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

public class CraftinngItemListPanelManager : MonoBehaviour
{
    public GameObject CraftingDescPanelPrefab;
    public GameObject ContentArea;
    public Image ItemImage;
    public Text ItemName;

    public void ResetAndUpdate(Recepie recepie, CraftingRecepePanel craftingRecepePanel, ItemManager itemManager)
    {
        DestroyOldDescItemPanels();

        SetItemNameAndSprite(recepie.RecepieName, recepie.RecepieSprite);

        int count = 0;
        foreach (var item in recepie.recepieItems)
        {
            GameObject newObj = Instantiate(CraftingDescPanelPrefab);
            newObj.transform.SetParent(ContentArea.transform, false);
            // Rows stack 50 units apart starting at -25: the first at -25, the second at -75, the
            // third at -125.
            newObj.transform.localPosition = new Vector3(0, -25 + count * -50, 0);
            newObj.GetComponent<CraftingDescPanel>().UpdateItem(item.ItemSprite, item.ItemName, item.ItemQuantity, craftingRecepePanel,itemManager);
            count++;
        }
    }

    public void ShowFuelDesc(Fuel fuel, Sprite fuelSprite)
    {
        DestroyOldDescItemPanels();

        SetItemNameAndSprite(fuel.FuelName, fuelSprite);
    }

    private void SetItemNameAndSprite(string _name, Sprite _sprite)
    {
        // The name is used as a key into the ItemsCollection localization table.
        LocalizedString localizedItemString = new LocalizedString { TableReference = "ItemsCollection", TableEntryReference = _name };
        ItemName.text = localizedItemString.GetLocalizedString();
        ItemImage.sprite = _sprite;
    }

    private void DestroyOldDescItemPanels()
    {
        // Children are gathered into a list and then destroyed; Destroy takes effect at the end of
        // the frame.
        List<Transform> childs = new List<Transform>();
        foreach (Transform child in ContentArea.transform)
        {
            childs.Add(child);
        }
        foreach (Transform item in childs)
        {
            Destroy(item.gameObject);
        }
    }
}
