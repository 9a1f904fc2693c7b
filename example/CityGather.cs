// A part of the main city: trees, rocks and crops, extractors, stockpiles, the study table, upgrades.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Scenes;
using Object = UnityEngine.Object;

/// <summary>
/// Builds one stretch of the main city street, from x 240 to x 300, into the already loaded scene,
/// and later prints its state to the console. Build first registers the items and the tool clip
/// events, then places each prop left to right through small helpers that create an object,
/// position it and add its colliders and components. The static fields keep the components Build
/// creates, so Show can read them after the scene has run. UpgradeCanvas, Castle and Church must
/// exist before Upgradable runs, because each upgrade copies the canvas reference and adds itself
/// to its castle or church.
/// </summary>
public static class CityGather
{
    public static PropManager Tree, Rock;
    public static Oak Sapling;
    public static ItemExtractor Crate;
    public static BerryManager Bush;
    public static DumpsterExtractor Dumpster;
    public static StudyTableHandler StudyTable;
    public static UpgradeManager Pillar, Altar;
    public static CastleUpdater Castle, Church;
    public static UpgradeCanvasManager UpgradeCanvas;
    /// <summary>
    /// The study table's progress bar canvas, kept so Show can find the first CraftingProgress
    /// under it.
    /// </summary>
    static GameObject ResearchBars;

    public static void Build()
    {
        foreach (Item item in Items) item.itemsResearched ??= new ResearchItem[0]; // an empty list, as the scene's collection holds it
        AddItem(new Item { name = "Stone Axe", sprite = new Sprite(), SpaceRequired = 1, totalHealth = 10, healthPerUse = 1, Description = "Chops trees.", itemsResearched = new ResearchItem[0] });
        AddItem(new Item { name = "Pick Axe", sprite = new Sprite(), SpaceRequired = 1, totalHealth = 10, healthPerUse = 1, Description = "Breaks rocks.", itemsResearched = new ResearchItem[0] });
        AddItem(new Item { name = "Berry", sprite = new Sprite(), SpaceRequired = 1, isEdible = true, StaminaGainedAfterEating = 5, Description = "Sweet.", itemsResearched = new ResearchItem[0] });
        // The Old Manual is the only item here that names research entries, both tools, and it is
        // what the dumpster at x 284 drops.
        AddItem(new Item { name = "Old Manual", sprite = new Sprite(), SpaceRequired = 1, SkillPointNum = 2, Description = "Worn notes on tools.",
            itemsResearched = new[] { new ResearchItem { name = "Stone Axe", type = ResearchItemType.Recepie }, new ResearchItem { name = "Pick Axe", type = ResearchItemType.Both } } });
        AddItem(new Item { name = "Egg Carton", sprite = new Sprite(), SpaceRequired = 1, itemsResearched = new ResearchItem[0] });

        // The player's tool clips, each ending in the event that finishes the extraction.
        foreach (string tool in new[] { "Chop", "PickAxe", "Shovel" })
            ClipEvent(Player.gameObject, "End" + tool, 0.6f, tool);

        // x 240: the tools lie on the ground; x 244 a tree (hold Interact), x 248 an oak sapling, x 252 a rock (tap Interact).
        Pickable("Stone Axe", 1, Obj("Stone AxePickup")).transform.position = new Vector3(240, 0, 0);
        // One unit from the stone axe, so both tools lie together on the street at y 0.
        Pickable("Pick Axe", 1, Obj("Pick AxePickup")).transform.position = new Vector3(241, 0, 0);
        // A hold-to-chop tree needing the Stone Axe, health 3, dropping a carryable Log and a
        // green skill point; Prop sets healthPerItemUsed to 1 and SaveId to 244.
        Tree = Prop("Tree", 244, "Stone Axe", true, 3, Carryable("Log", Prefab("Log")), SkillPoint(SkillPointType.Green));
        // RandomTree goes on the child, which Prop makes the visible top carrying the trigger and
        // the CraftingItem.
        var look = Tree.child.AddComponent<RandomTree>();
        look.GreenTreeSprite = new Sprite(); look.RedTreeSprite = new Sprite(); look.BlueTreeSprite = new Sprite();
        look.GreenTreeCitySprite = new Sprite(); look.RedTreeCitySprite = new Sprite(); look.BlueTreeCitySprite = new Sprite();
        // TreeManager sits on the prop's root and is handed the child's RandomTree, with its type
        // and placement fixed.
        var kind = Tree.gameObject.AddComponent<TreeManager>();
        kind.randomTree = look; kind.treeType = TreeType.Red; kind.treePlacement = TreePlacement.Ruins;
        Sapling = At<Oak>("OakSapling", 248);
        Sapling.spriteRenderer = Sapling.gameObject.AddComponent<SpriteRenderer>();
        // Three stage sprites with the renderer starting on the first, so Show prints "oak stage
        // 1" (index 0 plus 1).
        Sapling.sprites = Sprites(3); Sapling.spriteRenderer.sprite = Sapling.sprites[0]; Sapling.DaysToChangeOneState = 1;
        // Unlike the tree this is tapped, needs the Pick Axe, has health 2 and drops Stone with a
        // red skill point; its SaveId is 252.
        Rock = Prop("Rock", 252, "Pick Axe", false, 2, Carryable("Stone", Prefab("Stone")), SkillPoint(SkillPointType.Red));

        // x 256 the timber pile, x 260 the stone pile, x 264 the egg carton pile with a carton at 267, x 270 a box slot with a box at 273:
        // carry with CarryableItem/Carry, walk, Carry again to throw it onto the pile.
        Pile<TimberStockPileManager>("TimberStockPile", 256);
        Pile<StoneStockPileManager>("StoneStockPile", 260);
        Pile<EggCartonStockPileCollection>("EggCartonStockPile", 264);
        Carryable("Egg Carton", Obj("EggCarton")).transform.position = new Vector3(267, 0, 0);
        // The box slot is created here, not found, so it is set up by hand below: its height, tag,
        // collider and registration with the scene's collection.
        var slot = At<BoxStockPileManager>("BoxStockPile", 270);
        slot.transform.position = new Vector3(270, 2, 0); // beside the street, as the piles
        slot.tag = "BoxStockPile";
        // Id 1 is the slot Show looks up with Find.
        slot.id = 1; slot.BoxStockPileSprites = Sprites(3);
        slot.gameObject.AddComponent<SpriteRenderer>(); slot.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        slot.gameObject.AddComponent<ShowTask>().enabled = false;
        var boxes = Object.FindObjectOfType<BoxStockPileCollection>();
        // TotalAvailable of 1 matches the single slot added.
        boxes.boxStockPileManagers.Add(slot); boxes.TotalAvailable = 1;
        Box(273);

        // x 276 an apple crate (tap ItemExtractor/Interact), x 280 a berry bush and x 284 a dumpster (tap Marker/Interact).
        Crate = Trigger<ItemExtractor>("AppleCrate", 276);
        Crate.gameObject.AddComponent<AudioSource>();
        // One apple pickable per extraction.
        Crate.ExtractedItems = new[] { Pickable("Apple", 1, Prefab("ApplePickable")) }; Crate.numberOfExtractedItems = 1;
        Bush = At<BerryManager>("BerryBush", 280);
        Bush.gameObject.AddComponent<SpriteRenderer>();
        // The bush starts with berries on it; TimeToGrowBerries is 30.
        Bush.HasBerries = true; Bush.TimeToGrowBerries = 30; Bush.NormalSprite = new Sprite(); Bush.SpriteWithBerries = new Sprite();
        Bush.BerryPrefab = Pickable("Berry", 1, Prefab("BerryPickable"));
        // PickBerries starts inactive; Marker below makes the BerryMarker child enable it.
        Bush.BerryExtracter = Obj("PickBerries", Bush.gameObject, false);
        Bush.BerryExtracter.AddComponent<BerryExtracter>().berryManager = Bush;
        Bush.BerryHandler = Obj("BerryMarker", Bush.gameObject);
        Marker(Bush.BerryHandler, Bush.BerryExtracter);
        // The dumpster root is a plain object; the DumpsterExtractor sits on its inactive Search
        // child, which the root's marker enables.
        var bin = Obj("Dumpster");
        bin.transform.position = new Vector3(284, 0, 0);
        var search = Obj("Search", bin, false);
        search.AddComponent<AudioSource>();
        Dumpster = search.AddComponent<DumpsterExtractor>();
        // DumpsterId 1 matches the DumpsterTracker added to the scene's QuestTracker below;
        // LastDay starts at -1 and Show prints it as is.
        Dumpster.DumpsterId = 1; Dumpster.LastDay = -1; Dumpster.ItemPrefabs = new List<GameObject> { Pickable("Old Manual", 1, Prefab("OldManualPickable")) };
        Marker(bin, search);
        Object.FindObjectOfType<QuestTracker>().dumpsterTrackers.Add(new DumpsterTracker { DumpsterId = 1 });

        // x 288 the study table: Marker/Interact opens it, StudyTable/Select picks, hold StudyTable/Interact to start, hold StudyTable/Research.
        var ui = Add<StudyTableHandler>("StudyTableUI");
        ui.isOriginal = true;
        // Obj with a null parent and false makes an inactive root object.
        ui.researchCanvas = Obj("ResearchCanvas", null, false);
        ui.ItemDescriptionBox = Txt("Description", ui.researchCanvas); ui.ItemNameText = Txt("ItemName", ui.researchCanvas);
        ui.ItemsPanelCollection = Obj("Items", ui.gameObject); // the rows are built while the canvas is still off
        ui.ItemsPrefab = Prefab("ResearchItem");
        ui.ItemsPrefab.AddComponent<Image>();
        ui.ItemsPrefab.AddComponent<StudyTableItemPanel>().itemImage = Img("Icon", ui.ItemsPrefab);
        ui.SelectedSprite = new Sprite(); ui.NormalSprite = new Sprite();
        // Assigned to the handler and to ResearchBars at once, so Show reads the same canvas.
        ui.ProgressBarCanvas = ResearchBars = Obj("ProgressBarCanvas");
        ui.ProgressBarSliderPrefab = Prefab("ResearchProgress");
        // Each research bar prefab pairs a Slider with an Icon image; Show prints the slider's
        // value.
        var progress = ui.ProgressBarSliderPrefab.AddComponent<CraftingProgress>();
        progress.slider = Add<Slider>("Slider", ui.ProgressBarSliderPrefab); progress.image = Img("Icon", ui.ProgressBarSliderPrefab);
        ui.BlueSkillPointPrefab = SkillPoint(SkillPointType.Blue);
        ui.WritingSound = new AudioClip(); ui.ErrorSound = new AudioClip(); ui.SelectSound = new AudioClip();
        var table = Obj("StudyTable"); // the desk and its opener side by side, as each finds the other through the parent
        table.transform.position = new Vector3(288, 0, 0);
        // Show reads researchCanvas, ItemNameText and the research state from this desk handler,
        // and checks researchCanvas for null before using it.
        StudyTable = Add<StudyTableHandler>("Desk", table);
        StudyTable.gameObject.AddComponent<AudioSource>();
        // Progress bars appear at the desk's own transform; skill points appear half a unit below
        // it.
        StudyTable.ProgressBarSliderLocation = StudyTable.transform; StudyTable.SkillPointOffset = new Vector3(0, -0.5f, 0);
        var open = Obj("Open", table, false);
        open.AddComponent<StudyTablePreInit>();
        // The desk has no collider yet, so Marker gives it a 2 by 2 trigger whose handler enables
        // the inactive Open child.
        Marker(StudyTable.gameObject, open);

        // x 292 a castle pillar, x 295 the castle, x 298 the church's altar, x 300 the church (Marker/Interact, hold Upgrade/UpgradeItem).
        var canvas = UpgradeCanvas = Add<UpgradeCanvasManager>("UpgradeCanvas", null, false);
        canvas.gameObject.AddComponent<AudioSource>();
        canvas.UpgradeText = Txt("UpgradeText", canvas.gameObject);
        canvas.ContentContainer = Obj("Rows", canvas.gameObject);
        canvas.ItemDescPanelPrefab = Prefab("UpgradeRow");
        canvas.ItemDescPanelPrefab.AddComponent<Image>();
        var row = canvas.ItemDescPanelPrefab.AddComponent<UpgradeItemDescPanelManager>();
        row.ItemName = Txt("Name", row.gameObject); row.ItemImage = Img("Icon", row.gameObject); row.ItemQuantity = Txt("Quantity", row.gameObject);
        canvas.UnavailableSprite = new Sprite(); canvas.UpgradeImage = Img("UpgradeImage", canvas.gameObject); canvas.HoldKey = Img("HoldKey", canvas.gameObject);
        canvas.OpenSound = new AudioClip(); canvas.ErrorSound = new AudioClip(); canvas.TimeToUpdate = 1;
        // Castle has 4 stage sprites, the church 5; both must exist before the pillar and altar,
        // which add their managers to these.
        Castle = Stage("Castle", 295, false, 4);
        Church = Stage("Church", 300, true, 5);
        // Three inactive helpers under the castle; Show counts how many are active.
        Castle.BatNPC = Enumerable.Range(1, 3).Select(i => Obj("BatHelper" + i, Castle.gameObject, false)).ToList();
        // Pillar: save id 1, pillar index 0, three levels costing one Apple, one Apple, then one
        // Berry.
        Pillar = Upgradable("Pillar", 292, 1, 0, Castle, "Apple", "Apple", "Berry");
        // Altar: save id 2, pillar index 1, four levels of one Apple each.
        Altar = Upgradable("Altar", 298, 2, 1, Church, "Apple", "Apple", "Apple", "Apple");
        // CityWork's sermon counts its believers by this church's stage and their blood odds by the altar's level.
        var sermon = Object.FindObjectOfType<SermonStarter>().PeopleSpawner;
        // Skipped when the sermon has no PeopleSpawner; the altar's tracker is taken from the
        // building, the parent of its UpgradeManager.
        if (sermon) { var people = sermon.GetComponent<SermonPeopleSpawner>(); people.ChurchUpdater = Church; people.ChurchPillars.Add(Altar.GetComponentInParent<UpgradeTracker>()); }

        // Bat at (292, 2.5), by the castle pillar, a step up off the street: walking up to him picks his line
        // (the pillar mended, at any level, or not); Marker/Interact talks.
        var bat = Trigger<PillarUpgradeBatDialogSelector>("PillarBat", 292);
        // Trigger placed him at y 0 with a 2 by 2 box; he is raised to y 2.5 and his box shrinks
        // to 1 by 1.
        bat.transform.position = new Vector3(292, 2.5f, 0);
        bat.GetComponent<BoxCollider2D>().size = new Vector2(1, 1);
        bat.dialogManager = CityShops.Talk(bat.gameObject, "Bat", CityShops.Pages("Mend the pillar first; the castle wakes with it."), CityShops.Pages("The pillar stands again! Now the castle."));
        // The numbers index the two page sets passed to Talk: 0 is the "mend first" line, 1 the
        // success line.
        bat.upgradeManager = Pillar; bat.FailDialogNum = 0; bat.SuccessDialogNum = 1;
        // The bat already has a collider, so Marker keeps the 1 by 1 box and only adds the
        // handler.
        Marker(bat.gameObject, bat.dialogManager.gameObject);
    }

    // A packed box lying on the street at x, for a box pile.
    public static GameObject Box(float x)
    {
        var box = Carryable("CompletedBox", Obj("CompletedBox"));
        box.transform.position = new Vector3(x, 0, 0);
        var info = box.AddComponent<CraftedBoxInfoManager>();
        // Show prints the slot's type and price, so a box placed there shows as "type 2 $20".
        info.BoxType = 2; info.Name = "Berry Box"; info.Price = 20;
        return box;
    }

    /// <summary>
    /// Creates a new object holding T and places it on the street at y 0.
    /// </summary>
    static T At<T>(string name, float x) where T : Component
    {
        var c = Add<T>(name);
        c.transform.position = new Vector3(x, 0, 0);
        return c;
    }

    // An object the player walks into: a trigger 2 wide.
    static T Trigger<T>(string name, float x) where T : Component
    {
        var c = At<T>(name, x);
        var box = c.gameObject.AddComponent<BoxCollider2D>();
        // A 2 by 2 trigger; callers may resize it afterwards, as the bat does.
        box.isTrigger = true; box.size = new Vector2(2, 2);
        return c;
    }

    static void Marker(GameObject at, GameObject opens)
    {
        // A collider is added only when none exists, so an earlier one, such as the bat's 1 by 1
        // trigger, is kept.
        if (at.GetComponent<Collider2D>() == null) { var box = at.AddComponent<BoxCollider2D>(); box.isTrigger = true; box.size = new Vector2(2, 2); }
        at.AddComponent<MarkerHandler>().GameObjectToBeEnabled = opens;
    }

    /// <summary>
    /// Changes the given object in place and returns it, so callers can set its position on the
    /// result.
    /// </summary>
    static GameObject Carryable(string item, GameObject go)
    {
        Laid(go);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite();
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<CircleCollider2D>();
        var c = go.AddComponent<CarryableItem>();
        // Carried one unit above the holder and thrown with force 3.
        c.ItemName = item; c.offset = new Vector3(0, 1, 0); c.ThrowForce = 3;
        return go;
    }

    static GameObject SkillPoint(SkillPointType type)
    {
        // The prefab is named from the enum, for example "GreenSkillPoint"; all three diamond
        // sprites are set whatever the type.
        var gem = Prefab(type + "SkillPoint");
        gem.AddComponent<SpriteRenderer>();
        gem.AddComponent<CircleCollider2D>().isTrigger = true;
        var p = gem.AddComponent<PickableSkillPoint>();
        p.skillPointType = type; p.GreenDiamond = new Sprite(); p.RedDiamond = new Sprite(); p.BlueDiamond = new Sprite();
        return gem;
    }

    // A prop that comes back 10 s after it is used up: a trigger child with the CraftingItem.
    static PropManager Prop(string name, float x, string tool, bool hold, int health, GameObject drop, GameObject skillPoint)
    {
        var prop = At<PropManager>(name, x);
        // SaveId is x truncated to an int, so the tree's is 244 and the rock's 252.
        prop.SaveId = (int)x; prop.respawnTime = 10;
        // Show takes an active child as the prop being up and an inactive one as respawning.
        prop.child = Obj(name + "Top", prop.gameObject);
        prop.child.AddComponent<SpriteRenderer>().sprite = new Sprite();
        var box = prop.child.AddComponent<BoxCollider2D>();
        box.isTrigger = true; box.size = new Vector2(2, 2);
        var item = prop.child.AddComponent<CraftingItem>();
        item.CraftingItemName = name; item.ItemRequired = tool; item.isHold = hold;
        item.Health = health; item.healthPerItemUsed = 1;
        item.ExtractedItems = new[] { drop }; item.numberOfExtractedItems = 1;
        // One skill point of the given prefab per extraction.
        item.extractedSkillPoints = new List<ExtractedSkillPoints> { new ExtractedSkillPoints { SkillPointPrefab = skillPoint, quantity = 1 } };
        return prop;
    }

    // A stockpile CityCore holds for the save, placed beside the street (y 2, where a carried item is thrown
    // into it and a walk goes past): solid, tagged for the thrown item.
    static void Pile<T>(string tag, float x) where T : Component
    {
        // Expects a T already in the scene; the first one found is moved and given a solid
        // collider, tag and sound.
        var pile = Object.FindObjectOfType<T>().gameObject;
        pile.tag = tag;
        pile.transform.position = new Vector3(x, 2, 0);
        pile.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        pile.AddComponent<AudioSource>();
    }

    static CastleUpdater Stage(string name, float x, bool church, int stages)
    {
        var stage = At<CastleUpdater>(name, x);
        // The SaveId is the name string, unlike the props' numeric ids.
        stage.SaveId = name; stage.isChurch = church;
        stage.CastleSprites = Sprites(stages).ToList();
        stage.gameObject.AddComponent<SpriteRenderer>().sprite = stage.CastleSprites[0];
        return stage;
    }

    // A building upgraded level by level, one item each: the marker opens its UpgradeManager; each level's
    // finalizer swaps the sprite and tells the castle or church, naming the building by its pillar number.
    static UpgradeManager Upgradable(string name, float x, int saveId, int pillar, CastleUpdater stage, params string[] costs)
    {
        // At adds a SpriteRenderer, so the building is that renderer's object.
        var building = At<SpriteRenderer>(name, x);
        building.sprite = new Sprite();
        var open = Obj(name + "Upgrade", building.gameObject, false);
        var upgrade = open.AddComponent<UpgradeManager>();
        upgrade.UpgradeName = name; upgrade.UpgradeID = name; upgrade.upgradeCanvasManager = UpgradeCanvas;
        var tracker = building.gameObject.AddComponent<UpgradeTracker>();
        tracker.SaveId = saveId; tracker.upgradeManager = upgrade;
        // One inactive level object per cost, numbered from 1: three costs give Level1 to Level3,
        // each with a finalizer and a PillarUpdater aimed at the stage.
        for (int i = 0; i < costs.Length; i++)
        {
            var level = Obj(name + "Level" + (i + 1), building.gameObject, false);
            var done = level.AddComponent<UpgradeFinalizer>();
            done.newSprite = new Sprite(); done.ObjectToUpgrade = building; done.upgradeManager = upgrade;
            var updater = level.AddComponent<PillarUpdater>();
            updater.castleUpdater = stage; updater.SelectedPillar = pillar;
            // upgradeSprite is the same Sprite object as the finalizer's newSprite.
            upgrade.upgradeItems.Add(new UpgradeItem { items = new List<LightItem> { new LightItem { name = costs[i], quantity = 1 } }, upgradeSprite = done.newSprite, UpgradeLevel = i + 1, GameObjectToActivate = level });
        }
        stage.upgradeManagers.Add(upgrade);
        Marker(building.gameObject, open);
        return upgrade;
    }

    /// <summary>
    /// The position of the object's current sprite in the array, or -1 when it is not among them.
    /// </summary>
    static int Index(Sprite[] sprites, GameObject go) => Array.IndexOf(sprites, go.GetComponent<SpriteRenderer>().sprite);

    // What the screen shows of this part, for `show`.
    public static void Show()
    {
        // Catches both a Build that never ran and a tree that has been destroyed.
        if (Tree == null || !Tree) return;
        // This local function hides the static Prop inside Show.
        string Prop(PropManager p) => p.child.activeSelf ? $"up ({p.GetChildHealth()} hits)" : $"back in {p.GetRespawnTimeRemaining()} s";
        // Both the Stone Axe and the Pick Axe end in " Axe"; tools at zero health are left out.
        var tools = Player.GetComponent<ItemManager>().items.Where(i => i.name.EndsWith(" Axe") && i.currentHealth != 0).Select(i => $", {i.name} {i.currentHealth}");
        var timber = Object.FindObjectOfType<TimberStockPileManager>();
        var stone = Object.FindObjectOfType<StoneStockPileManager>();
        var eggs = Object.FindObjectOfType<EggCartonStockPileCollection>();
        var slot = Object.FindObjectOfType<BoxStockPileCollection>().boxStockPileManagers.Find(p => p.id == 1);
        // Each pile prints its count and its sprite index as "count/sprite".
        Console.WriteLine($"  tree {Prop(Tree)}, rock {Prop(Rock)}, oak stage {Array.IndexOf(Sapling.sprites, Sapling.spriteRenderer.sprite) + 1}{string.Concat(tools)}; piles: logs {timber.TotalLogs}/{Index(timber.LogSprites, timber.gameObject)}, "
            + $"stones {stone.TotalStones}/{Index(stone.StoneSprites, stone.gameObject)}, cartons {eggs.TotalEggCartons}/{Index(eggs.EggCartonSprites, eggs.gameObject)}, box slot {(slot.hasBox ? "type " + slot.BoxType + " $" + slot.Price : "empty")} (count/sprite)");
        var line = $"  berries {(Bush.HasBerries ? "on" : "picked")}, dumpster searched day {Dumpster.LastDay}";
        // The study table's item name is added only while its canvas is showing.
        if (StudyTable.researchCanvas != null && StudyTable.researchCanvas.activeSelf) line += $"; study table: {StudyTable.ItemNameText.text}";
        var bar = ResearchBars.GetComponentInChildren<CraftingProgress>();
        // Research is printed only when getItemName is non-empty; the bar's value is added only if
        // a CraftingProgress exists under ResearchBars.
        if (!string.IsNullOrEmpty(StudyTable.getItemName())) line += $"; researching {StudyTable.getItemName()}, {StudyTable.getResearchTime():0} s left{(bar ? $", bar {bar.slider.value:0.00}" : "")}";
        line += "; researched: " + string.Join(", ", Items.Where(i => i.hasBeenResearched).Select(i => i.name));
        line += $"; pillar {Pillar.UpgradeLevel}, altar {Altar.UpgradeLevel}, castle {Castle.CastleSelectedState}, church {Church.CastleSelectedState}, bats {Castle.BatNPC.Count(b => b.activeSelf)}";
        // The upgrade rows and hold fill are printed only while the canvas is active.
        if (UpgradeCanvas.gameObject.activeSelf)
            line += $"; upgrade: {UpgradeCanvas.UpgradeText.text}: " + string.Join(", ", UpgradeCanvas.ContentContainer.GetComponentsInChildren<UpgradeItemDescPanelManager>().Select(r => r.ItemName.text + " " + r.ItemQuantity.text))
                + $", hold {UpgradeCanvas.HoldKey.fillAmount:0.00}";
        Console.WriteLine(line);
    }
}
