/*
 * Fills the shared item info panel with a name, a quantity text and a sprite, then moves it to one
 * of two anchors depending on whether the trunk side or the inventory side is selected. The
 * anchor's world position is copied, so the panel follows wherever those objects are placed.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrunkItemInfoPanelManager : MonoBehaviour
{
    public Text ItemNameText;
    public Text ItemQuantityText;
    public Image ItemImage;
    public GameObject TrunkInfoLocation;
    public GameObject InventoryInfoLocation;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void UpdateItemInfoPanel(string ItemName, string ItemQuantity, Sprite ItemSprite, bool IsTrunkSelected)
    {
        ItemNameText.text = ItemName;
        ItemQuantityText.text = ItemQuantity;
        ItemImage.sprite = ItemSprite;
        if (IsTrunkSelected)
        {
            transform.position = TrunkInfoLocation.transform.position;
        } else
        {
            transform.position = InventoryInfoLocation.transform.position;
        }
    }
}
