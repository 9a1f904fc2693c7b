/*
 * Runs a research table: the player opens it, picks an unresearched inventory item from a grid,
 * then holds the research input inside the table's trigger, spending stamina and time until the
 * item yields skill points and unlocks other items. Several tables can exist; the one marked
 * isOriginal only holds UI references, which every other table copies in HandleNonOriginal before
 * opening. StudyTablePreInit's OnEnable calls HandleEnable, HandleResearch closes the panel and
 * starts the progress bar, Update advances it, and HandleResearchDone hands off to
 * ExtractSkillPoints and UnlockItems. Input actions stay enabled after a research starts so the
 * hold can still be read while the panel is closed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.UI;

public class StudyTableHandler : MonoBehaviour
{
    /// <summary>
    /// Marks the instance whose inspector references other tables copy; it never opens its own
    /// panel and its Update does nothing.
    /// </summary>
    public bool isOriginal;

    /// <summary>
    /// Static, so all tables share one subscriber list; handlers get a key name and two flags. Here
    /// it sends Fire3 with a hold while a research is pending and Fire1 otherwise.
    /// </summary>
    public delegate void OnMarkerUpdateKeyWithHold(string key, bool shouldReset, bool isHold);
    public static event OnMarkerUpdateKeyWithHold onMarkerUpdateKeyWithHold;

    #region UI Handling Variables
    public GameObject researchCanvas;
    public Text ItemDescriptionBox;
    public Text ItemNameText;
    public GameObject ItemsPanelCollection;
    public GameObject ItemsPrefab;
    public Sprite SelectedSprite;
    public Sprite NormalSprite;
    /// <summary>
    /// items and PanelItems are filled in the same loop and stay index-aligned, so Selected
    /// addresses both.
    /// </summary>
    private List<LightItem> items;
    private List<GameObject> PanelItems;
    /// <summary>
    /// Seconds left for the current research, counting down from ResearchTime (30); this is also
    /// the value saved and restored through the persist methods.
    /// </summary>
    private float ResearchTimeRemaining;
    private bool isOpen = false;
    private float ResearchTime = 30f;
    /// <summary>
    /// Minimum seconds between accepted navigation moves; every accepted move resets
    /// HoldTimeElapsed.
    /// </summary>
    private float HoldTimer = 0.4f;
    private float HoldTimeElapsed;
    private int Selected;
    /// <summary>
    /// Starts at -1 so the first highlight change has no previous panel to revert.
    /// </summary>
    private int OldSelected = -1;
    private int ItemsPerColumn = 3;
    [Header("ProgressBar")]
    public GameObject ProgressBarCanvas;
    public GameObject ProgressBarSliderPrefab;
    public Vector3 ProgressBarSliderOffset;
    public Transform ProgressBarSliderLocation;
    /// <summary>
    /// True from the creation of a progress bar until the research finishes, so it also marks a
    /// research in progress.
    /// </summary>
    private bool isFirstProgressBarCreated;
    private GameObject ProgressBarSlider;

    [Header("SkillPoints")]
    public GameObject BlueSkillPointPrefab;
    public Vector3 SkillPointOffset;

    [Header("SFX")]
    public AudioClip WritingSound;
    public AudioClip ErrorSound;
    public AudioClip SelectSound;
    private PlayerController playerController;

    #endregion


    #region Input Handling Variables

    private PlayerInputActions playerInputActions;
    private bool hasInteractionStarted;
    private bool hasResearchStarted;
    /// <summary>
    /// Set while a Player-tagged collider is inside this table's trigger; research input only
    /// counts then.
    /// </summary>
    private bool isInTouch;

    #endregion

    private AudioSource audioSource;
    private string itemName;

    private void Awake()
    {
        // Created in Awake so that Start and later enable calls from other objects find an
        // instance.
        playerInputActions = new PlayerInputActions();
    }

    void Start()
    {
        playerInputActions.StudyTable.Close.performed += Close_performed;
        playerInputActions.StudyTable.Interact.started += Interact_started;
        playerInputActions.StudyTable.Interact.canceled += Interact_canceled;
        playerInputActions.StudyTable.Research.started += Research_started;
        playerInputActions.StudyTable.Research.canceled += Research_canceled;

        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Releasing the research input pauses progress and the writing sound; the remaining time is
    /// kept.
    /// </summary>
    private void Research_canceled(InputAction.CallbackContext obj)
    {
        if (isInTouch)
        {
            hasResearchStarted = false;
            audioSource.Stop();
        }
    }

    private void Research_started(InputAction.CallbackContext obj)
    {
        if (isInTouch)
        {
            hasResearchStarted = true;
        }
    }

    private void Interact_canceled(InputAction.CallbackContext obj)
    {
        if (isOpen)
        {
            hasInteractionStarted = false;
        }
    }

    /// <summary>
    /// Only sets a flag; Update decides whether to start research and applies the hold cooldown.
    /// </summary>
    private void Interact_started(InputAction.CallbackContext obj)
    {
        if (isOpen)
        {
            hasInteractionStarted = true;
        }
    }

    private void Close_performed(InputAction.CallbackContext obj)
    {
        if (isOpen)
        {
            HandleClose();
        }
    }

    /// <summary>
    /// The open panel handles selection and starting. Separately, a running research ticks here
    /// even while the panel is closed.
    /// </summary>
    void Update()
    {
        if (isOriginal)
            return;
        if (isOpen)
        {
            HoldTimeElapsed += Time.deltaTime;
            if (PanelItems.Count > 0)
            {
                // HoldTimeElapsed accumulates while the table is open. Interact only counts once
                // HoldTimer has elapsed since the last action, which prevents an instant start on
                // opening.
                if (hasInteractionStarted && HoldTimeElapsed >= HoldTimer)
                {
                    HoldTimeElapsed = 0f;
                    hasInteractionStarted = false;
                    HandleResearch();
                }

                var _selectVal = playerInputActions.StudyTable.Select.ReadValue<Vector2>();

                HandleUpDown(_selectVal.y);
                HandleLeftRight(_selectVal.x);
            }
        }

        if (isFirstProgressBarCreated)
        {
            // The slider is a screen-space UI element, so it is moved every frame to follow the
            // world anchor through the main camera.
            ProgressBarSlider.transform.position = Camera.main.WorldToScreenPoint(ProgressBarSliderLocation.position);

            // Fraction done: with 12 of 30 seconds left, (30 - 12) / 30 = 0.6.
            ProgressBarSlider.GetComponent<CraftingProgress>().UpdateSlider((ResearchTime - ResearchTimeRemaining) / ResearchTime);

            // Progress needs the research input held, the player in the trigger and stamina above
            // zero. Each frame of progress consumes 1 stamina.
            if (hasResearchStarted && isInTouch)
            {
                if (playerController == null)
                {
                    playerController = FindObjectOfType<PlayerController>();
                }

                if (playerController.Stamina > 0)
                {
                    playerController.ConsumeStamina(1);

                    ResearchTimeRemaining -= Time.deltaTime;

                    // Starts the clip only when nothing is playing, so a held input does not
                    // restart it every frame.
                    if (!audioSource.isPlaying)
                    {
                        audioSource.clip = WritingSound;
                        audioSource.Play();
                    }

                    // HandleResearchDone clears isFirstProgressBarCreated, so completion runs
                    // once.
                    if (ResearchTimeRemaining <= 0f)
                    {
                        HandleResearchDone(itemName);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resets the marker to Fire1, deactivates the pre-init object (whose next OnEnable reopens the
    /// table), removes the bar and then grants the rewards.
    /// </summary>
    private void HandleResearchDone(string _itemName)
    {

        onMarkerUpdateKeyWithHold?.Invoke("Fire1", true, false);

        audioSource.Stop();

        var _preInit = transform.parent.gameObject.GetComponentInChildren<StudyTablePreInit>();

        if (_preInit != null)
            {
                _preInit.gameObject.SetActive(false);
            }

        Destroy(ProgressBarSlider);
        isFirstProgressBarCreated = false;

        ExtractSkillPoints(_itemName);
    }

    /// <summary>
    /// The bar lives under a separate canvas and would outlive this table, so it is destroyed here
    /// along with unsubscribing the handlers added in Start.
    /// </summary>
    private void OnDestroy()
    {
        if (isFirstProgressBarCreated)
            Destroy(ProgressBarSlider);
        
            playerInputActions.StudyTable.Close.performed -= Close_performed;
            playerInputActions.StudyTable.Interact.started -= Interact_started;
            playerInputActions.StudyTable.Interact.canceled -= Interact_canceled;
            playerInputActions.StudyTable.Research.started -= Research_started;
            playerInputActions.StudyTable.Research.canceled -= Research_canceled;

        
    }

    /// <summary>
    /// For each item the researched one unlocks, makes it buyable, sets its researched flag, sends
    /// one notification and appends its name to the list used in the final bat message.
    /// </summary>
    private void UnlockItems(Item item)
    {
        string message = "";

        int idx = 0;
        foreach(var researchItem in item.itemsResearched)
        {
            

            var _item = GetItemFromItemsCollection(researchItem.name);

            _item.isHiddenByBuy = false;

            // The listed manual and book parts are left unresearched, so BuildItemList still
            // offers them for study. Every other unlocked item is marked researched.
            switch(_item.name){
                case "Farmer's Manual (Part 1)":
                case "Farmer's Manual (Part 2)":
                case "Farmer's Manual (Part 3)":
                case "Recepie Book (Part 1)":
                case "Recepie Book (Part 2)":
                case "Recepie Book (Part 3)":
                case "Crafting Manual (Part 1)":
                case "Crafting Manual (Part 2)":
                case "Crafting Manual (Part 3)":
                    _item.hasBeenResearched = false;
                    break;
                default: 
                    _item.hasBeenResearched = true;
                    break;
            }

            // Separator trace: two names give "A & B", three give "A & B, C", and four give "A & B
            // & C, D". The comma comes only before the last name when there are three or more.
            if (idx != 0)
            {
                if (idx != item.itemsResearched.Length-1 || item.itemsResearched.Length == 2)
                {
                    message += " & "; 
                }
                else
                {
                    message += ", ";
                }
            }

            // Each type picks its own localized unlock message from the MainCityUI table. A type
            // outside the three cases adds no notification and no name, although its separator was
            // already appended.
            switch (researchItem.type)
            {
                case ResearchItemType.Buy:
                    var _c1 = new Dictionary<string, string>();
                    _c1.Add("itemname", researchItem.name);

                    var _m1 = new LocalizedString("MainCityUI", "studyTableUnlockMessage1");
                    _m1.Arguments = new Dictionary<string,string>[] {_c1};

                    HandleNotification(_m1.GetLocalizedString());

                    message += researchItem.name; 
                    break;
                case ResearchItemType.Recepie:
                    var _c2 = new Dictionary<string, string>();
                    _c2.Add("itemname", researchItem.name);

                    var _m2 = new LocalizedString("MainCityUI", "studyTableUnlockMessage2");
                    _m2.Arguments = new Dictionary<string,string>[] {_c2};

                    HandleNotification(_m2.GetLocalizedString());
                    message += researchItem.name;
                    break;
                case ResearchItemType.Both:
                    var _c3 = new Dictionary<string, string>();
                    _c3.Add("itemname", researchItem.name);

                    var _m3 = new LocalizedString("MainCityUI", "studyTableUnlockMessage3");
                    _m3.Arguments = new Dictionary<string,string>[] {_c3};

                    HandleNotification(_m3.GetLocalizedString());
                    message += researchItem.name;
                    break;
            }
            idx++;
        }

        // With no unlocks, researchFinishMessage1 gets only the item name; otherwise
        // researchFinishMessage2 also gets the joined list.
        if (item.itemsResearched.Length == 0)
        {
            var _researchSuccessMessage = new LocalizedString("MainCityUI", "researchFinishMessage1");

            var _m1 = new Dictionary<string, string>();
            _m1.Add("itemname", item.name);

            _researchSuccessMessage.Arguments = new Dictionary<string, string>[] { _m1 };

            HandleBatNotification(_researchSuccessMessage.GetLocalizedString());

        }
        else
        {
            var _researchSuccessMessage = new LocalizedString("MainCityUI", "researchFinishMessage2");

            var _m2 = new Dictionary<string, string>();
            _m2.Add("itemname", item.name);
            _m2.Add("researchmessage", message);

            _researchSuccessMessage.Arguments = new Dictionary<string, string>[] { _m2 };

            HandleBatNotification(_researchSuccessMessage.GetLocalizedString());
        }

        
    }

    /// <summary>
    /// Input is enabled even for the original table, which then returns with isOpen still false.
    /// Selected is reset to 0 so each opening highlights the first panel.
    /// </summary>
    public void HandleEnable()
    {
        playerInputActions.StudyTable.Enable();

        Selected = 0;

        if (isOriginal)
            return;
        
        HandleNonOriginal();

        isOpen = true;

        PanelItems = new List<GameObject>();
        items = new List<LightItem>();

        playerController = FindObjectOfType<PlayerController>();
        playerController.HandleDialogShowing();

        // Requires PanelItems and items to be freshly created above, since BuildItemList appends
        // to them.
        BuildItemList();

        researchCanvas.SetActive(true);
    }

    /// <summary>
    /// Lays panels left to right, ItemsPerColumn to a row, 65 units apart, with each new row 65
    /// lower. Example: the fourth shown item gets rows = 1 and x reset to 0, so it sits at (0,
    /// -65).
    /// </summary>
    private void BuildItemList()
    {
        // new object locs
        int numPerColumn = 0;
        int rows = 0;

        float newObjectsX = 0f;
        float newObjectsY = 0f;

        bool shouldShowSelected = false;

        float object_spacing = 65f;

        foreach (LightItem item in playerController.GetComponent<ItemManager>().items)
        {

            // Only inventory items not yet researched get a panel, one for each inventory entry.
            if (!GetItemFromItemsCollection(item.name).hasBeenResearched)
            {
                newObjectsY = rows * -object_spacing;

                var _panel = Instantiate(ItemsPrefab);
                // Passing false keeps the prefab's local layout, so the offset below is added to
                // its own local position.
                _panel.transform.SetParent(ItemsPanelCollection.transform, false);
                _panel.transform.localPosition += new Vector3(newObjectsX, newObjectsY, 0f);

                var _itemSprite = GetSpriteForItem(item.name);

                _panel.GetComponentInChildren<StudyTableItemPanel>().UpdateImage(_itemSprite);

                PanelItems.Add(_panel);

                items.Add(item);

                shouldShowSelected = true;

                numPerColumn++;

                newObjectsX += object_spacing;

                if (numPerColumn >= ItemsPerColumn)
                {
                    numPerColumn = 0;
                    newObjectsX = 0f;
                    rows++;
                }
            }
        }

        // No highlight is set when no panel was made, so HandleSelected never indexes an empty
        // list; Update also skips navigation while PanelItems is empty.
        if (shouldShowSelected)
        {
            HandleSelected();
        }
    }

    /// <summary>
    /// Created at this table's position but parented to the progress canvas; Update overwrites its
    /// position every frame.
    /// </summary>
    private void CreateProgressBar(string _itemName)
    {
        ProgressBarSlider = Instantiate(ProgressBarSliderPrefab, this.transform.position, Quaternion.identity);
        ProgressBarSlider.transform.SetParent(ProgressBarCanvas.transform, false);


        var _itemSprite = GetSpriteForItem(_itemName);

        ProgressBarSlider.GetComponent<CraftingProgress>().UpdateSprite(_itemSprite);

        ProgressBarSlider.GetComponent<CraftingProgress>().UpdateSlider(0f);
    }

    /// <summary>
    /// Only a near-full deflection counts. With xAxis = -1 only the first inner test passes and
    /// Selected drops by one; with xAxis = 1 only the second passes and Selected rises by one.
    /// </summary>
    private void HandleLeftRight(float xAxis)
    {
        if (HoldTimeElapsed < HoldTimer)
            return;

        if (xAxis > 0.9f || xAxis < -0.9f)
        {
            HoldTimeElapsed = 0f;
            if (xAxis < 0.9f)
            {
                Selected -= 1;
            }

            if (xAxis > -0.9f)
            {
                Selected += 1;
            }

            // Clamped to the panel range, so pushing past either end leaves Selected equal to
            // OldSelected, and the error sound plays instead.
            Selected = Mathf.CeilToInt(Mathf.Clamp(Selected, 0, PanelItems.Count - 1));

            if (Selected != OldSelected)
            {
                if(OldSelected!=-1){
                    PanelItems[OldSelected].GetComponent<Image>().sprite = NormalSprite;
                }
                HandleSelected();
            }
            else
            {
                audioSource.clip = ErrorSound;
                audioSource.Play();
            }
        }
    }

    /// <summary>
    /// Moves a whole row: down (y below -0.9) adds ItemsPerColumn and up subtracts it. With five
    /// panels and Selected 1, down gives 4; from 4, down gives 7, which is clamped back to 4, so
    /// the error sound plays.
    /// </summary>
    private void HandleUpDown(float yAxis)
    {
        if (HoldTimeElapsed < HoldTimer)
            return;

        if (yAxis > 0.9f || yAxis < -0.9f)
        {
            HoldTimeElapsed = 0f;
            if (yAxis < 0.9f)
            {
                Selected += ItemsPerColumn;
            }

            if (yAxis > -0.9f)
            {
                Selected -= ItemsPerColumn;
            }

            Selected = Mathf.CeilToInt(Mathf.Clamp(Selected, 0, PanelItems.Count - 1));

            if (Selected != OldSelected)
            {
                if(OldSelected!=-1){
                    PanelItems[OldSelected].GetComponent<Image>().sprite = NormalSprite;
                }
                HandleSelected();
            }
            else
            {
                audioSource.clip = ErrorSound;
                audioSource.Play();
            }
        }
    }

    /// <summary>
    /// Highlights the panel, shows the name localized through the ItemsCollection table and the
    /// item's description, and records the index as OldSelected for the next move.
    /// </summary>
    private void HandleSelected()
    {
        PanelItems[Selected].GetComponent<Image>().sprite = SelectedSprite;

        var _nameLocalized = new LocalizedString("ItemsCollection", items[Selected].name);

        ItemNameText.text = _nameLocalized.GetLocalizedString();

        UpdateDescription(GetItemFromItemsCollection(items[Selected].name));

        OldSelected = Selected;
        audioSource.clip = SelectSound;
        audioSource.Play();
    }

    /// <summary>
    /// Linear search of the scene's ItemsCollection by name: the first match wins, and null is
    /// returned when nothing matches.
    /// </summary>
    private Sprite GetSpriteForItem(string name)
    {
        foreach (Item item in FindObjectOfType<ItemsCollection>().items)
        {
            if (item.name == name)
            {
                return item.sprite;
            }
        }
        return null;
    }

    private void UpdateDescription(Item selectedItemFromCollection)
    {

        if (ItemDescriptionBox == null)
        {
            Debug.Log("PJ Error -> Description TextField Not Set in StudyTableHandler in [Study Table]");
            return;
        }
        // An empty description shows a placeholder naming the item instead of blank text.
        if (selectedItemFromCollection.Description != "")
        {
            ItemDescriptionBox.text = selectedItemFromCollection.Description;
        }
        else
        {
            ItemDescriptionBox.text = "PJ --> Error\n Item [" + selectedItemFromCollection.name + "] in ItemsCollection needs a descritpion";
        }
    }

    /// <summary>
    /// Closes only the panel. Input actions stay enabled, so a research started by HandleResearch
    /// can still be driven by the research input.
    /// </summary>
    private void HandleDisable()
    {
        isOpen = false;

        playerController.HandleDialogHiding();

        ClearPanelsFromContentArea();

        researchCanvas.SetActive(false);
    }

    /// <summary>
    /// Full close: hides the pre-init object, disables the table's input, then closes the panel.
    /// </summary>
    private void HandleClose()
    {
        transform.parent.gameObject.GetComponentInChildren<StudyTablePreInit>().gameObject.SetActive(false);

        playerInputActions.StudyTable.Disable();

        HandleDisable();
    }

    /// <summary>
    /// Starts research on the highlighted item: removes one unit from the inventory, restarts the
    /// timer at ResearchTime and closes the panel. A bar that already exists is kept rather than
    /// recreated.
    /// </summary>
    private void HandleResearch()
    {
        itemName = items[Selected].name;

        onMarkerUpdateKeyWithHold?.Invoke("Fire3", true, true);

        if (!isFirstProgressBarCreated)
        {
            CreateProgressBar(itemName);
            isFirstProgressBarCreated = true;
        }

        ConsumeResearchItem(items[Selected].name);

        ResearchTimeRemaining = ResearchTime;

        // String Helper
        var _researchMessage = new LocalizedString("MainCityUI", "researchAddText");

        var _d1 = new Dictionary<string, string>();
        _d1.Add("itemname", items[Selected].name);

        _researchMessage.Arguments = new Dictionary<string, string>[] { _d1 };

        HandleNotification(_researchMessage.GetLocalizedString());

        HandleDisable();
    }
    #region Scene Persist Methods
    /// <summary>
    /// Restores a research saved partway through. It copies the original table's references,
    /// recreates the bar, sets the remaining time and enables input so that holding the research
    /// input resumes progress.
    /// </summary>
    public void HandleResearchFromLoad(float _researchTime, string _itemName)
    {
        HandleNonOriginal();

        itemName = _itemName;

        if (!isFirstProgressBarCreated)
        {
            CreateProgressBar(itemName);
            isFirstProgressBarCreated = true;
        }

        ResearchTimeRemaining = _researchTime;

        ProgressBarSlider.GetComponent<CraftingProgress>().UpdateSlider((ResearchTime - ResearchTimeRemaining) / ResearchTime);
        playerInputActions.StudyTable.Enable();
    }

    /// <summary>
    /// Together with getItemName, this supplies the state that HandleResearchFromLoad takes back;
    /// itemName is empty once a research has finished.
    /// </summary>
    public float getResearchTime()
    {
        return ResearchTimeRemaining;
    }

    public string getItemName()
    {
        return itemName;
    }
    #endregion

    private void ConsumeResearchItem(string itemName)
    {
        FindObjectOfType<PlayerController>().GetComponent<ItemManager>().RemoveItems(itemName, 1);
    }

    /// <summary>
    /// Destroys the panel objects and empties PanelItems; items is left as is until the next
    /// HandleEnable replaces it.
    /// </summary>
    private void ClearPanelsFromContentArea()
    {
        foreach (var panel in PanelItems)
        {
            Destroy(panel);
        }

        PanelItems.Clear();
    }

    /// <summary>
    /// Takes the last table found with isOriginal set and copies its UI, prefab, sprite and sound
    /// references onto this one.
    /// </summary>
    private void HandleNonOriginal()
    {
        if (!isOriginal)
        {
            StudyTableHandler shandler = new StudyTableHandler(); 

            foreach(var sth in FindObjectsOfType<StudyTableHandler>()){
                    if(sth.isOriginal){
                        shandler = sth;
                    }
            }
            researchCanvas = shandler.researchCanvas;
            ItemDescriptionBox = shandler.ItemDescriptionBox;
            ItemNameText = shandler.ItemNameText;
            ItemsPanelCollection = shandler.ItemsPanelCollection;
            ItemsPrefab = shandler.ItemsPrefab;
            SelectedSprite = shandler.SelectedSprite;
            NormalSprite = shandler.NormalSprite;

            ProgressBarCanvas = shandler.ProgressBarCanvas;
            ProgressBarSliderPrefab = shandler.ProgressBarSliderPrefab;
            BlueSkillPointPrefab = shandler.BlueSkillPointPrefab;
            
            WritingSound = shandler.WritingSound;
            SelectSound = shandler.SelectSound;
            ErrorSound = shandler.ErrorSound;
        }
    }

    private void HandleSelect()
    {

    }

    /// <summary>
    /// Same search as GetSpriteForItem, but returns the Item itself, so flag changes write to the
    /// shared collection entry.
    /// </summary>
    private Item GetItemFromItemsCollection(string name)
    {
        foreach (Item item in FindObjectOfType<ItemsCollection>().items)
        {
            if (item.name == name)
            {
                return item;
            }
        }

        return null;
    }

    private void HandleNotification(string message){
        FindObjectOfType<ConsumtionNotificationManager>().ShowNotifications(message);
    }

    private void HandleBatNotification(string message){
        FindObjectOfType<BatNotificationManager>().ShowNotification(message);
    }

    /// <summary>
    /// An empty name falls back to the highlighted item. Spawns SkillPointNum prefabs around the
    /// table, each jittered up to 0.3 horizontally and 0.1 vertically; a count of zero logs an
    /// error and spawns none.
    /// </summary>
    private void ExtractSkillPoints(string _itemName)
    {
        if(_itemName == ""){
            _itemName = items[Selected].name;
        }

        var _itemObject = GetItemFromItemsCollection(_itemName);

        HandleResearchFlag(_itemObject);
        UnlockItems(_itemObject);

        if (_itemObject.SkillPointNum == 0)
        {
            Debug.LogError("PJ --> Need Skill Point num in Items collection for the item: " + _itemName);
        }

        for (int i = 0; i < _itemObject.SkillPointNum; i++)
        {
            Instantiate(BlueSkillPointPrefab, this.transform.position + SkillPointOffset + new Vector3(Random.Range(-0.3f, 0.3f),Random.Range(-0.1f,0.1f),0f), Quaternion.identity);
        }

        // Cleared so that trigger entry shows the Fire1 marker and saves report no pending
        // research.
        itemName = "";
    }

    private void HandleResearchFlag(Item item)
    {
        item.hasBeenResearched = true;
    }

    /// <summary>
    /// The marker shown on entry depends on pending research: a non-empty itemName shows the Fire3
    /// hold prompt, otherwise Fire1.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            isInTouch = true;

            if(!string.IsNullOrEmpty(itemName))
                onMarkerUpdateKeyWithHold?.Invoke("Fire3", true, true); // resume
            else
                onMarkerUpdateKeyWithHold?.Invoke("Fire1", true, false);
        }
    }

    /// <summary>
    /// Leaving stops progress; the remaining time is kept for the next visit.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            isInTouch = false;
            hasResearchStarted = false;

            onMarkerUpdateKeyWithHold?.Invoke("Fire1", true, false);
        }
    }
}
