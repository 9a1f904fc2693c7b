using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static CityShops;

// The general store (x 20): the talk menu, the buy and sell screens under the grocer's marker.
public class ShopTests : EngineTest
{
    static void Stick(string map, float x, float y)
    {
        InputSystemDriver.Move(map + "/Select", new Vector2(x, y));
        EngineHost.Step();
        InputSystemDriver.Move(map + "/Select", Vector2.zero);
        EngineHost.Run(0.6f);
    }

    // (Walk up,) tap Interact, pick an option (-1 Buy, 0 Talk, +1 Sell), open it.
    static void Open(float option, bool walkUp)
    {
        if (walkUp) Street.WalkTo(20);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        Assert.True(ShopMenu.gameObject.activeSelf);
        if (option != 0) Stick("BuySellTalkManager", option, 0);
        InputSystemDriver.Tap("BuySellTalkManager/Interact");
        EngineHost.Step();
    }

    static void Hold()
    {
        InputSystemDriver.Press("BuyManager/Buy");
        EngineHost.Run(1.1f);
        InputSystemDriver.Release("BuyManager/Buy");
        EngineHost.Step();
    }

    [Fact]
    public void TalkingBuyingAndSellingMoveItemsAndMoney()
    {
        Street.Build();
        var player = Scenes.Player;
        var hud = Find<StatsManager>().MoneyText;

        Open(0, true);
        Assert.Equal(("Grocer", "Fresh bread every morning."), (DialogName.text, DialogPage.text));
        InputSystemDriver.Tap("Dialog/Back");

        Open(-1, false); // Back leaves the prompt on
        Assert.True(Buy.BuyCanvas.activeSelf);
        Stick("BuyManager", 1, 0); Stick("BuyManager", 1, 0); // two loaves
        Assert.Equal("$20", Buy.TotalPrice.text);
        Hold();
        Assert.Equal((2, 30f, "$30"), (Street.Items.GetItemQuantity("Bread"), player.Money, hud.text));
        Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == "-$20");
        InputSystemDriver.Tap("BuyManager/Close");
        EngineHost.Step();
        Assert.False(Buy.BuyCanvas.activeSelf);

        Open(1, false); // closing the buy screen leaves the prompt on
        Assert.True(Sell.BuyCanvas.activeSelf);
        Stick("BuyManager", 0, -1); // select the first row: apples
        Stick("BuyManager", 1, 0); Stick("BuyManager", 1, 0); Stick("BuyManager", 1, 0);
        Hold();
        Assert.Equal((0, 45f, "$45"), (Street.Items.GetItemQuantity("Apple"), player.Money, hud.text));
        InputSystemDriver.Tap("BuyManager/Close");
        EngineHost.Step();
        Open(0, false); // closing the sell screen leaves the prompt on too
    }

    // The arrows move again after their short pause: Talk, left to Buy, right back to Talk.
    [Fact]
    public void MenuArrowsMoveAgainAfterTheirPause()
    {
        Street.Build();
        Street.WalkTo(20);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        Stick("BuySellTalkManager", -1, 0);
        Open(1, false);
        Assert.Equal("Fresh bread every morning.", DialogPage.text);
    }

    // A menu without Talk starts on Buy and steps over Talk to Sell; with Talk alone the arrows keep Talk.
    [Fact]
    public void MenuWithoutTalkOpensBuyThenSell()
    {
        Street.Build();
        ShopMenu.ShowTalk = false;
        Open(0, true);
        Assert.True(Buy.BuyCanvas.activeSelf);
        InputSystemDriver.Tap("BuyManager/Close");
        EngineHost.Step();
        Open(1, false);
        Assert.True(Sell.BuyCanvas.activeSelf);
    }

    [Fact]
    public void MenuWithTalkAloneKeepsTalk()
    {
        Street.Build();
        ShopMenu.ShowBuy = ShopMenu.ShowSell = false;
        Open(-1, true);
        Assert.Equal(("Grocer", "Fresh bread every morning."), (DialogName.text, DialogPage.text));
    }

    // Reopened, the sell screen has no row selected: left and right wait for an up/down press.
    [Fact]
    public void SellScreenReopensWithNoRowSelected()
    {
        Street.Build();
        Open(1, true);
        Stick("BuyManager", 0, -1); // apples
        InputSystemDriver.Tap("BuyManager/Close");
        EngineHost.Step();
        Open(1, false);
        Stick("BuyManager", 1, 0);
        Assert.Equal("$0", Sell.TotalPrice.text);
    }

    // An item without a description hides the box; the next item with one shows it again.
    [Fact]
    public void BuyScreenShowsTheDescriptionAgain()
    {
        Street.Build();
        Open(-1, true);
        var box = Buy.ItemDescriptionBox;
        Assert.Equal(("Fresh from the oven.", true), (box.text, box.gameObject.activeSelf));
        Stick("BuyManager", 0, -1);
        Assert.False(box.gameObject.activeSelf);
        Stick("BuyManager", 0, 1);
        Assert.Equal(("Fresh from the oven.", true), (box.text, box.gameObject.activeSelf));
    }

    // A unit that doesn't fit drops beside the shop; the whole cart is paid.
    [Fact]
    public void BuyingPastAFullBagDropsTheRest()
    {
        Street.Build();
        Street.Give(new LightItem { name = "Log", quantity = 5 }); // 20 of 30 free
        Open(-1, true);
        Stick("BuyManager", 0, -1); Stick("BuyManager", 0, -1); // stones, 2 spaces each
        for (int i = 0; i < 11; i++) Stick("BuyManager", 1, 0);
        Hold();
        Assert.Equal((10, 6f), (Street.Items.GetItemQuantity("Stone"), Scenes.Player.Money));
        Assert.Single(Object.FindObjectsOfType<PickableItem>(), p => p.name == "StoneDrop(Clone)");
    }
}
