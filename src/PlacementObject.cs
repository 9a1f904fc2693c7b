/*
 * Lets the player position, rotate and confirm a multi-cell item on a parent Placement grid, or
 * rebuild an already placed item from save data. Awake creates the input actions, OnEnable enables
 * the map, and Start subscribes the handlers and builds the preview: highlight tiles, indicators
 * and the item visuals. For a garden item the visuals are one PlacementObjectPrefab copy per cell;
 * otherwise they are one object from PlacementObjectPrefabs[LastSelected]. Select steps
 * gridX/gridY and the transform one cell at a time and recolours the tiles from the parent's
 * emptiness check. Place commits through HandlePlacement, while Close discards an unplaced
 * preview.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Localization;
using UnityEngine.UI;
using FullSerializer;

public class PlacementObject : MonoBehaviour
{
    public string PlacementObjectName;
    public GameObject PlacementObjectPrefab; // for single placement
    public List<GameObject> PlacementObjectPrefabs; //for rotatable placement
    /// <summary>
    /// World units per grid cell. Select moves the transform by this amount per step and garden
    /// copies are spaced by it; non-garden tiles use a fixed 0.5 instead.
    /// </summary>
    public float multiplier = 0.5f;
    public Vector3 offset;

    /// <summary>
    /// Footprint in grid cells. It sizes TotalPlacements and the tile and garden-copy loops, and it
    /// is passed in every grid query sent to placementParent.
    /// </summary>
    public int PlacementObjectWidth;
    public int PlacementObjectHeight;
    public GameObject PlacementObjectTilePrefab;

    public float ReleaseTime;
    public Placement placementParent;
    /// <summary>
    /// Once true, Select, Rotate and Place are ignored and HandleParentBuildComplete no longer
    /// destroys this object.
    /// </summary>
    public bool isPlaced = false;
    /// <summary>
    /// False selects the garden layout: one tile object plus a PlacementObjectPrefab copy per cell.
    /// True selects one tile per cell and a single rotatable object.
    /// </summary>
    public bool isNotGarden;
    public bool shouldNotExitBuildModeOnPlacement;

    [Space(10)]
    public GameObject RotationIndicator;
    public Vector3 RotationIndicatorOffset;

    public GameObject PlacementIndicator;
    public Vector3 PlacementIndicatorOffset;


    public GameObject MoveIndicator;
    public Vector3 MoveIndicatorOffset;



    [Space(10)]
    public bool isPlacementObjectCollection;
    [Space(10)]
    public bool hasPlacementModeObject;
    public GameObject PlacmentModeGameObject;
    [Space(10)]
    public AudioClip AvailablePlacementAudioClip;
    public AudioClip UnAvailablePlacementAudioClip;
    public AudioClip PlacedAudioClip;

    /// <summary>
    /// The single non-garden item instance. It is replaced on each rotation and handed to the
    /// parent on placement.
    /// </summary>
    private GameObject PlacementObjectObj;

    /// <summary>
    /// Garden copies, one per cell, handed to the parent as a list.
    /// </summary>
    private List<GameObject> PlacementObjectObjGarden;

    private GameObject RotationIndicatorObj;
    private GameObject PlacementIndicatorObj;
    private GameObject MoveIndicatorObj;

    /// <summary>
    /// Width-by-height flags, all false after InitializePlacementTiles.
    /// </summary>
    private bool[][] TotalPlacements;
    private GameObject PlacementObjectTileObjs;
    private List<GameObject> NewPlacementObjectTileObjs;

    /// <summary>
    /// Direction of the last Select step, -1, 0 or 1 on each axis. The indicators built during
    /// Start use it while it is still 0.
    /// </summary>
    private int x = 0;
    private int y = 0;



    /// <summary>
    /// Cell of this item on the parent grid. SetLoadMode or HandleLoadFromSave seeds it, and Select
    /// shifts it one step per axis.
    /// </summary>
    public int gridX;
    public int gridY;

    float newReleaseTime;

    bool needsMoreMovement = false;
    /// <summary>
    /// Index of the current rotation in PlacementObjectPrefabs. It is also sent to the parent as
    /// the chosen variant.
    /// </summary>
    int LastSelected;
    int loadSeedIndex;

    private bool inLoadMode = false;
    /// <summary>
    /// Set by HandleSeedObjFromLoad and consumed once by CreateGardenPlacementObjects to restore
    /// planted crops.
    /// </summary>
    private bool loadSeedObjects = false;
    List<SeedObjProfile> seedObjProfiles;

    private int saveId;

    private PlayerInputActions playerInputActions;



    private void Awake()
    {
        // Created in Awake because OnEnable, which runs before Start, enables this action map.
        playerInputActions = new PlayerInputActions();
    }

    void Start()
    {
        newReleaseTime = -0.10f;

        playerInputActions.PlacementObject.Place.performed += Place_performed;
        playerInputActions.PlacementObject.Rotate.performed += Rotate_performed;
        playerInputActions.PlacementObject.Close.performed += Close_performed;
        playerInputActions.PlacementObject.Select.performed += Select_performed;

        InitializePlacementObject(inLoadMode);
    }

    private void Select_performed(InputAction.CallbackContext obj)
    {
        if (isPlaced)
        {
            return;
        }


        // Each axis past the 0.1 dead zone moves exactly one cell, so a diagonal input moves one
        // cell on both axes. Example: input (0.7, -0.05) gives x = 1, y = 0 and gridX + 1.
        Vector2 input = obj.ReadValue<Vector2>();

        float XInput = input.x;
        float YInput = input.y;

        bool isInputFound = false;

        // Reset on every input so that only this step is applied to the transform.
        x = 0;
        y = 0;
        if (XInput > 0.1f)
        {
            x += 1;
            gridX += 1;
            isInputFound = true;
        }
        if (XInput < -0.1f)
        {
            x += -1;
            gridX += -1;
            isInputFound = true;
        }
        if (YInput > 0.1f)
        {
            y += 1;
            gridY += 1;
            isInputFound = true;
        }
        if (YInput < -0.1f)
        {
            y += -1;
            gridY += -1;
            isInputFound = true;
        }

        // Input inside the dead zone moves nothing and plays no sound.
        if (isInputFound)
        {
            MovePlacementObjectToLoc(x, y);
            ShowUpdatedSprite();
        }
    }



    private void Close_performed(InputAction.CallbackContext obj)
    {
        // Tiles go first, then HandleParentBuildComplete destroys this object only if it was never
        // placed. Destroy takes effect at the end of the frame, so the lines below still run.
        placementParent.DisableAllTiles();
        DisableTiles();
        HandleParentBuildComplete();
        playerInputActions.PlacementObject.Disable();
        PlayerController playerController = FindObjectOfType<PlayerController>();
        if (playerController != null)
        {
            playerController.HandleDialogHiding();
        }
        FarmingCameraManager farmingCameraManager = FindObjectOfType<FarmingCameraManager>();
        farmingCameraManager.HideFarmingCamera();
    }

    private void Rotate_performed(InputAction.CallbackContext obj)
    {
        if (!isPlaced)
        {
            // HandleRotate also ignores a list of one, so rotation needs at least two prefabs.
            if (PlacementObjectPrefabs.Count > 0)
            {
                HandleRotate();
            }
        }
    }

    private void Place_performed(InputAction.CallbackContext obj)
    {
        if (!isPlaced)
        {
            // Placement is refused silently when any cell of the footprint is occupied;
            // ShowUpdatedSprite has already shown that state.
            if (placementParent.IsGridEmptyForThisItem(gridX, gridY, PlacementObjectWidth, PlacementObjectHeight))
            {
                HandlePlacement(false);
            }
        }
    }




    private void MovePlacementObjectToLoc(int _x, int _y)
    {
        // Moves by whole cells; a step of (1, -1) with multiplier 0.5 shifts the preview by (0.5,
        // -0.5).
        transform.position = transform.position + new Vector3(_x * multiplier, _y * multiplier, 0f);
    }

    /// <summary>
    /// Affects the build made in Start only if called before it, since BuildPlacementTiles clears
    /// inLoadMode afterwards.
    /// </summary>
    public void SetLoadMode(bool _inLoadMode, int _x, int _y, int _saveId, int _itemIndex)
    {
        inLoadMode = _inLoadMode;
        gridX = _x;
        gridY = _y;
        saveId = _saveId;
        LastSelected = _itemIndex;
    }



    /// <summary>
    /// isFromOutside marks a rebuild from save. It skips the sound and notification, and it always
    /// takes the non-garden hand-off at the end.
    /// </summary>
    public void HandlePlacement(bool isFromOutside)
    {
        isPlaced = true;
        if (hasPlacementModeObject)
        {
            if (PlacmentModeGameObject != null)
            {
                Destroy(PlacmentModeGameObject);
            }
        }


        // The cells are marked filled before the parent is told the placement is complete.
        placementParent.SetFilledGrids(gridX, gridY, PlacementObjectWidth, PlacementObjectHeight);
        placementParent.HandlePlacementComplete();

        if (!isFromOutside)
        {
            PlayPlacedAudioClip();
            LocalizedString localizedString = new LocalizedString("MainCityUI", "placedPlacementItem");

            // The localized string receives a dictionary, so its text can refer to the item name
            // through the key item.
            Dictionary<string, string> distionary = new Dictionary<string, string>();
            distionary.Add("item", PlacementObjectName);
            localizedString.Arguments = new object[] { distionary };
            HandleNotification(localizedString.GetLocalizedString());

        }

        DisableTiles();


        // Only a garden item placed by the player switches the parent back into build mode.
        if (!isNotGarden && !isFromOutside)
        {
            Debug.Log("002");
            placementParent.HandleGardenPlacementComplete(PlacementObjectObjGarden, gridX, gridY, PlacementObjectWidth, PlacementObjectHeight, LastSelected,false);
            placementParent.GotoBuildMode();
        }
        else
        {
            Debug.Log("001");
            placementParent.HandleNotGardenPlacementComplete(PlacementObjectObj, gridX, gridY, PlacementObjectWidth, PlacementObjectHeight, LastSelected);
        }
    }

    private void HandleRotate()
    {

        if (PlacementObjectPrefabs.Count <= 1)
        {
            return;
        }

        // Kept so that an empty slot in PlacementObjectPrefabs can be skipped by restoring the old
        // index.
        int previousSelected = LastSelected;

        LastSelected += 1;
        // Wraps around: with three prefabs, index 2 steps to 0.
        if (LastSelected > PlacementObjectPrefabs.Count - 1)
        {
            LastSelected = 0;
        }

        if (PlacementObjectPrefabs[LastSelected] != null)
        {
            // The new variant takes the old instance's position before the old one is destroyed,
            // and it is parented back under this object.
            GameObject rotatedPlacementObjectObj = Instantiate(PlacementObjectPrefabs[LastSelected], PlacementObjectObj.transform.position, Quaternion.identity);
            Destroy(PlacementObjectObj);
            PlacementObjectObj = rotatedPlacementObjectObj;
            PlacementObjectObj.transform.parent = this.gameObject.transform;
            PlayAvailableAudioClip();
        }
        else
        {
            LastSelected = previousSelected;
        }

    }


    public void DeleteGardenPlowedLands()
    {
        // Matches each child PlowedLandManager to its entry in the parent's builtGameObjects by
        // GameObject identity, then drops the entry and destroys the object.
        PlowedLandManager[] plowedLands = GetComponentsInChildren<PlowedLandManager>();

        if (plowedLands != null)
        {
            foreach (PlowedLandManager plowedLand in plowedLands)
            {
                foreach (BuiltGameObject builtPlowedLand in placementParent.builtGameObjects)
                {
                    if (plowedLand.gameObject == builtPlowedLand.gm)
                    {
                        placementParent.builtGameObjects.Remove(builtPlowedLand);
                        Destroy(plowedLand.gameObject);
                        // Leaving the inner loop right after Remove stops enumeration of the
                        // collection that was just changed.
                        break;
                    }
                }
            }
        }

        if (NewPlacementObjectTileObjs != null)
        {
            // Only empties the list; the tile objects themselves are not destroyed here.
            NewPlacementObjectTileObjs.Clear();
        }
    }

    private void ShowUpdatedSprite()
    {
        // Uses the same footprint test as Place, so the tile colour and sound predict whether
        // Place will succeed.
        if (!placementParent.IsGridEmptyForThisItem(gridX, gridY, PlacementObjectWidth, PlacementObjectHeight))
        {
            PlayUnAvailableAudioClip();
            if (!isNotGarden)
            {
                PlacementObjectTileObjs.GetComponent<PlacementTileBehaviour>().ShowFilledSprite();
            }
            else
            {
                foreach (var tile in NewPlacementObjectTileObjs)
                {
                    tile.GetComponent<PlacementTileBehaviour>().ShowFilledSprite();
                }
            }
        }
        else
        {
            PlayAvailableAudioClip();
            if (!isNotGarden)
            {
                PlacementObjectTileObjs.GetComponent<PlacementTileBehaviour>().ShowEmptySprite();
            }
            else
            {
                foreach (var tile in NewPlacementObjectTileObjs)
                {
                    tile.GetComponent<PlacementTileBehaviour>().ShowEmptySprite();
                }
            }
        }
    }


    IEnumerator StartInitializationOfObjects()
    {
        yield return null;
        InitializePlacementObject(false);
    }


    public void InitializePlacementObject(bool _inLoadMode)
    {
        Debug.Log("InitializePlacementObject from Load: " + _inLoadMode);

        // The parameter only reaches the log line; load behaviour comes from the inLoadMode field,
        // which BuildPlacementTiles reads.
        TotalPlacements = new bool[PlacementObjectWidth][];
        InitializePlacementTiles();

        BuildPlacementTiles();
    }


    public void HandleLoadFromSave(int _x, int _y, int _widht, int _height, Placement _placement)
    {
        gridX = _x;
        gridY = _y;
        placementParent = _placement;
        InitializePlacementObject(true);
        HandlePlacement(true);

    }






    private void InitializePlacementTiles()
    {
        // Example: width 2 and height 3 give two arrays of three false flags.
        for (int i = 0; i < PlacementObjectWidth; i++)
        {
            TotalPlacements[i] = new bool[PlacementObjectHeight];
            for (int j = 0; j < PlacementObjectHeight; j++)
            {
                TotalPlacements[i][j] = false;
            }
        }
    }


    private void BuildPlacementTiles()
    {
        // Non-garden tiles are spaced 0.5 apart whatever multiplier is. Width 2 and height 3 give
        // six tiles at x offsets 0 or 0.5 and y offsets 0, 0.5 or 1.
        float tileMultiplier = 0.5f;
        //check in load mode
        if (!inLoadMode)
        {
            // In load mode no tiles or indicators are built, because HandleLoadFromSave places the
            // item straight away.
            if (!isNotGarden)
            {
                InstantiatePlacementObjectTileObjs();
            }
            else
            {
                Debug.Log("BuildPlacementTiles caled for garden");
                NewPlacementObjectTileObjs = new List<GameObject>();
                for (int i = 0; i < PlacementObjectWidth; i++)
                {
                    for (int j = 0; j < PlacementObjectHeight; j++)
                    {
                        InstantiatePlacementObjectTilePrefab(i, j, tileMultiplier);
                    }
                }
            }

            InstantiateRotationObject();
            InstantiatePlacementIndicatorObject();
            InstantiateMoveIndicatorObject();
        }


        // The item visuals are spawned in both modes.
        if (!isNotGarden)
        {
            CreateGardenPlacementObjects();
        }
        else
        {
            InstantiatePlacementObjectObj(inLoadMode);
        }
        // Cleared so that a later InitializePlacementObject call builds a normal preview.
        inLoadMode = false;

    }

    private void InstantiatePlacementObjectObj(bool _inLoadMode)
    {
        // Uses the current rotation index. With multiplier 0.5 the object spawns half a cell up
        // and right of this object, plus offset.
        PlacementObjectObj = Instantiate(PlacementObjectPrefabs[LastSelected], this.gameObject.transform.position + new Vector3(multiplier, multiplier, 0f) + offset, Quaternion.identity);
        PlacementObjectObj.transform.parent = this.gameObject.transform;

        if (_inLoadMode)
        {
            // Only in load mode does the saved id reach a TrunkItemsCanvasManager on the spawned
            // object, and only if it has one.
            TrunkItemsCanvasManager trunkItemsCanvasManager = PlacementObjectObj.GetComponent<TrunkItemsCanvasManager>();
            if (trunkItemsCanvasManager != null)
            {
                trunkItemsCanvasManager.SaveId = saveId;
            }
        }

    }

    private void InstantiatePlacementObjectTileObjs()
    {
        // Garden items use a single tile object at this object's position, not one tile per cell.
        PlacementObjectTileObjs = Instantiate(PlacementObjectTilePrefab, this.gameObject.transform.position, Quaternion.identity);
        PlacementObjectTileObjs.transform.parent = this.gameObject.transform;
    }
    private void InstantiatePlacementObjectTilePrefab(float x, float y, float multiplier)
    {
        Debug.Log("InstantiatePlacementObjectTilePrefab called");
        GameObject placementObjectTileObj = Instantiate(PlacementObjectTilePrefab, this.gameObject.transform.position + new Vector3(x * multiplier, y * multiplier, 0f), Quaternion.identity);
        placementObjectTileObj.transform.parent = this.gameObject.transform;
        NewPlacementObjectTileObjs.Add(placementObjectTileObj);
    }

    private void InstantiateMoveIndicatorObject()
    {
        // Indicators are parented to this object, so the moves made by Select carry them along.
        MoveIndicatorObj = Instantiate(MoveIndicator, this.gameObject.transform.position + new Vector3(x * multiplier, y * multiplier, 0f) + MoveIndicatorOffset, Quaternion.identity);
        MoveIndicatorObj.transform.parent = this.gameObject.transform;
    }

    private void InstantiatePlacementIndicatorObject()
    {
        PlacementIndicatorObj = Instantiate(PlacementIndicator, this.gameObject.transform.position + new Vector3(x * multiplier, y * multiplier, 0f) + PlacementIndicatorOffset, Quaternion.identity);
        PlacementIndicatorObj.transform.parent = this.gameObject.transform;
    }

    private void InstantiateRotationObject()
    {
        RotationIndicatorObj = Instantiate(RotationIndicator, this.gameObject.transform.position + new Vector3(x * multiplier, y * multiplier, 0f) + RotationIndicatorOffset, Quaternion.identity);
        RotationIndicatorObj.transform.parent = this.gameObject.transform;
    }



    private void CreateGardenPlacementObjects()
    {
        Debug.Log("CreateGardenPlacementObjects called: " + inLoadMode);
        PlacementObjectObjGarden = new List<GameObject>();
        // One copy per cell, column by column.
        for (int i = 0; i < PlacementObjectWidth; i++)
        {
            for (int j = 0; j < PlacementObjectHeight; j++)
            {
                InstantiatePlacementObjectPrefab(i, j);
            }
        }

        // Seeds are restored only after the per-cell copies exist, so HandleSeedObjFromLoad has to
        // be called before this build.
        if (loadSeedObjects)
        {
            FinishLoadRelatedOperations();
        }

    }

    private void FinishLoadRelatedOperations()
    {
        // Gives the parent a non-null list.
        PlacementObjectObjGarden = PlacementObjectObjGarden == null ? new List<GameObject>() : PlacementObjectObjGarden;
        placementParent.HandleGardenPlacementComplete(PlacementObjectObjGarden, gridX, gridY, PlacementObjectWidth, PlacementObjectHeight, loadSeedIndex, true);
        placementParent.SetFilledGrids(gridX, gridY, PlacementObjectWidth, PlacementObjectHeight);
        UpdateSeedFromLoad();
        // Cleared so that the restore runs only once.
        loadSeedObjects = false;
    }

    private void InstantiatePlacementObjectPrefab(float x, float y)
    {
        // Example: cell (1, 2) with multiplier 0.5 lands at (0.5, 1.0) from this object, plus
        // offset.
        GameObject placementObjectObj = Instantiate(PlacementObjectPrefab, this.gameObject.transform.position + new Vector3(x * multiplier, y * multiplier, 0f) + offset, Quaternion.identity);
        placementObjectObj.transform.parent = this.gameObject.transform;
        PlacementObjectObjGarden.Add(placementObjectObj);
    }

    public void DisableTiles()
    {
        if (PlacementObjectTileObjs != null)
        {
            Destroy(PlacementObjectTileObjs);
        }

        if (NewPlacementObjectTileObjs != null)
        {
            foreach (var placementObjectTileObj in NewPlacementObjectTileObjs)
            {
                Destroy(placementObjectTileObj);
            }

            // Cleared after the tiles are destroyed so that the list holds no dead references.
            NewPlacementObjectTileObjs.Clear();
        }

        Destroy(RotationIndicatorObj);
        Destroy(PlacementIndicatorObj);
        Destroy(MoveIndicatorObj);

    }

    public void HandleParentBuildComplete()
    {
        // Only an unplaced preview is removed; a placed item stays in the world.
        if (!isPlaced)
        {
            Destroy(this.gameObject);
        }
    }

    private void PlayAvailableAudioClip()
    {
        // All three clip helpers share one AudioSource, so starting one sound stops whichever was
        // playing.
        AudioSource audiosource = GetComponent<AudioSource>();
        audiosource.clip = AvailablePlacementAudioClip;
        audiosource.Play();
    }
    private void PlayUnAvailableAudioClip()
    {
        AudioSource audiosource = GetComponent<AudioSource>();
        audiosource.clip = UnAvailablePlacementAudioClip;
        audiosource.Play();
    }

    private void PlayPlacedAudioClip()
    {
        AudioSource audiosource = GetComponent<AudioSource>();
        audiosource.clip = PlacedAudioClip;
        audiosource.Play();
    }


    private void HandleNotification(string message)
    {
        // The notification manager is looked up on every call.
        ConsumtionNotificationManager consumtionNotificationManager = FindObjectOfType<ConsumtionNotificationManager>();
        consumtionNotificationManager.ShowNotifications(message);
    }

    private void UpdateSeedFromLoad()
    {
        PlowedLandManager[] totalSeedObjs = GetComponentsInChildren<PlowedLandManager>();
        if (totalSeedObjs.Length == 0)
        {
            return;
        }

        // Pairs profiles with child PlowedLandManagers by position. index advances for every
        // profile, growing or not, so profile i always goes to child i.
        int index = 0;
        foreach (var profile in seedObjProfiles)
        {
            if (profile.isGrowingCrop)
            {
                // A missing child (more profiles than children) or a failure inside
                // GrowItemFromLoad is logged, and the loop continues with the next profile.
                try
                {
                    totalSeedObjs[index].GrowItemFromLoad(profile.SeedName, profile.Stage, profile.TimeInThisStage);

                }
                catch (System.Exception e)
                {
                    Debug.LogError(e);
                }
            }
            index++;
        }
    }

    public void HandleSeedObjFromLoad(List<SeedObjProfile> _seedObjProfiles, int _index)
    {
        loadSeedIndex = _index;
        seedObjProfiles = new List<SeedObjProfile>();
        // Keeps the caller's list for UpdateSeedFromLoad to read later.
        seedObjProfiles = _seedObjProfiles;
        loadSeedObjects = true;
    }

    private void OnEnable()
    {
        // Enabling here and disabling in OnDisable means input is read only while this object is
        // active.
        playerInputActions.PlacementObject.Enable();
    }

    private void OnDisable()
    {
        playerInputActions.PlacementObject.Disable();
    }

    private void OnDestroy()
    {
        // Removes the same four handlers that Start added.
        playerInputActions.PlacementObject.Place.performed -= Place_performed;
        playerInputActions.PlacementObject.Rotate.performed -= Rotate_performed;
        playerInputActions.PlacementObject.Close.performed -= Close_performed;
        playerInputActions.PlacementObject.Select.performed -= Select_performed;
    }
}
