using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static SmallScene;

// J26 chest storage: a chest with its marker, the shared chest canvas, moving items both ways.
public class ChestTests : EngineTest
{
    PlayerController player;
    TrunkItemsCanvasManager chest;

    void Build(params LightItem[] inventory)
    {
        EngineHost.Build(() =>
        {
            player = Player(0, inventory);
            var go = Obj("Chest");
            go.AddComponent<BoxCollider2D>();
            go.AddComponent<AudioSource>();
            go.AddComponent<TrunkSoundManager>();
            var marker = go.AddComponent<MarkerHandler>();
            chest = go.AddComponent<TrunkItemsCanvasManager>();
            chest.isOriginal = true; chest.MaxSpaceInTrunk = 20;
            chest.TrunkItems = new List<LightItem> { new LightItem { name = "Cake", quantity = 5 }, new LightItem { name = "Brocula", quantity = 2 } };
            var opener = Obj("Opener", go, false);
            opener.AddComponent<TrunkOpener>().TrunkItemsCanvasManagerObject = chest;
            marker.GameObjectToBeEnabled = opener;

            var canvas = chest.TrunkCanvas = Obj("TrunkCanvas", null, false);
            chest.TrunkPanel = Obj("TrunkHighlight", canvas, false); chest.PlayerPanel = Obj("PlayerHighlight", canvas, false);
            chest.TrunkContentArea = Obj("TrunkContent", canvas); chest.InventoryContentArea = Obj("InventoryContent", canvas);
            chest.TabImage = Obj("Tab", canvas);
            chest.ThreeTogglePanelPrefab = Prefab("Row");
            var toggle = chest.TogglePrefab = Prefab("Toggle");
            toggle.AddComponent<Toggle>();
            Add<Image>("Icon", toggle).gameObject.AddComponent<ItemImageManager>();
            Txt("Quantity", toggle);
            Button Btn(string name) { var b = Add<Button>(name, canvas); Add<Image>("Progress", b.gameObject).gameObject.AddComponent<KeyProgressManager>(); return b; }
            chest.MoveOneToInventoryButton = Btn("OneToInventory"); chest.MoveAllToInventoryButton = Btn("AllToInventory");
            chest.MoveOneToTrunkButton = Btn("OneToTrunk"); chest.MoveAllToTrunkButton = Btn("AllToTrunk");
            chest.SpaceInTrunkImage = Add<Image>("TrunkSpace", canvas); chest.SPaceInInventoryImage = Add<Image>("InventorySpace", canvas);
            chest.SpaceInTrunkText = Txt("TrunkSpaceText", canvas); chest.SpaceInInventoryText = Txt("InventorySpaceText", canvas);
            foreach (var side in new[] { "Trunk", "Player" })
                foreach (var f in new[] { "NameText", "QuantityText", "StaminaText", "HealthText", "SpaceText" })
                    typeof(TrunkItemsCanvasManager).GetField(side + "Item" + f).SetValue(chest, Txt(side + f, canvas));
            chest.TrunkItemImage = Add<Image>("TrunkItemImage", canvas); chest.PlayerItemImage = Add<Image>("PlayerItemImage", canvas);
        });
        EngineHost.Step();
        chest.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Run(0.6f); // transfers are taken half a second after opening
    }

    static string[] Labels(GameObject area) => area.GetComponentsInChildren<Toggle>().Select(t => t.GetComponentInChildren<Text>().text).ToArray();

    void Key(string action) { InputSystemDriver.Tap("Trunk/" + action); EngineHost.Step(2); }

    [Fact]
    public void MovesItemsBetweenChestAndInventory()
    {
        Build(new LightItem { name = "Brocula", quantity = 1 });
        var inventory = player.GetComponent<ItemManager>();
        Assert.True(chest.TrunkCanvas.activeSelf);
        Assert.Equal(new[] { "5", "2" }, Labels(chest.TrunkContentArea));

        Key("TransferOne"); // one cake out
        Key("Switch");
        Key("TransferAll"); // the brocula in, onto the chest's brocula
        Assert.Equal((1, 0), (inventory.GetItemQuantity("Cake"), inventory.GetItemQuantity("Brocula")));
        Assert.Equal(new[] { "4", "3" }, Labels(chest.TrunkContentArea));
        Assert.Equal(new[] { "1" }, Labels(chest.InventoryContentArea));
        Assert.Equal(("13 / 20", "29 / 30"), (chest.SpaceInTrunkText.text, chest.SpaceInInventoryText.text));
        Assert.Matches("^1 x .+ moved$", Assert.Single(Notifications())); // shown one at a time

        Key("Close");
        Assert.False(chest.TrunkCanvas.activeSelf);
        InputSystemDriver.Tap("Marker/Interact"); // the prompt stays on after closing
        EngineHost.Step(2);
        Assert.True(chest.TrunkCanvas.activeSelf);
    }

    // The move buttons weigh the selected chest item against the inventory's free space.
    [Fact]
    public void MoveButtonsFollowTheInventorysFreeSpace()
    {
        Build(new LightItem { name = "Brocula", quantity = 27 }); // 3 free; the five cakes are selected
        Assert.Equal((true, false), (chest.MoveOneToInventoryButton.interactable, chest.MoveAllToInventoryButton.interactable));
        chest.MoveOneToInventoryButton.onClick.Invoke();
        EngineHost.Step(2);
        Assert.Equal(1, player.GetComponent<ItemManager>().GetItemQuantity("Cake"));
        Assert.Equal(new[] { "4", "2" }, Labels(chest.TrunkContentArea));
    }
}
