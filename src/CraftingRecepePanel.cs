/*
 * One recipe entry in a crafting list. It shows a sprite, a localized name and a count, can be
 * dimmed to mark it unavailable, and toggles its add button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization;

public class CraftingRecepePanel : MonoBehaviour
{
    /// <summary>
    /// Stores the raw item key; the displayed text is the localized version of it.
    /// </summary>
    public string recipieName;
    public Image recepieImage;
    public Text recepieText;

    public Image CraftingItemBackground;

    public Text countText;

    public GameObject addButton;

    public bool isSelected;


    void Start()
    {
        
    }


    void Update()
    {
        
    }

    public void SetRecepie(Sprite itemSprite, string itemName)
    {
        recepieImage.sprite = itemSprite;
        recipieName = itemName;
        // The item name is used as the entry key in the "ItemsCollection" localization table.
        LocalizedString itemDisplayName = new LocalizedString { TableReference = "ItemsCollection", TableEntryReference = itemName };

        recepieText.text = itemDisplayName.GetLocalizedString();

        // Setting a recipe marks it selected; only DisableRecipie clears the flag.
        isSelected = true;
    }

    public void DisableRecipie()
    {
        // Alpha 0.5 dims both the icon and its background.
        recepieImage.color = new Color(255, 255, 255, 0.5f);
        CraftingItemBackground.color = new Color(255, 255, 255, 0.5f);
        isSelected = false;
    }

    public void UpdateCount(int quantity)
    {
        // A quantity of 3 displays as "X 3".
        countText.text = "X " + quantity.ToString();
    }

    public void ShowButton()
    {
        addButton.SetActive(true);
    }

    public void HideButton()
    {
        addButton.SetActive(false);
    }
}
