using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static SmallScene;

// J45: the unlock screen lists each category's items; Select changes the category, Close leaves.
public class UnlockTests : EngineTest
{
    [Fact]
    public void SelectChangesTheListedCategory()
    {
        PlayerController player = null;
        UnlockSystemManager unlocks = null;
        UnlockCategorySelector selector = null;
        Sprite locked = new Sprite();
        EngineHost.Build(() =>
        {
            player = Player(0);
            var canvas = Obj("UnlockSystemCanvas", null, false);
            Add<AllCanvasManager>("AllCanvas").UnlockSystemCanvas = canvas;
            unlocks = canvas.AddComponent<UnlockSystemManager>();
            unlocks.unlockItemLists = new List<UnlockItemList>
            {
                new UnlockItemList { UnlockItemCollectionName = "Tools", unlockItems = new List<UnlockItem> { new UnlockItem { NameToShow = "Axe", isUnlocked = true }, new UnlockItem { NameToShow = "Pickaxe" } } },
                new UnlockItemList { UnlockItemCollectionName = "Seeds", unlockItems = new List<UnlockItem> { new UnlockItem { NameToShow = "Carrot", isUnlocked = true } } },
            };
            unlocks.ContentContainer = Obj("Content", canvas);
            unlocks.CategoryNameText = Txt("Category", canvas);
            unlocks.LockedSprite = locked;
            var row = Prefab("UnlockRow");
            row.AddComponent<Image>();
            Txt("Name", row);
            unlocks.UnlockItemPanelPrefab = row;
            selector = Add<UnlockCategorySelector>("Categories", canvas);
            selector.CategoryImages = new List<Image> { Add<Image>("ToolsTab", selector.gameObject), Add<Image>("SeedsTab", selector.gameObject) };
            selector.CategoryImages.ForEach(i => i.gameObject.SetActive(false));
            selector.unlockSystemManager = unlocks;
        });
        EngineHost.Step();

        string[] Rows() => unlocks.ContentContainer.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
        unlocks.gameObject.SetActive(true); // the unlock board's marker
        Assert.Equal("Tools", unlocks.CategoryNameText.text);
        Assert.Equal(new[] { "Axe", "Pickaxe" }, Rows());
        Assert.Equal(new Sprite[] { null, locked }, unlocks.ContentContainer.GetComponentsInChildren<Image>().Select(i => i.sprite));

        InputSystemDriver.Move("UnlockItem/Select", new Vector2(0, -1));
        EngineHost.Step();
        InputSystemDriver.Move("UnlockItem/Select", Vector2.zero);
        Assert.Equal("Seeds", unlocks.CategoryNameText.text);
        Assert.Equal(new[] { "Carrot" }, Rows());
        Assert.Equal(new[] { false, true }, selector.CategoryImages.Select(i => i.gameObject.activeSelf));

        InputSystemDriver.Tap("UnlockItem/Close");
        Assert.False(unlocks.gameObject.activeSelf);
        InputSystemDriver.Move("Player/Movement", new Vector2(1, 0));
        EngineHost.Step(5);
        Assert.True(player.transform.position.x > 0); // the player walks again
    }
}
