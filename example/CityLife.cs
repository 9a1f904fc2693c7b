// A part of the main city: the library, box and egg-carton payouts, buildings' doors, the NPCs' routines.
// The street at y 0; the library's inside at y 100 (its door teleports there and back).
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

public static class CityLife
{
    public static ExitAndEnterManager LibraryDoor, LibraryExit;
    public static CharacterController Librarian, Farmer;
    public static MarkerHandler Desk;
    public static BoxStockPileManager CratePile;
    public static GameObject BirdParent;

    static GameObject At(string name, float x, float y, GameObject parent = null)
    {
        var go = Obj(name, parent);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }
    static void Trigger(GameObject go) => go.AddComponent<BoxCollider2D>().isTrigger = true;

    public static void Build()
    {
        AddItem(new Item { name = "Book Seller's Permit", sprite = new Sprite(), SpaceRequired = 0 });
        AddItem(new Item { name = "Old Book", sprite = new Sprite(), SpaceRequired = 1 });
        AddItem(new Item { name = "Book of Seals", sprite = new Sprite(), SpaceRequired = 1 });
        AddItem(new Item { name = "Egg Carton", sprite = new Sprite(), SpaceRequired = 1 });

        // The library's street door (x 418) and its inside exit (418, 100); leaving puts the player at x 420.
        LibraryDoor = Door("LibraryDoor", 418, 0, EnterOrExit.Enter);
        LibraryExit = Door("LibraryExit", 418, 100, EnterOrExit.Exit);
        LibraryDoor.isInside = true;
        LibraryDoor.ExitPoint = LibraryExit.transform;
        LibraryExit.ExitPoint = At("LibraryOutside", 420, 0).transform;

        // What the player brings: the permit (x 412) and two old books (x 414) on the street.
        Pickable("Book Seller's Permit", 1, At("PermitOnTheStreet", 412, 0));
        Pickable("Old Book", 2, At("BooksOnTheStreet", 414, 0));

        // The deposit desk (422, 100): Marker/Interact opens the request panel, BookDeposit/Interact delivers.
        var deskGo = At("BookDepositDesk", 422, 100);
        Trigger(deskGo);
        Desk = deskGo.AddComponent<MarkerHandler>();
        var deposit = Object.FindObjectOfType<BookDepositTracker>().booksDepositHandler;
        Desk.GameObjectToBeEnabled = deposit.gameObject;
        var depositManager = deskGo.AddComponent<BookDepositManager>();
        depositManager.booksDepositHandler = deposit;
        depositManager.CheckTimer = 1;
        depositManager.TutorialIndicator = Obj("MeetLibrarianIndicator", deskGo, false);
        depositManager.BookDepositTutorialIndicator = Obj("BookDepositIndicator", deskGo);
        deposit.gameObject.AddComponent<AudioSource>();
        deposit.booksDepositMarkerHanndler = Desk;
        deposit.libraryRequestedItems = new List<LibraryRequestedItems>
        {
            new LibraryRequestedItems { items = new List<LightItem> { new LightItem { name = "Old Book", quantity = 2 } }, MoneySent = 120, CurrentQuestDialogNum = 1 },
        };
        var canvas = deposit.BookDepositCanvas = Obj("BookDepositCanvas", null, false);
        deposit.ContentContainer = Obj("Rows", canvas);
        deposit.UnavailableSprite = new Sprite();
        var row = deposit.ItemDescPanelPrefab = Prefab("BookRequestRow");
        row.AddComponent<Image>();
        var rowPanel = row.AddComponent<UpgradeItemDescPanelManager>();
        rowPanel.ItemName = Txt("Name", row); rowPanel.ItemImage = Img("Icon", row); rowPanel.ItemQuantity = Txt("Quantity", row);
        deposit.LibrarianDialogManager = Dialogs("LibrarianDialog", "Librarian", 3);
        // The request done: the basement opens and the librarian's arrivals are announced from now on.
        var done = Obj("LibraryRequestDone", deskGo, false);
        done.AddComponent<BasementUpdater>();
        done.AddComponent<NPCNotifierEnabler>().saveId = 1;
        deposit.completedRequests = new List<GameObject> { done };
        var tracker = Object.FindObjectOfType<QuestTracker>(); // the save keeps the desk off and the request done
        tracker.markerHandlers.Add(Desk);
        tracker.GameObjects.Add(done);

        // The basement door (415, 100), locked until the request is paid; the glass case behind it (412, 100).
        var door = Object.FindObjectOfType<BasementDoorManager>().gameObject;
        door.transform.position = new Vector3(415, 100, 0);
        Trigger(door); // the "locked" message's trigger, beside the solid collider that opening disables
        var glass = Object.FindObjectOfType<BookPickUpManager>();
        glass.transform.position = new Vector3(412, 100, 0);
        glass.GetComponent<BoxCollider2D>().isTrigger = true;
        glass.BookPickUpCanvas = Obj("BookPickUpCanvas", Hud, false);
        glass.ButtonFillImage = Img("HoldFill", glass.BookPickUpCanvas);
        glass.LibraryBasementTutorialIndicator = Obj("BasementIndicator", glass.gameObject);
        glass.Offset = new Vector3(0, -0.3f, 0);
        glass.BookOfSealsPrefab = Prefab("BookOfSeals");
        glass.BookOfSealsPrefab.AddComponent<SpriteRenderer>();
        Trigger(glass.BookOfSealsPrefab);
        var seals = glass.BookOfSealsPrefab.AddComponent<PickableItem>();
        seals.item = new LightItem { name = "Book of Seals", quantity = 1 }; seals.Speed = 5;

        // The librarian walks from home (x 450) through the library door to the desk, and back at night.
        var home = At("LibrarianHome", 450, 0).transform;
        var behindDesk = At("BehindTheDesk", 422, 101).transform;
        Librarian = Npc("Librarian", 1, home.position, new[] { home, LibraryDoor.transform, behindDesk }, new[] { behindDesk, LibraryExit.transform, home });
        LibraryDoor.HasExitPoint = LibraryExit.HasExitPoint = true;
        deposit.LibrarianCharacterController = Librarian;

        // The farmer walks from the farmhouse (x 458) to the field (x 445); leaving it at night he pays
        // for the boxes the player threw onto the box piles (his at x 446, the box slot at x 270) and the cartons on the egg pile (x 264).
        var farmhouse = At("Farmhouse", 458, 0).transform;
        var field = At("Field", 445, 0).transform;
        Farmer = Npc("Farmer", 2, farmhouse.position, new[] { farmhouse, field }, new[] { field, farmhouse });
        var farmerDialog = Dialogs("FarmerDialog", "Farmer", 8);
        var quests = Farmer.gameObject.AddComponent<NPCHandler>();
        quests.dialogManager = farmerDialog; quests.NPC = Farmer;
        quests.nPCQuestManagers = new List<NPCQuestManager> { new NPCQuestManager { QuestName = "SUBMITTED_FIRST_BATCH", DialogNum = 6 }, new NPCQuestManager { QuestName = "SUBMITTED_20_BATCH", DialogNum = 7 } };
        // His prompt, on once the mayor's logs quest is done (MayorSecondRunEnd), opens his first
        // order: its dialog's object offers one crate pile (his, first in the list) and shows task 011.
        Trigger(Farmer.gameObject);
        var farmerMarker = Farmer.gameObject.AddComponent<MarkerHandler>();
        farmerMarker.enabled = false;
        farmerMarker.GameObjectToBeEnabled = farmerDialog.gameObject;
        foreach (GameObject step in Object.FindObjectOfType<QuestTracker>().GameObjects)
            if (step.GetComponent<MayorSecondRunEnd>() is MayorSecondRunEnd mayorDone) mayorDone.FarmerMarkerHandler = farmerMarker;
        farmerDialog.CharacterDialogs[0] = CityShops.Pages("The mayor sent you? I need a crate for my first order.", "Throw one onto my crate pile by the field; I pay when I go home at night.");
        for (int i = 1; i < 8; i++) farmerDialog.CharacterDialogs[i].text = new string[1]; // where his payouts move him: a page each ("Farmer<i>_0")
        CityShops.Speaks(farmerDialog);
        farmerDialog.gameObject.AddComponent<NPCAchievmentTracker>().PersonId = 2;
        var boxes = Object.FindObjectOfType<BoxStockPileCollection>();
        var order = farmerDialog.gameObject.AddComponent<FarmerQuestShowBox>();
        order.BoxToShow = 1; order.boxStockPileCollection = boxes;
        farmerDialog.gameObject.AddComponent<ShowTask>().TaskId = "011";
        var pileGo = At("CratePile", 446, 2); // beside the street, as the other piles
        pileGo.tag = "BoxStockPile";
        pileGo.AddComponent<SpriteRenderer>(); pileGo.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        pileGo.AddComponent<ShowTask>().enabled = false;
        CratePile = pileGo.AddComponent<BoxStockPileManager>();
        CratePile.id = 41; CratePile.BoxStockPileSprites = Sprites(3);
        boxes.boxStockPileManagers.Insert(0, CratePile);
        var crates = Farmer.gameObject.AddComponent<HandleBoxSubmission>();
        crates.boxStockPileManagers = boxes.boxStockPileManagers; // his crate pile and the box slots the player throws boxes onto
        crates.dialogManager = farmerDialog;
        crates.boxStockPileCollection = boxes;
        var eggs = Farmer.gameObject.AddComponent<HandleEggCartonDeposit>();
        eggs.dialogManager = farmerDialog;
        eggs.eggCartonStockPileCollection = Object.FindObjectOfType<EggCartonStockPileCollection>(); // the pile the player throws cartons onto

        // A box for the farmer's crate pile lies at x 443; the librarian's talk counts; the witch
        // (x 462) talks (Marker/Interact) and, left, goes back to her first dialog.
        CityGather.Box(443);
        deposit.LibrarianDialogManager.gameObject.AddComponent<NPCAchievmentTracker>().PersonId = 3;
        var witch = At("Witch", 462, 0);
        witch.AddComponent<SpriteRenderer>();
        Trigger(witch);
        var greeting = CityShops.Pages("Potions, dearie? The town's last witch, at your service.");
        greeting.GMToEnable = Obj("WitchGreeted", witch, false);
        var witchDialog = CityShops.Talk(witch, "Witch", greeting, CityShops.Pages("Still here? Off you go, come back another time."));
        greeting.GMToEnable.AddComponent<PillarTutorialEnd>().dialogManager = witchDialog; // on to her next line
        witchDialog.gameObject.AddComponent<NPCAchievmentTracker>().PersonId = 5;
        witch.AddComponent<MarkerHandler>().GameObjectToBeEnabled = witchDialog.gameObject;
        var witchQuests = witch.AddComponent<NPCHandler>();
        witchQuests.dialogManager = witchDialog;
        witchQuests.nPCQuestManagers = new List<NPCQuestManager> { new NPCQuestManager { QuestName = "WITCH_RESET_DIALOGUE", DialogNum = 0 } };
        witch.AddComponent<ResetWItchDialogue>();

        // The arrival pop-up's pictures: the farmer's from the start, the librarian's once the request is done.
        var notifier = Object.FindObjectOfType<NPCNotifier>();
        notifier.nPCPics.Add(new NPCPic { NPCSprite = new Sprite { name = "Librarian" }, saveId = 1 });
        notifier.nPCPics.Add(new NPCPic { NPCSprite = new Sprite { name = "Farmer" }, saveId = 2, isVisible = true });

        // A crow that flies off the library roof when the city loads.
        BirdParent = At("Crow", 420, 3);
        var crow = Obj("CrowFlight", BirdParent).AddComponent<CharacterMover>();
        crow.GMParent = BirdParent; crow.speed = 4;
        crow.BirdAnimator = crow.gameObject.AddComponent<Animator>();
        crow.StartLocation = BirdParent.transform;
        crow.Destination = At("CrowPerch", 440, 8).transform;
        crow.shouldNotDisappear = true;
    }

    public static ExitAndEnterManager Door(string name, float x, float y, EnterOrExit side, string place = "Library")
    {
        var go = At(name, x, y);
        Trigger(go);
        var door = go.AddComponent<ExitAndEnterManager>();
        door.enterOrExit = side; door.PlaceName = place; door.screenTransitionEffect = Transition;
        return door;
    }

    static DialogManager Dialogs(string name, string npc, int count)
    {
        var d = Add<DialogManager>(name, null, false);
        d.NPCName = npc;
        d.CharacterDialogs = new Dialog[count];
        for (int i = 0; i < count; i++) d.CharacterDialogs[i] = new Dialog { textID = npc + i, text = new string[0] };
        Object.FindObjectOfType<DialogManagerCollection>().dialogManagers.Add(d);
        return d;
    }

    // A townsperson at its first day destination, on the way to work, in the list that day and night move.
    static CharacterController Npc(string name, int saveId, Vector3 at, Transform[] day, Transform[] night)
    {
        var go = Obj(name);
        go.transform.position = at;
        var path = go.AddComponent<AIPath>();
        path.maxSpeed = 2; path.endReachedDistance = 0.01f; // a walker's path ends on its spot
        var npc = go.AddComponent<CharacterController>();
        npc.aIPath = path;
        npc.aIDestinationSetter = go.AddComponent<AIDestinationSetter>();
        npc.animator = go.AddComponent<Animator>();
        npc.multipleDayDestinations = day; npc.multipleNightDestinations = night;
        npc.isGoingToWork = true;
        go.AddComponent<CharacterDataManager>().SaveId = saveId;
        Object.FindObjectOfType<CharacterListManager>().characterControllers.Add(npc);
        return npc;
    }

    // What the screen shows of this part, for `show`: the library's prompt, request and basement; the townsfolk.
    public static void Show()
    {
        if (Transition == null) return;
        var deposit = Desk.GameObjectToBeEnabled.GetComponent<BooksDepositHandler>();
        var door = Object.FindObjectOfType<BasementDoorManager>();
        var glass = Object.FindObjectOfType<BookPickUpManager>();
        var line = "  library:";
        if (Transition.Panel.activeSelf) line += $" door prompt \"{Transition.Text.text}\";";
        if (Transition.Image.activeSelf) line += " the screen fades;";
        if (deposit.BookDepositCanvas.activeSelf)
            foreach (var r in deposit.ContentContainer.GetComponentsInChildren<UpgradeItemDescPanelManager>()) line += $" request {r.ItemName.text} {r.ItemQuantity.text};";
        System.Console.WriteLine(line + $" basement {(door.isOpen ? "open" : "locked")}, glass case {(glass.hasBook ? "holds the Book of Seals" : "empty")}"
            + (glass.BookPickUpCanvas.activeSelf ? $" (hold Interact {glass.ButtonFillImage.fillAmount:0.00})" : ""));
        line = "  townsfolk:";
        foreach (var npc in new[] { Librarian, Farmer })
            line += $" {npc.name} at {npc.transform.position.x:0.#},{npc.transform.position.y:0.#}" + (npc.aIPath.velocity != Vector3.zero ? " walking;" : npc.isAtDayLocation ? " at work;" : npc.isAtNightLocation ? " at home;" : ";");
        var eggs = Object.FindObjectOfType<EggCartonStockPileCollection>();
        line += $" crate pile {(CratePile.hasBox ? "$" + CratePile.Price : "empty")}, egg cartons paid for {eggs.AlreadySubmitted}";
        var notifier = Object.FindObjectOfType<NPCNotifier>();
        if (notifier.NotificationBackground.activeSelf) line += "; arrival pop-up: " + notifier.image.sprite.name;
        System.Console.WriteLine(line + (BirdParent ? $"; crow at {BirdParent.transform.position.x:0.#},{BirdParent.transform.position.y:0.#}" : ""));
    }
}
