/*
 * Represents one box slot. It tracks whether it holds a box and that box's type and price, and it
 * shows the sprite indexed by that type, where index 0 is the empty look.
 */
using UnityEngine;

public class BoxStockPileManager : MonoBehaviour
{
    public int id;
    public int BoxType;
    public int Price;
    public Sprite[] BoxStockPileSprites;
    public bool hasBox;

    private SpriteRenderer spriteRenderer;
    // Start is called before the first frame update
    void Start()
    {
        UpdateSprites();
    }

    /// <summary>
    /// Fetches the renderer on every call, so a save load that calls this before Start still works.
    /// BoxType must be a valid index into the sprite array.
    /// </summary>
    public void UpdateSprites()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.sprite = BoxStockPileSprites[BoxType];
    }

    /// <summary>
    /// Does nothing when no box is held; otherwise empties the slot back to type 0.
    /// </summary>
    public void UseBox()
    {
        if (hasBox)
        {
            hasBox = false;
            BoxType = 0;
            spriteRenderer.sprite = BoxStockPileSprites[0];
            GetComponent<ShowTask>().enabled = true;
        }
    }

    /// <summary>
    /// Returns false without changing anything when a box is already held.
    /// </summary>
    public bool AddBox(int boxType,int price)
    {
        if (!hasBox)
        {
            BoxType = boxType;
            Price = price;
            spriteRenderer.sprite = BoxStockPileSprites[boxType];
            hasBox = true;
            HandleAnalytics("BOXDEPOSITED", "BOXTYPE", boxType.ToString());
            return true;
        }
        return false;
    }

    public int GetBoxQuantity()
    {
        return BoxType;
    }
    
    private void HandleAnalytics(string CustomEventName, string CustomEventKey, string CustomEventValue)
    {
        FindObjectOfType<UnityAnalyticsManager>().TriggerAnalytics(CustomEventName, CustomEventKey, CustomEventValue);
    }
}
