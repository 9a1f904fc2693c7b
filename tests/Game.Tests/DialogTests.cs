using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static CityShops;

// J17, J18: the mayor (x 10) talks from his marker; short of logs he asks for 2, with them his quest
// dialog's last page takes them, hides his quest arrow and moves him on to his next dialog.
public class DialogTests : EngineTest
{
    static void Talk()
    {
        Street.WalkTo(10);
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
    }

    [Fact]
    public void MarkerOpensTheAskingDialogWhichPagesAndCloses()
    {
        Street.Build();
        Street.Give(new LightItem { name = "Log", quantity = 1 }); // one short: the checker picks the asking dialog
        Talk();
        Assert.True(MayorDialog.gameObject.activeSelf && DialogPanel.activeSelf);
        Assert.Equal(("Mayor", "Welcome to town!"), (DialogName.text, DialogPage.text));
        Assert.True(Scenes.Player.isShowingDialog);

        InputSystemDriver.Tap("Dialog/Interact");
        Assert.Equal("Could you bring me 2 logs? The store sells them.", DialogPage.text);

        InputSystemDriver.Tap("Dialog/Back");
        Assert.False(MayorDialog.gameObject.activeSelf || DialogPanel.activeSelf);
        Assert.False(Scenes.Player.isShowingDialog);

        // Still in range: Interact opens it again, from its first page.
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step();
        Assert.Equal("Welcome to town!", DialogPage.text);
    }

    [Fact]
    public void LastPageOfTheQuestDialogCompletesTheQuest()
    {
        Street.Build();
        Street.Give(new LightItem { name = "Log", quantity = 5 });
        Assert.True(QuestArrow.enabled);
        Talk();
        Assert.Equal("Two logs! Just what the town hall needed.", DialogPage.text);
        DialogNext.onClick.Invoke();
        Assert.False(Mayor.nPCQuestManagers[0].isDone);
        DialogNext.onClick.Invoke();

        Assert.True(Mayor.nPCQuestManagers[0].isDone);
        Assert.Equal(3, Street.Items.GetItemQuantity("Log"));
        Assert.False(DialogPanel.activeSelf);
        Assert.Equal(2, MayorDialog.CurrentQuestDialogNumber);
        Assert.False(QuestArrow.enabled);
    }
}
