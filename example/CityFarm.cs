// A part of the main city: farming, birds, fishing, the cat (built in CityCore at x 370),
// the meat deposit, the forest zone with its slimes, off the street at y -100 behind a path door (x 390).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Pathfinding;
using static Scenes;

/// <summary>
/// Builds the farming stretch east of the gate at x 312 and, below it at y -100, the forest zone,
/// then prints their live state for `show`. Build runs once on a city that already exists. It looks
/// up the cat, the dialog collection, the task manager and the player's attack object, and it
/// registers items before any pickable uses them. The position constants are shared by Build and
/// the door helper. The gate field is the only piece of state Show reads back from Build;
/// everything else Show finds again by type, and it only reads, never changes anything.
/// </summary>
public static class CityFarm
{
    /// <summary>
    /// World positions (ForestY is a y, the rest are x). The scarecrow at 327 is 2 from plot A at
    /// 325, inside the birds' ScarecrowRadius of 3; plot B at 335 is 8 from it and 65 from
    /// ScarecrowFar at 400.
    /// </summary>
    public const float Gate = 312, PlotA = 325, ScarecrowA = 327, PlotB = 335, Flock = 345, Pond = 360,
        Butcher = 378, ForestDoor = 390, ForestY = -100, Slimes = 395, ScarecrowFar = 400;

    /// <summary>
    /// Creates a named object at (x, y); y defaults to 0, the street's level.
    /// </summary>
    static GameObject At(string name, float x, float y = 0)
    {
        var go = Obj(name);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }
    /// <summary>
    /// Makes the collider a trigger of w by h and returns it, so a call can chain on to its
    /// gameObject.
    /// </summary>
    static T Trigger<T>(T c, float w = 1, float h = 1) where T : BoxCollider2D { c.isTrigger = true; c.size = new Vector2(w, h); return c; }

    /// <summary>
    /// Kept from Build for Show, which calls the gate closed while this object is active and open
    /// once it is inactive or destroyed.
    /// </summary>
    static GameObject gate;

    /// <summary>
    /// Order matters here: items are registered first, the seed manager and the crop prefab exist
    /// before the plots that point at them, and the forest doors are linked only after both exist.
    /// </summary>
    public static void Build()
    {
        // Registers seven items: only Carrot Seeds is a seed, only Carrot is edible, and only the
        // Fishing Pole has health, 10 at 1 per use.
        foreach (var item in new[] { "Farming Permit", "Carrot Seeds", "Carrot", "Fishing Pole", "Sardine", "Fish Fillet", "Slime Meat" })
            AddItem(new Item { name = item, sprite = new Sprite(), SpaceRequired = 1, isSeed = item == "Carrot Seeds",
                isEdible = item == "Carrot", StaminaGainedAfterEating = 10, totalHealth = item == "Fishing Pole" ? 10 : 0, healthPerUse = 1 });

        // The farm gate, a fence across the town, opens for a Farming Permit (its trigger reaches past the
        // bars); the permit and seeds lie just before it.
        gate = Trigger(At("FarmGate", Gate).AddComponent<BoxCollider2D>(), 2).gameObject;
        // A second, solid collider 1 wide and 200 tall on the same object spans the whole height;
        // the 2-wide trigger above is the one that notices the player.
        gate.AddComponent<BoxCollider2D>().size = new Vector2(1, 200);
        gate.AddComponent<FarminUnblocker>();
        // The permit lies at x 308 and the seeds at 306, both on the town side of the gate at 312.
        Pickable("Farming Permit", 1, At("FarmingPermit", Gate - 4));
        Pickable("Carrot Seeds", 3, At("CarrotSeeds", Gate - 6));

        var garden = Canvases.GardenCanvas = Obj("GardenCanvas", null, false);
        garden.AddComponent<AudioSource>();
        var seeds = garden.AddComponent<SeedManager>();
        // The only growable seed: Carrot Seeds go through three sprite stages, with DaysToGrow 1.
        seeds.seedInfos = new List<SeedInfo> { new SeedInfo { SeedName = "Carrot Seeds", Stage1 = new Sprite(), Stage2 = new Sprite(), Stage3 = new Sprite(), DaysToGrow = 1 } };
        var gardening = garden.AddComponent<GardeningCanvasManager>();
        gardening.TilesPanelContainer = Obj("SeedTiles", garden);
        gardening.itemTiles = Prefab("SeedTile");
        gardening.itemTiles.AddComponent<Image>(); gardening.itemTiles.AddComponent<Button>();
        gardening.notificationPrefab = Prefab("SeedBadge");
        gardening.quantityPrefab = Prefab("SeedQuantity");
        gardening.quantityPrefab.AddComponent<Text>();
        gardening.itemImagePrefab = Prefab("SeedImage");
        gardening.itemImagePrefab.AddComponent<Image>();
        gardening.SelectedSprite = new Sprite(); gardening.UnSelectedSprite = new Sprite();
        gardening.MaxArrowKeyTime = 0.25f;
        gardening.ItemName = Txt("SeedName", garden); gardening.DaysText = Txt("SeedDays", garden);
        gardening.Stage1Sprite = Img("Stage1", garden); gardening.Stage2Sprite = Img("Stage2", garden); gardening.Stage3Sprite = Img("Stage3", garden);

        // One carrot prefab serves both plots: each plot's seedPrefabs points at it, so its
        // harvest and growth settings are made once here.
        var crop = Prefab("Carrot");
        crop.AddComponent<SpriteRenderer>();
        var harvest = crop.AddComponent<CraftingItem>();
        harvest.enabled = false; // until stage 3
        // With Health 1 and 1 spent per use, a single use empties the harvest; it yields one
        // Carrot pickable.
        harvest.CraftingItemName = "Carrot"; harvest.ItemRequired = ""; harvest.Health = 1; harvest.healthPerItemUsed = 1;
        harvest.shouldIdentifyParent = true;
        harvest.ExtractedItems = new[] { Pickable("Carrot", 1, Prefab("CarrotDrop")) };
        harvest.numberOfExtractedItems = 1;
        harvest.extractedSkillPoints = new List<ExtractedSkillPoints>();
        var grow = crop.AddComponent<FruitsAndVegetablesManager>();
        grow.CropName = "Carrot"; grow.sprites = Sprites(3); grow.craftingItem = harvest;
        (grow.circleCollider2D = crop.AddComponent<CircleCollider2D>()).enabled = false;
        grow.circleCollider2DTrigger = crop.AddComponent<CircleCollider2D>();
        grow.circleCollider2DTrigger.isTrigger = true; grow.circleCollider2DTrigger.enabled = false;
        foreach (float x in new[] { PlotA, PlotB })
        {
            // The names end in A or B because Show prints plot.name[^1] as the plot's letter.
            var land = At(x == PlotA ? "PlowedLandA" : "PlowedLandB", x);
            // Each plot gets a 2 by 2 trigger centred on its x.
            Trigger(land.AddComponent<BoxCollider2D>(), 2, 2);
            var plot = land.AddComponent<PlowedLandManager>();
            plot.seedNames = new[] { "Carrot Seeds" };
            plot.seedPrefabs = new[] { crop };
        }

        // Scarecrows keep birds off plot A; the flock waits at x 345 and flies to an unguarded crop.
        At("ScarecrowA", ScarecrowA).AddComponent<ScareCrowManager>();
        At("ScarecrowFar", ScarecrowFar).AddComponent<ScareCrowManager>();
        var birds = Obj("AttackBirdManager").AddComponent<AttackBirdManager>();
        birds.AttackTimeout = 30; birds.BirdReturnTimeout = 10; birds.ScarecrowRadius = 3;
        birds.placements = new List<Placement>();
        var flock = At("BirdFlock", Flock);
        flock.AddComponent<SpriteRenderer>();
        flock.AddComponent<BirdCollectionNotifier>();
        for (int i = 0; i < 6; i++)
        {
            var parent = Obj("Bird" + (i + 1), flock);
            // Lays six birds out as two rows of three: i % 3 - 1 gives x -1, 0 or 1, and i < 3
            // picks the top row, so bird 5 (i 4) sits at (0, -0.5).
            parent.transform.localPosition = new Vector3(i % 3 - 1, i < 3 ? 0.5f : -0.5f, 0);
            var body = Obj("Body", parent);
            body.AddComponent<SpriteRenderer>(); body.AddComponent<Animator>(); body.AddComponent<AudioSource>();
            Trigger(body.AddComponent<BoxCollider2D>(), 2, 2);
            var fly = body.AddComponent<BirdFlyAway>();
            // Each body knows its parent slot and the flock; Show follows b.parent back to read
            // each bird's x.
            fly.moveSpeed = 20; fly.parent = parent; fly.ParentsParent = flock;
            body.AddComponent<BirdRenderer>();
            body.AddComponent<BirdEatingFruitsAndVegetables>().EatTimeout = 1;
        }

        // A pole lies by the pond; at the pond Interact casts, two meters time the cast and the pull.
        Pickable("Fishing Pole", 1, At("FishingPole", Pond - 5));
        var pond = At("Pond", Pond);
        Trigger(pond.AddComponent<BoxCollider2D>(), 2, 2);
        pond.AddComponent<AudioSource>();
        var spawner = pond.AddComponent<FishSpawner>();
        spawner.FishSpwanerObject = Obj("Fish", pond, false);
        // Fish appear at three offsets: left and right at height 1, and the centre a little higher
        // at 1.5.
        spawner.FishSpawnPoints = new[] { new Vector3(-1, 1, 0), new Vector3(0, 1.5f, 0), new Vector3(1, 1, 0) };
        var fishing = pond.AddComponent<FishingStarter>();
        fishing.FishPickableItems = new[] { Pickable("Sardine", 1, Prefab("Sardine")) };
        var canvas = Obj("FishingCanvas").AddComponent<FishingCanvasManager>();
        canvas.StartFishingPanel = Obj("StartFishingPanel", canvas.gameObject, false);
        Img("HoldProgress", canvas.StartFishingPanel).gameObject.AddComponent<KeyProgressManager>();
        canvas.FishingPanel = Obj("CastPanel", canvas.gameObject, false);
        canvas.FishingPullPanel = Obj("PullPanel", canvas.gameObject, false);
        // Builds one meter slider whose new onDone event calls done, so each meter reports to
        // exactly one of the two handlers. Both meters share speed 40 and arrow multiplier 0.5.
        FishingMeterSlider Meter(GameObject panel, UnityEngine.Events.UnityAction done)
        {
            var m = Add<Slider>("Meter", panel).gameObject.AddComponent<FishingMeterSlider>();
            m.MovingSlider = Obj("MovingSlider", m.gameObject); m.Handle = Obj("Handle", m.gameObject);
            m.MovingSliderSpeed = 40; m.ArrowMovementMultiplier = 0.5f;
            m.onDone = new UnityEngine.Events.UnityEvent();
            m.onDone.AddListener(done);
            return m;
        }
        // The array order matters: index 0 is the cast meter on CastPanel and ends in
        // SelectedPowerInFishing; index 1 is the pull meter on PullPanel and ends in
        // SelectedPowerInPulling.
        fishing.fishingMeterSliders = new[] { Meter(canvas.FishingPanel, fishing.SelectedPowerInFishing), Meter(canvas.FishingPullPanel, fishing.SelectedPowerInPulling) };

        // Ten Fish Fillets for the cat (CityCore's, at x 370); its tenth feeding completes task 036, shows 067 and
        // moves the mayor's dialog (his dialog object is inactive: the city's dialog list holds it).
        Pickable("Fish Fillet", 10, At("FishFillet", 366));
        // The dialog is picked by NPCName; FirstOrDefault gives null when no entry is named Mayor.
        Object.FindObjectOfType<CatPetting>().MayorDialogManager = Object.FindObjectOfType<DialogManagerCollection>().dialogManagers.FirstOrDefault(d => d.NPCName == "Mayor");
        var tasks = Object.FindObjectOfType<TaskManager>();
        (tasks.singleTasks ??= new List<SingleTask>()).AddRange(new[] { new SingleTask { id = "036" }, new SingleTask { id = "067" } });

        // The butcher takes 5 Slime Meat for $500.
        var butcher = At("Butcher", Butcher);
        // A default 1 by 1 trigger at x 378.
        Trigger(butcher.AddComponent<BoxCollider2D>());
        butcher.AddComponent<MarkerHandler>().GameObjectToBeEnabled = Obj("MeatDeposit", butcher, false);
        // Reaches the deposit through the marker's field, so the component goes onto the same
        // child the marker enables.
        butcher.GetComponent<MarkerHandler>().GameObjectToBeEnabled.AddComponent<MeatDepositManager>();

        // The forest zone lies off the street, at y -100: the forest path door (x 390) and the door back teleport
        // between them (Exit/Interact); arriving in the zone allows attacking and plays the forest music, arriving back
        // on the street blocks it again and counts the trip. Five slimes live in the zone, chase and drop meat.
        var path = Door("ForestPath", 0, EnterOrExit.Enter, Obj("SentToCity").AddComponent<SentToCity>().Send);
        var back = Door("ForestPathBack", ForestY, EnterOrExit.Exit, Obj("SendToForest").AddComponent<SendToForest>().Send);
        // Of the two doors, only the street-side one is marked inside.
        path.isInside = true;
        (path.ExitPoint, back.ExitPoint) = (back.transform, path.transform);
        // Reuses the scene's pathfinder when there is one and otherwise adds a new one.
        var pathfinder = Object.FindObjectOfType<AstarPath>() ?? Obj("Pathfinder").AddComponent<AstarPath>();
        // The bounds are centred at (395, -100) and measure 20 by 8, so they span x 385 to 405 and
        // y -104 to -96, which holds all five slimes at x 395 to 399.
        pathfinder.graphs.Add(new Bounds(new Vector3(Slimes, ForestY, 0), new Vector3(20, 8, 1))); // the zone's own graph
        // One Slime Meat pickable is shared by every slime's drop list.
        var meat = Pickable("Slime Meat", 1, Prefab("SlimeMeat"));
        for (int i = 0; i < 5; i++)
        {
            // The slimes stand one apart, at x 395, 396, 397, 398 and 399, all at y -100.
            var slime = At("Slime" + (i + 1), Slimes + i, ForestY);
            slime.tag = "Enemy";
            slime.AddComponent<Rigidbody2D>();
            slime.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
            slime.AddComponent<Animator>(); slime.AddComponent<AudioSource>();
            slime.AddComponent<AIPath>(); slime.AddComponent<AIDestinationSetter>();
            slime.AddComponent<SlimeManager>();
            var enemy = slime.AddComponent<Enemy>();
            enemy.EnemyName = "Slime"; enemy.Health = 20; enemy.AttackPoints = 5; enemy.Speed = 2;
            enemy.DieAudioClip = new AudioClip();
            enemy.dropItems = new List<DropItem> { new DropItem { PickableItem = meat, ProbabilityOfDrop = 100 } };
            enemy.extractedSkillPoints = new List<ExtractedSkillPoints>();
        }
        // The player's swing (its attack object) hits what it touches; the HUD's attack prompt follows the zone.
        GameObject swing = Player.attackObj;
        // These checks let Build run whether or not another part has already given the swing a
        // collider and handler. The clip event is added only together with a new handler, so it is
        // never added twice.
        if (swing.GetComponent<BoxCollider2D>() == null) swing.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
        if (swing.GetComponent<AttackHandler>() == null)
        {
            swing.AddComponent<AttackHandler>();
            ClipEvent(swing, "HandleAttackEnd", 0.3f);
        }
        // The attack panel is likewise created only when the scene has none.
        if (Object.FindObjectOfType<AttackPanelManager>() == null)
        {
            var attack = Add<AttackPanelManager>("AttackPanel", Hud);
            attack.AttackText = Obj("AttackText", attack.gameObject, false);
            attack.AttackButton = Obj("AttackButton", attack.gameObject, false);
        }
    }

    // A door of the forest path, at x 390; the player arrives on the other one.
    static ExitAndEnterManager Door(string name, float y, EnterOrExit side, UnityAction onArrival)
    {
        // Both doors stand at x 390 and differ only in y (0 or -100) and side. Each gets a default
        // 1 by 1 trigger, the shared Transition effect and its own arrival action.
        var door = Trigger(At(name, ForestDoor, y).AddComponent<BoxCollider2D>()).gameObject.AddComponent<ExitAndEnterManager>();
        door.enterOrExit = side; door.PlaceName = "Forest"; door.screenTransitionEffect = Transition;
        (door.onReachingDestination = new UnityEvent()).AddListener(onArrival);
        return door;
    }

    // What the screen shows of this part, for `show`: the farm and birds; the pond, cat and forest.
    public static void Show()
    {
        // Prints one number or a range. {345.2, 346} gives 345.2-346; values within 0.1 of each
        // other give only the minimum; an empty set gives -.
        static string Span(IEnumerable<float> xs) => xs.Any() ? $"{xs.Min():0.#}" + (xs.Max() - xs.Min() >= 0.1f ? $"-{xs.Max():0.#}" : "") : "-";
        var farm = new List<string> { "gate " + (gate && gate.activeSelf ? "closed" : "open") };
        foreach (var plot in Object.FindObjectsOfType<PlowedLandManager>().OrderBy(p => p.transform.position.x))
        {
            // A plot with no seed object, or whose seed object has no growth component, counts as
            // empty.
            var crop = plot.GetSeedObject() ? plot.GetSeedObject().GetComponent<FruitsAndVegetablesManager>() : null;
            farm.Add($"plot {plot.name[^1]} " + (crop != null ? $"{crop.CropName} stage {crop.GetStage()}" : "empty"));
        }
        var garden = Object.FindObjectOfType<GardeningCanvasManager>();
        // Takes the first Text under the seed tiles as the quantity; the ?. prints nothing after x
        // when there is no such Text.
        if (garden != null) farm.Add($"seed picker: {garden.ItemName.text} x{garden.TilesPanelContainer.GetComponentInChildren<Text>()?.text} ({garden.DaysText.text})");
        // Birds are located by their parent slot in the flock, not by the body.
        farm.Add("birds at x " + Span(Object.FindObjectsOfType<BirdFlyAway>().Select(b => b.parent.transform.position.x)));
        var rest = new List<string>();
        var fishing = Object.FindObjectOfType<FishingCanvasManager>();
        if (fishing != null)
            rest.Add("pond: " + (fishing.StartFishingPanel.activeSelf ? "Interact to fish" : fishing.FishingPanel.activeSelf ? "cast meter" : fishing.FishingPullPanel.activeSelf ? "pull meter" : "no prompt"));
        var cat = Object.FindObjectOfType<CatPetting>();
        if (cat != null) rest.Add($"cat {(cat.InfoObject.activeSelf ? "meowing for food" : "asleep")}{(cat.HeartObject.activeSelf ? ", heart" : "")}, fed {cat.TimesAlreadyFed}");
        var attack = Object.FindObjectOfType<AttackPanelManager>();
        if (attack != null) rest.Add("attack prompt " + (attack.AttackText.activeSelf ? "shown" : "hidden"));
        var slimes = Object.FindObjectsOfType<Enemy>();
        // Prints the health of every Enemy in the scene joined with /, followed by the x and y
        // spans of their positions.
        rest.Add(slimes.Length == 0 ? "no slimes" : $"slimes {string.Join("/", slimes.Select(e => e.Health))} hp at x {Span(slimes.Select(e => e.transform.position.x))} y {Span(slimes.Select(e => e.transform.position.y))}");
        System.Console.WriteLine("  farm: " + string.Join("; ", farm));
        System.Console.WriteLine("  " + string.Join("; ", rest));
    }
}
