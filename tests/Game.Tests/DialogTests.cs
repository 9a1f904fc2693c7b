using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

// J17: an NPC's dialog opened from its marker, paged and closed; a quest completed by its last page.
public class DialogTests : EngineTest
{
    // The scene a talk needs: the player (inventory, music for BlockAttack, task panel for Start), one
    // NPC with its marker, quest list and an inactive dialog child, and the dialog canvas.
    class Scene
    {
        public GameObject Player, Npc, DialogObj;
        public ItemManager Items;
        public DialogManager Dialog;
        public NPCHandler Handler;
        public GameObject Panel;
        public Text Page, Name;
        public Button Next;

        public Scene(Dialog[] dialogs, int logs = 0)
        {
            SystemPlayerDataForPrefs.current ??= new SystemPlayerDataForPrefs();
            EngineHost.Build(() =>
            {
                new GameObject("Music", typeof(AudioSource), typeof(BackgroundMusic));
                new GameObject("Tasks", typeof(TaskManager), typeof(TaskPanelManager)).GetComponent<TaskManager>().singleTasks = new List<SingleTask>();
                var log = new Item { name = "Log", healthPerUse = 1, totalHealth = 1, SpaceRequired = 1 };
                new GameObject("Items").AddComponent<ItemsCollection>().items = new List<Item> { log };
                var bat = new GameObject("Bat").AddComponent<BatNotificationManager>();
                bat.BatNotficationPanel = new GameObject("BatPanel");
                bat.NotificationText = bat.BatNotficationPanel.AddComponent<Text>();

                Player = new GameObject("Player", typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Animator)) { tag = "Player" };
                var pc = Player.AddComponent<PlayerController>();
                pc.animator = Player.GetComponent<Animator>(); pc.Health = 100; pc.Stamina = 100;
                Items = Player.AddComponent<ItemManager>();
                Items.isInPlayer = true; Items.TotalSpace = 50;
                Items.items = new List<LightItem>();
                if (logs > 0) Items.items.Add(new LightItem { name = "Log", quantity = logs });

                Panel = new GameObject("DialogCanvas");
                Page = new GameObject("Page").AddComponent<Text>(); Page.transform.SetParent(Panel.transform);
                Name = new GameObject("Name").AddComponent<Text>(); Name.transform.SetParent(Panel.transform);
                Panel.SetActive(false);

                Npc = new GameObject("Mayor", typeof(BoxCollider2D));
                DialogObj = new GameObject("MayorDialog");
                DialogObj.transform.SetParent(Npc.transform);
                DialogObj.SetActive(false);
                Dialog = DialogObj.AddComponent<DialogManager>();
                Dialog.NPCName = "Mayor"; Dialog.CharacterDialogs = dialogs;
                Dialog.DialogPanel = Panel; Dialog.DialogText = Page; Dialog.NPCNameText = Name;
                Npc.AddComponent<MarkerHandler>().GameObjectToBeEnabled = DialogObj;
                Handler = Npc.AddComponent<NPCHandler>();
                Handler.dialogManager = Dialog;
                Handler.nPCQuestManagers = new List<NPCQuestManager>();

                var canvas = new GameObject("Buttons").AddComponent<DialogCanvasEventHandler>();
                canvas.dialogManagers = new[] { Dialog };
                Next = new GameObject("Next").AddComponent<Button>();
                Next.onClick.AddListener(canvas.NextButtonClick);
            });
            EngineHost.Step();
        }

        // The player walks into the NPC's trigger and taps Interact; the marker opens the dialog a frame later.
        public void Talk()
        {
            Npc.SendMessage("OnTriggerEnter2D", Player.GetComponent<BoxCollider2D>());
            InputSystemDriver.Tap("Marker/Interact");
            EngineHost.Step(2);
        }
    }

    static Dialog Pages(params string[] text) => new Dialog { text = text };

    [Fact]
    public void MarkerOpensCurrentQuestDialogWhichPagesAndCloses()
    {
        var s = new Scene(new[] { Pages("Welcome."), Pages("Found a job yet?", "The mill needs hands.") });
        s.Dialog.CurrentQuestDialogNumber = 1;
        s.Talk();
        Assert.True(s.DialogObj.activeSelf && s.Panel.activeSelf);
        Assert.Equal(("Mayor", "Found a job yet?"), (s.Name.text, s.Page.text));
        Assert.True(s.Player.GetComponent<PlayerController>().isShowingDialog);

        InputSystemDriver.Tap("Dialog/Interact");
        Assert.Equal("The mill needs hands.", s.Page.text);

        InputSystemDriver.Tap("Dialog/Back");
        Assert.False(s.DialogObj.activeSelf || s.Panel.activeSelf);
        Assert.False(s.Player.GetComponent<PlayerController>().isShowingDialog);

        // Still in range: Interact opens it again, from its first page.
        InputSystemDriver.Tap("Marker/Interact");
        EngineHost.Step();
        Assert.Equal("Found a job yet?", s.Page.text);
    }

    [Fact]
    public void LastPageOfQuestDialogCompletesTheQuest()
    {
        var quest = new Dialog { text = new[] { "Bring me 3 logs.", "Thanks!" }, hasQuest = true, questString = "BRING_LOGS" };
        var s = new Scene(new[] { Pages("Hello."), quest, Pages("The mill is yours.") }, logs: 5);
        quest.GMToEnable = new GameObject("MillUnlock");
        quest.GMToEnable.SetActive(false);
        quest.GMToEnable.AddComponent<PillarTutorialEnd>().dialogManager = s.Dialog;
        s.Handler.nPCQuestManagers.Add(new NPCQuestManager { QuestName = "INTRO", isDone = true });
        s.Handler.nPCQuestManagers.Add(new NPCQuestManager { QuestName = "BRING_LOGS", DialogNum = 1, isNotDoneByNPCManager = true,
            hasQuestItems = true, questItems = new List<QuestItems> { new QuestItems { ItemName = "Log", ItemQuantity = 3 } } });
        s.Handler.HandleNpcQuest("BRING_LOGS");

        s.Talk();
        Assert.Equal("Bring me 3 logs.", s.Page.text);
        s.Next.onClick.Invoke();
        Assert.False(s.Handler.nPCQuestManagers[1].isDone);
        s.Next.onClick.Invoke();

        Assert.True(s.Handler.nPCQuestManagers[1].isDone);
        Assert.Equal(2, s.Items.GetItemQuantity("Log"));
        Assert.True(quest.GMToEnable.activeSelf);
        Assert.False(s.Panel.activeSelf);
        Assert.Equal(2, s.Dialog.CurrentQuestDialogNumber);
        s.Talk();
        Assert.Equal("The mill is yours.", s.Page.text);
    }

    [Fact]
    public void ObjectToDialogCheckerPicksDialogByInventory()
    {
        var s = new Scene(new[] { Pages("Come back with 3 logs."), Pages("Those will do.") }, logs: 2);
        var checker = s.Npc.AddComponent<ObjectToDialogChecker>();
        checker.dialogManager = s.Dialog; checker.ItemName = "Log"; checker.ItemQuantity = 3;
        checker.SuccessDialogNumber = 1; checker.FailDialogNumber = 0;
        s.Talk();
        Assert.Equal("Come back with 3 logs.", s.Page.text);
        InputSystemDriver.Tap("Dialog/Back");

        s.Items.items[0].quantity = 3;
        s.Talk();
        Assert.Equal("Those will do.", s.Page.text);
    }
}
