using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static CityShops;

// The mayor (x 10) talks from his marker; his first talk asks for 2 logs, whatever the bag holds;
// coming back with them, his quest dialog's last page takes them, hides his quest arrow and moves him on.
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
        QuestArrow.enabled = true; // as the clinic's door shows it once the doctor has sent the player on
        Talk();
        Assert.Equal("Welcome to town!", DialogPage.text); // the ask, logs held or not
        DialogNext.onClick.Invoke(); DialogNext.onClick.Invoke();
        Talk();
        Assert.Equal("Two logs! Just what the town hall needed.", DialogPage.text);
        DialogNext.onClick.Invoke();
        Assert.False(Mayor.nPCQuestManagers[0].isDone);
        DialogNext.onClick.Invoke();

        Assert.True(Mayor.nPCQuestManagers[0].isDone);
        Assert.Equal(3, Street.Items.GetItemQuantity("Log"));
        Assert.False(DialogPanel.activeSelf);
        Assert.Equal(3, MayorDialog.CurrentQuestDialogNumber);
        Assert.False(QuestArrow.enabled);
        EngineHost.Step(2);
        Assert.False(Object.FindObjectOfType<BatNotificationManager>().BatNotficationPanel.activeSelf); // taken, not "Your Log broke."

        Talk(); // away and back, logs still in the bag: he goes on to his next dialog
        Assert.Equal("Enjoy the town.", DialogPage.text);
    }

    // A quest with items whose NPC is flagged to move afterwards: its last page takes the logs and sends him on
    // (the mayor here, taken by a mover, his own walk held).
    [Fact]
    public void AQuestWithItemsStillSendsItsNpcOnWhenFlaggedToMove()
    {
        EngineHost.Build(() =>
        {
            Scenes.CityCore(); CityShops.Build();
            var mover = Mayor.gameObject.AddComponent<CharacterMover>();
            mover.GMParent = Mayor.gameObject; mover.Destination = Mayor.transform; mover.shouldNotDisappear = true;
            mover.BirdAnimator = Mayor.GetComponent<Animator>();
        });
        EngineHost.Step();
        Mayor.GetComponent<CharacterController>().enabled = false;
        Mayor.GetComponent<Pathfinding.AIPath>().canMove = false;
        var townHall = Scenes.Obj("TownHall").transform;
        townHall.position = new Vector3(13, 0, 0);
        Mayor.nPCQuestManagers[0].shouldMoveAfterQuest = true;
        Mayor.nPCQuestManagers[0].moveLocation = townHall;
        Street.Give(new LightItem { name = "Log", quantity = 2 });
        Talk();
        DialogNext.onClick.Invoke(); DialogNext.onClick.Invoke();
        Talk();
        DialogNext.onClick.Invoke(); DialogNext.onClick.Invoke();
        Assert.True(Mayor.nPCQuestManagers[0].isDone);
        Assert.Equal(0, Street.Items.GetItemQuantity("Log"));
        EngineHost.Run(4);
        Assert.Equal(new Vector3(13, 0, 0), Mayor.transform.position);
    }

    // The end of his asking dialog completes task 002, unlocks the garage and drops a Work Permit where he
    // stands; the end of his quest unlocks the coffee shop and the restaurant and turns on the farmer's prompt (talking counts).
    [Fact]
    public void TheMayorsStepsUnlockTheWorkplacesAndTheFarmersPrompt()
    {
        Steamworks.SteamUserStats.Achievements.Clear();
        EngineHost.Build(() => { Scenes.CityCore(); CityShops.Build(); CityWork.Build(); CityLife.Build(); CityPlayer.Build(); });
        EngineHost.Step();
        var work = Object.FindObjectOfType<WorkManager>();
        var farmer = CityLife.Farmer.GetComponent<MarkerHandler>();
        Assert.False(work.workingPlace.Exists(p => p.isUnlocked) || farmer.enabled);
        Talk();
        InputSystemDriver.Tap("Dialog/Interact"); InputSystemDriver.Tap("Dialog/Interact");
        EngineHost.Run(1);
        Assert.Equal(new[] { true, false, false }, work.workingPlace.ConvertAll(p => p.isUnlocked));
        Assert.Equal(1, Street.Items.GetItemQuantity("Work Permit"));
        Assert.True(Steamworks.SteamUserStats.Achievements.ContainsKey("BROCULA_TALKEDTOMAYOR"));
        Assert.True(Object.FindObjectOfType<TaskManager>().singleTasks.Find(t => t.id == "002").isDone);

        Street.Items.AddItem(new LightItem { name = "Log", quantity = 2 });
        Talk();
        InputSystemDriver.Tap("Dialog/Interact"); InputSystemDriver.Tap("Dialog/Interact");
        Assert.True(work.workingPlace.TrueForAll(p => p.isUnlocked) && farmer.enabled);
    }

    // A new game opens in the clinic: asleep in its bed until StoryRun/Interact is held 2 s, then the
    // doctor's dialog ends the opening; the clock, stopped on waking, runs again at its pace. The mayor's
    // arrow, set on by the doctor, shows once the player is out of the clinic's door on the street. The
    // dialog box's Next button pages the doctor's talk as it does the mayor's.
    [Fact]
    public void ANewGameWakesInTheClinicAndTheDoctorSendsThePlayerOn()
    {
        Steamworks.SteamUserStats.Achievements.Clear();
        EngineHost.Build(() => { Scenes.CityCore(); CityShops.Build(); CityPlayer.Build(); CityLife.Build(); Clinic(); });
        EngineHost.Run(6.2f);
        var tasks = Object.FindObjectOfType<TaskManager>().singleTasks;
        Assert.False(Scenes.Player.gameObject.activeSelf);
        Assert.True(Opening.FirstRunCanvas.activeSelf && tasks.Find(t => t.id == "001").isVisible);
        InputSystemDriver.Press("StoryRun/Interact");
        EngineHost.Run(2.1f);
        InputSystemDriver.Release("StoryRun/Interact");
        EngineHost.Step(2);
        Assert.True(Scenes.Player.gameObject.activeSelf && !Opening.FirstRunCanvas.activeSelf && Opening.DoctorTutorialIndicator.activeSelf);
        Assert.Equal(new Vector3(ClinicBedX, ClinicY, 0), Scenes.Player.transform.position);
        Assert.True(tasks.Find(t => t.id == "001").isDone);
        Assert.True(Steamworks.SteamUserStats.Achievements.ContainsKey("BROCULA_DEAD_OR_ALIVE"));

        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step(2);
        Assert.Equal(("Doctor", "You're awake! You fainted in the street."), (DialogName.text, DialogPage.text));
        DialogNext.onClick.Invoke(); DialogNext.onClick.Invoke(); // the dialog box's button pages every talk shown in it
        EngineHost.Step(2);
        Assert.False(Opening.Doctor.GetComponent<MarkerHandler>().enabled);
        Assert.True(Opening.BedSpriteRenderer.GetComponent<MarkerHandler>().enabled);
        Assert.True(tasks.Find(t => t.id == "002").isTracked && Object.FindObjectOfType<QuestTracker>().arrowTargets[0].isEnabled);
        Assert.False(QuestArrow.enabled);
        InputSystemDriver.Tap("Exit/Interact"); // woken on the door by the bed
        EngineHost.Run(1.5f);
        Assert.Equal(Vector3.zero, Scenes.Player.transform.position);
        Assert.True(QuestArrow.enabled);
        var clock = Object.FindObjectOfType<DayAndNightCycle>();
        float left = clock.GetResetTimer();
        EngineHost.Run(5);
        Assert.InRange(left - clock.GetResetTimer(), 4, 6);
    }
}
