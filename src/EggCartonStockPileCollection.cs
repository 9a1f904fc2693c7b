/*
 * Tracks a stock pile of egg cartons holding up to four and shows one sprite per count. The count
 * is kept both in TotalEggCartons and in the attached ItemManager under "Egg Carton". AddEggCarton
 * adds one to both and posts a localized notification, and UseEggCartons removes all of them from
 * both. Start or UpdateSprite loads the count from the ItemManager or from a save. Start must run
 * before the other methods, because it fetches the SpriteRenderer they draw with.
 */
using UnityEngine;
using UnityEngine.Localization;

public class EggCartonStockPileCollection : MonoBehaviour
{
    public int TotalEggCartons;

    public Sprite[] EggCartonSprites;

    public int AlreadySubmitted;

    private SpriteRenderer spriteRenderer;

    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // The sprite index equals the carton count, so the array needs entries 0 through 4.
        spriteRenderer.sprite = EggCartonSprites[TotalEggCartons];

        LightItem item = new LightItem();

        item.name = "Egg Carton";

        ItemManager itemManager = GetComponent<ItemManager>();
        // A saved ItemManager quantity overrides TotalEggCartons and the sprite chosen from it.
        if (itemManager.hasItem("Egg Carton") == true)
        {
            TotalEggCartons = itemManager.GetItemQuantity("Egg Carton");
            spriteRenderer.sprite = EggCartonSprites[itemManager.GetItemQuantity("Egg Carton")];
        }
    }

    public void UseEggCartons()
    {
        if (TotalEggCartons > 0)
        {
            // The count is zeroed before removal, and the copy supplies how many cartons to remove
            // from the ItemManager.
            int TotalEggCartonsTemp = TotalEggCartons;
            TotalEggCartons = 0;
            GetComponent<ItemManager>().RemoveItems("Egg Carton", TotalEggCartonsTemp);
            spriteRenderer.sprite = EggCartonSprites[0];
        }
    }

    public bool AddEggCarton()
    {
        // At four cartons further adds are refused and the method returns false, so the caller can
        // tell nothing was added.
        if (TotalEggCartons < 4)
        {
            LightItem item = new LightItem();

            item.name = "Egg Carton";

            GetComponent<ItemManager>().AddItem(item, 1);

            TotalEggCartons++;
            spriteRenderer.sprite = EggCartonSprites[TotalEggCartons];

            LocalizedString ItemLocalized = new LocalizedString("MainCityUI", "eggcartonmessage");

            HandleNotification(ItemLocalized.GetLocalizedString());

            return true;
        }

        return false;
    }

    private void HandleNotification(string message)
    {
        ConsumtionNotificationManager cnm = FindObjectOfType<ConsumtionNotificationManager>();
        cnm.ShowNotifications(message);

    }

    public void UpdateSprite(int totalEggCartonsFromSave, int AlreadySubmittedFromSave)
    {
        TotalEggCartons = totalEggCartonsFromSave;
        AlreadySubmitted = AlreadySubmittedFromSave;
        spriteRenderer.sprite = EggCartonSprites[TotalEggCartons];
    }
}
