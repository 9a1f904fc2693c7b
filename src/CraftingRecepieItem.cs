using UnityEngine;
using UnityEngine.UI;

public class CraftingRecepieItem : MonoBehaviour
{
    public Image itemImage;
    public Text itemQuantityText;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetItemInfo(Sprite itemSprite, int quantity)
    {
        itemImage.sprite = itemSprite;
        itemQuantityText.text = quantity.ToString();
    }

    public void DisableItem()
    {
        // Channels above 1 are clamped, so this only halves the alpha of the icon and the item's
        // own background Image.
        itemImage.color = new Color(255, 255, 255, 0.5f);
        GetComponent<Image>().color = new Color(255, 255, 255, 0.5f);
    }
}
