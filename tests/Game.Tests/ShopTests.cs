using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static SmallScene;

// J20 the shop: talk menu, buy and sell screens under the shopkeeper's marker.
public class ShopTests : EngineTest
{
    PlayerController player;
    GameObject keeper;
    BuySellTalkManager menu;
    BuyCanvasManager buy;
    SellCanvasManager sell;

    void Build()
    {
        EngineHost.Build(() =>
        {
            player = Player(100, new LightItem { name = "Cake", quantity = 3 });
            var items = Find<ItemsCollection>().items;
            items[0].Description = "Sweet.";
            keeper = Obj("Shopkeeper");
            keeper.AddComponent<BoxCollider2D>();
            var marker = keeper.AddComponent<MarkerHandler>();
            menu = Obj("Menu", keeper, false).AddComponent<BuySellTalkManager>();
            marker.GameObjectToBeEnabled = menu.gameObject;
            menu.markerHandler = marker;
            menu.ShowBuy = menu.ShowSell = menu.ShowTalk = true;
            menu.BuySellTalkCanvas = Obj("MenuCanvas", null, false);
            menu.BuySellTalkPanel = Obj("Panel", menu.BuySellTalkCanvas);
            foreach (var f in new[] { "BuyPanel", "SellPanel", "TalkPanel", "BuyArrow", "SellArrow", "TalkArrow" })
                typeof(BuySellTalkManager).GetField(f).SetValue(menu, Obj(f, menu.BuySellTalkPanel));
            menu.PersonNameText = Txt("Name", menu.BuySellTalkPanel);
            menu.PersonName = "Baker";
            menu.dialogOpener = Obj("Dialog", keeper, false);

            var row = Prefab("Row");
            row.AddComponent<Image>();
            var li = row.AddComponent<BuyListItem>();
            li.ItemImage = Add<Image>("Icon", row); li.PlusImage = Add<Image>("Plus", row);
            li.ItemName = Txt("ItemName", row); li.ItemQuantity = Txt("Quantity", row); li.Price = Txt("Price", row);
            var money = Prefab("MoneyConsumed");
            money.AddComponent<Text>();
            var prices = new List<BuyItem> { new BuyItem { ItemName = "Cake", Price = 10 }, new BuyItem { ItemName = "Brocula", Price = 4 } };

            var b = Obj("Buy", keeper, false);
            b.AddComponent<AudioSource>();
            buy = b.AddComponent<BuyCanvasManager>();
            buy.buyItems = prices; buy.ItemsPerColumn = 5; buy.StoreName = "Bakery";
            buy.BuyCanvas = Obj("BuyCanvas", null, false);
            buy.PanelParent = Obj("Panels", b); buy.ItemPanel = Obj("Items", buy.PanelParent); // rows are built while BuyCanvas is off
            buy.StoreText = Txt("Store", buy.BuyCanvas); buy.TotalPrice = Txt("Total", buy.BuyCanvas);
            buy.ItemName = Txt("ItemName", buy.BuyCanvas); buy.ItemDescriptionBox = Txt("Description", buy.BuyCanvas);
            buy.ItemStatsBox = Txt("Stats", buy.BuyCanvas);
            buy.BuySlider = Add<Slider>("Slider", buy.BuyCanvas); buy.SliderFill = Obj("Fill", buy.BuyCanvas, false);
            buy.BuyListItemPanelPrefab = row; buy.MoneyConsumedPrefab = money;
            buy.scrollRect = Add<ScrollRect>("Scroll", buy.BuyCanvas);
            buy.scrollRect.content = (RectTransform)buy.ItemPanel.transform; buy.scrollRect.viewport = (RectTransform)buy.PanelParent.transform;
            menu.buyManagerOpener = b;

            sell = Obj("Sell", keeper, false).AddComponent<SellCanvasManager>();
            sell.buyItems = new List<BuyItem> { new BuyItem { ItemName = "Cake", Price = 15 } }; sell.ItemsPerColumn = 5;
            sell.BuyCanvas = Obj("SellCanvas", null, false);
            sell.PanelParent = Obj("Panels", sell.gameObject);
            sell.StoreText = Txt("Store", sell.BuyCanvas); sell.TotalPrice = Txt("Total", sell.BuyCanvas);
            sell.BuySlider = Add<Slider>("Slider", sell.BuyCanvas); sell.SliderFill = Obj("Fill", sell.BuyCanvas, false);
            sell.BuyListItemPanelPrefab = row; sell.MoneyConsumedPrefab = money;
            menu.sellManagerOpener = sell.gameObject;
        });
        EngineHost.Step();
    }

    void Stick(string map, float x, float y)
    {
        InputSystemDriver.Move(map + "/Select", new Vector2(x, y));
        EngineHost.Step();
        InputSystemDriver.Move(map + "/Select", Vector2.zero);
        EngineHost.Run(0.6f);
    }

    // (Walk up,) tap Interact, pick an option (-1 Buy, +1 Sell from Talk), open it.
    void Open(float option, bool walkUp)
    {
        if (walkUp) keeper.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        Assert.True(menu.gameObject.activeSelf);
        Stick("BuySellTalkManager", option, 0);
        InputSystemDriver.Tap("BuySellTalkManager/Interact");
        EngineHost.Step();
    }

    void Hold()
    {
        InputSystemDriver.Press("BuyManager/Buy");
        EngineHost.Run(1.1f);
        InputSystemDriver.Release("BuyManager/Buy");
        EngineHost.Step();
    }

    [Fact]
    public void BuyingAndSellingMoveItemsAndMoney()
    {
        Build();
        var inventory = player.GetComponent<ItemManager>();
        var hud = Find<StatsManager>().MoneyText;

        Open(-1, true);
        Assert.True(buy.BuyCanvas.activeSelf);
        Stick("BuyManager", 1, 0); Stick("BuyManager", 1, 0); // two cakes
        Assert.Equal("$20", buy.TotalPrice.text);
        Hold();
        Assert.Equal((5, 80f, "$80"), (inventory.GetItemQuantity("Cake"), player.Money, hud.text));
        Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == "-$20");
        InputSystemDriver.Tap("BuyManager/Close");
        EngineHost.Step();
        Assert.False(buy.BuyCanvas.activeSelf);

        Open(1, false); // closing the buy screen leaves the prompt on
        Assert.True(sell.BuyCanvas.activeSelf);
        Stick("BuyManager", 0, -1); // select the first row
        Stick("BuyManager", 1, 0); Stick("BuyManager", 1, 0); Stick("BuyManager", 1, 0);
        Hold();
        Assert.Equal((2, 125f, "$125"), (inventory.GetItemQuantity("Cake"), player.Money, hud.text));
    }

    // An item without a description hides the box; the next item with one shows it again.
    [Fact]
    public void BuyScreenShowsTheDescriptionAgain()
    {
        Build();
        Open(-1, true);
        var box = buy.ItemDescriptionBox;
        Assert.Equal(("Sweet.", true), (box.text, box.gameObject.activeSelf));
        Stick("BuyManager", 0, -1);
        Assert.False(box.gameObject.activeSelf);
        Stick("BuyManager", 0, 1);
        Assert.Equal(("Sweet.", true), (box.text, box.gameObject.activeSelf));
    }
}
