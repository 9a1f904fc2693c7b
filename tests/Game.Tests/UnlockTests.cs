/*
 * Drives the unlock board on the Street scene. Its marker opens the screen, which lists the
 * current category's items and marks locked ones with LockedSprite. Select moves to the next
 * category and swaps the highlighted category image. Close hides the screen and gives movement
 * back to the player.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static CityShops;

// The unlock board (x 60) opens the screen listing each category's items; Select changes the
// category, Close leaves.
public class UnlockTests : EngineTest
{
    [Fact]
    public void SelectChangesTheListedCategory()
    {
        Street.Build();
        Street.WalkTo(60);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);

        // Rows reads the row texts in the container's child order.
        string[] Rows() => Unlocks.ContentContainer.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
        Assert.True(Unlocks.gameObject.activeSelf);
        Assert.Equal("Tools", Unlocks.CategoryNameText.text);
        Assert.Equal(new[] { "Axe", "Pickaxe" }, Rows());
        // The first row has no sprite and the second has the locked one: Axe is open and Pickaxe
        // is locked.
        Assert.Equal(new[] { null, Unlocks.LockedSprite }, Unlocks.ContentContainer.GetComponentsInChildren<Image>().Select(i => i.sprite));

        InputSystemDriver.Move("UnlockItem/Select", new Vector2(0, -1));
        EngineHost.Step();
        InputSystemDriver.Move("UnlockItem/Select", Vector2.zero);
        Assert.Equal("Recipes", Unlocks.CategoryNameText.text);
        Assert.Equal(new[] { "Toast" }, Rows());
        // Only the second category image, the one for Recipes, is active.
        Assert.Equal(new[] { false, true }, Categories.CategoryImages.Select(i => i.gameObject.activeSelf));

        InputSystemDriver.Tap("UnlockItem/Close");
        Assert.False(Unlocks.gameObject.activeSelf);
        InputSystemDriver.Tap("Marker/Interact"); // a tap opens it again
        EngineHost.Step(2);
        Assert.True(Unlocks.gameObject.activeSelf);
        InputSystemDriver.Tap("UnlockItem/Close");
        // Five steps of moving right take the player past x 60, so Close has released the player's
        // movement.
        InputSystemDriver.Move("Player/Movement", new Vector2(1, 0));
        EngineHost.Step(5);
        Assert.True(Scenes.Player.transform.position.x > 60); // the player walks again
    }
}
