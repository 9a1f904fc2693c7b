/*
 * Keeps a TotalX by TotalY placement grid made of three parts: an occupancy table, tile objects
 * laid out half a unit apart, and a list of built objects with their grid origin and size. Start
 * wires the delete-mode input and runs InitPlacement, which builds the table and tiles and then
 * marks the cells of objects already listed. GotoBuildMode spawns the selected prefab a frame
 * later at the lastX/lastY cursor and blocks new builds until isDoneBuilding is set again. Saved
 * objects return through BuildFromLoad. In delete mode Select walks an indicator through the list,
 * Delete destroys the chosen object and frees its cells, and Close exits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public class Placement : MonoBehaviour
{
    private Vector3 lastPos;
    public int TileLength = 25;

    /// <summary>
    /// Once true, GetLastPosition uses lastX and lastY as they stand instead of resetting them to
    /// the grid centre.
    /// </summary>
    private bool isLastPosSet;

    /// <summary>
    /// Grid cell cursor shared by build and delete code. GetLastPosition turns it into a local
    /// offset, and SetPlacementLocation, BuildFromLoad, SetFilledGrids and delete selection all
    /// overwrite it.
    /// </summary>
    private int lastX;

    private int lastY;

    public int PlacementId;
    public bool isGarden;

    [Space(10)]
    public bool inBuildMode = false;

    public bool inDeleteMode = false;

    /// <summary>
    /// True between StartBuilding and FinishBuilding, and handed to each object spawned by
    /// BuildFromLoad through SetLoadMode.
    /// </summary>
    private bool inLoadMode = false;
    /// <summary>
    /// Index into PlacementObjects for the next build. It is also stored as the prefab index of
    /// entries recorded by HandleNotGardenPlacementComplete and by garden placements that are not
    /// from a load.
    /// </summary>
    public int SelectedPlacementObject;

    public int TotalX;

    public int TotalY;

    /// <summary>
    /// Prefabs chosen by index; the build paths read a PlacementObject component from each one they
    /// spawn.
    /// </summary>
    public GameObject[] PlacementObjects;

    public GameObject TilePrefab;

    public Sprite EmptySprite;

    public Sprite FilledSprite;

    /// <summary>
    /// Occupancy table indexed [x][y], TotalX by TotalY. True means a built object covers the cell
    /// or the cell lies on a spacing column or row. Indexing outside the grid throws, and only
    /// IsGridEmptyForThisItem catches that.
    /// </summary>
    private bool[][] TotalPlacements;

    /// <summary>
    /// Tile objects in the same shape as TotalPlacements. Spacing cells hold null, so every loop
    /// over this array tests the entry first.
    /// </summary>
    private GameObject[][] Tiles;

    public PlacementTable placementTable;

    private GameObject CurrentInBuildObject;

    public PlacementTable CallerPlacementTable;

    [Space(10)]
    [Header("Already available Objects")]
    public List<BuiltGameObject> builtGameObjects;

    /// <summary>
    /// Gate for GotoBuildMode. It is cleared when a build object is spawned and set again by
    /// HandlePlacementComplete or after the tiles are hidden.
    /// </summary>
    public bool isDoneBuilding = true;

    /// <summary>
    /// Position in builtGameObjects of the object the delete indicator is on; selection and each
    /// deletion keep it inside 0..Count-1.
    /// </summary>
    public int SelectedBuiltObject;

    public GameObject DeleteIndicatorPrefab;

    public float multiplier = 0.5f;

    private float ButtonPressDelateTime = 0.2f;
    private float TimeRemaingToNextButtonPress = 0;
    private GameObject DeleteIndicator;

    [Space(10)]
    [Header("Delete Effects")]
    public GameObject PuffSmokePrefab;
    [Space(10)]
    public bool needsSpacing;
    public int[] spacingX;
    public int[] spacingY;
    private bool hasBeenEnabled;
    private bool queuedForDisable;
    private PlayerInputActions playerInputActions;
    /// <summary>
    /// Set in Start once the handlers are attached; Select input is ignored before that.
    /// </summary>
    private bool hasInitialized;

    /// <summary>
    /// Set when Delete finds an object under the indicator, and cleared by Close or by the next
    /// selection move.
    /// </summary>
    private bool hasDeletedRecently;

    /// <summary>
    /// The spot of the last deletion (on entering delete mode, the first object's centre). The
    /// indicator is not offset from it: after a deletion the next move goes to the selected object.
    /// </summary>
    private Vector3 deletedObjTransform;



    /// <summary>
    /// Created in Awake because OnEnable, which enables the action map, runs before Start.
    /// </summary>
    void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }
    /// <summary>
    /// InitPlacement allocates the grid arrays, so no placement query or marking may happen before
    /// it runs.
    /// </summary>
    void Start()
    {
        playerInputActions.PlacementObjectDelete.Close.performed += Close_performed;
        playerInputActions.PlacementObjectDelete.Delete.performed += Delete_performed;
        playerInputActions.PlacementObjectDelete.Select.performed += Select_performed;
        hasInitialized = true;
        InitPlacement();
    }

    /// <summary>
    /// Reads the direction as a Vector2 and passes it on, but only after Start and only in delete
    /// mode with at least one built object. If EnterDeleteMode did not create the indicator, it is
    /// made here and put on the first object's centre.
    /// </summary>
    private void Select_performed(UnityEngine.InputSystem.InputAction.CallbackContext obj)
    {
        if (hasInitialized)
        {
            if (inDeleteMode)
            {

                if (builtGameObjects.Count > 0)
                {
                    Vector2 input = obj.ReadValue<Vector2>();
                    HandleDeleteObjectSelection(input.x, input.y);

                    if (DeleteIndicator == null)
                    {
                        DeleteIndicator = Instantiate(DeleteIndicatorPrefab);

                        DeleteIndicator.transform.SetParent(gameObject.transform);
                        DeleteIndicator.transform.position = GetCenterOfBuiltObject(builtGameObjects[0]);
                    }
                }



            }
        }

    }

    /// <summary>
    /// Drops entries whose object has been destroyed, since Unity's equality makes a destroyed
    /// object compare equal to null. Looping over a ToArray copy lets entries leave the list during
    /// the loop.
    /// </summary>
    public void HandleDeletePlowedLands()
    {
        Debug.Log("HandleDeletePlowedLands called");
        foreach (BuiltGameObject builtGameObject in builtGameObjects.ToArray())
        {
            Debug.Log("builtGameObject.gm" + builtGameObject.gm + "" == null);
            if (builtGameObject.gm == null)
            {

                builtGameObjects.Remove(builtGameObject);

            }
        }


    }

    /// <summary>
    /// Destroys the targeted object if the table placed it, frees its cells, shows a notice and
    /// moves the indicator to a remaining object. Objects not placed by the table stay, and a
    /// refusal notice is shown.
    /// </summary>
    private void Delete_performed(UnityEngine.InputSystem.InputAction.CallbackContext obj)
    {
        if (inDeleteMode)
        {
            if (builtGameObjects.Count > 0)
            {
                // Any object whose position exactly equals the indicator's becomes the target,
                // with the last match winning. GetCenterOfBuiltObject adds no offset when Width
                // and Height are both below 2, so such objects match; otherwise the target stays
                // the one chosen by selection.
                int index = 0;
                foreach (BuiltGameObject builtGameObject in builtGameObjects)
                {
                    if (builtGameObject.gm.transform.position == DeleteIndicator.transform.position)
                    {
                        SelectedBuiltObject = index;
                        hasDeletedRecently = true;

                        deletedObjTransform = new Vector3(builtGameObject.gm.transform.position.x, builtGameObject.gm.transform.position.y, 0);

                    }
                    index++;
                }

                if (builtGameObjects[SelectedBuiltObject].isPlacedByTable)
                {

                    GameObject puffSmoke = Instantiate(PuffSmokePrefab);
                    puffSmoke.transform.SetParent(gameObject.transform);
                    puffSmoke.transform.position = GetCenterOfBuiltObject(builtGameObjects[SelectedBuiltObject]);


                    if (isGarden)
                    {
                        // A plowed land in a garden is handed to its parent PlacementObject to
                        // delete; this branch neither destroys it nor changes the list.
                        if(builtGameObjects[SelectedBuiltObject].gm.GetComponent<PlowedLandManager>()!=null){
                            Debug.Log("plowedLandManager is not null");
                            PlacementObject placementObject=builtGameObjects[SelectedBuiltObject].gm.GetComponentInParent<PlacementObject>();

                            if(placementObject != null)
                            {
                                placementObject.DeleteGardenPlowedLands();


                            }


                        }else{

                        // Destroy takes effect at the end of the frame; RemoveBuildGameObjects
                        // then clears the area's cells and removes the entry at
                        // SelectedBuiltObject.
                        Destroy(builtGameObjects[SelectedBuiltObject].gm);
                        RemoveBuildGameObjects(builtGameObjects[SelectedBuiltObject].X, builtGameObjects[SelectedBuiltObject].Y, builtGameObjects[SelectedBuiltObject].Width, builtGameObjects[SelectedBuiltObject].Height, SelectedBuiltObject);
                        }
                    }
                    else
                    {

                        Destroy(builtGameObjects[SelectedBuiltObject].gm);
                        RemoveBuildGameObjects(builtGameObjects[SelectedBuiltObject].X, builtGameObjects[SelectedBuiltObject].Y, builtGameObjects[SelectedBuiltObject].Width, builtGameObjects[SelectedBuiltObject].Height, SelectedBuiltObject);
                    }
                    var defaultMessage = new LocalizedString("MainCityUI", "destroyedPlacementItem");
                    String message = defaultMessage.GetLocalizedString();
                    HandleNotification(message);

                    // After the last object goes, delete mode ends and the table is told placement
                    // finished, as a cancel so nothing is charged. Close_performed would refuse to
                    // run with an empty list.
                    if (builtGameObjects.Count == 0)
                    {
                        inDeleteMode = false;
                        Destroy(DeleteIndicator);
                        Debug.Log("this called");
                        placementTable.HandlePlacementComplete(true);
                    }
                    else
                    {

                        // When the removed entry was last in the list, the selection steps back
                        // one. For example, with 3 entries and index 2 deleted, Count becomes 2
                        // and the index becomes 1.
                        if (SelectedBuiltObject >= builtGameObjects.Count)
                        {
                            SelectedBuiltObject--;
                            DeleteIndicator.transform.position = GetCenterOfBuiltObject(builtGameObjects[SelectedBuiltObject]);
                        }
                        else
                        {

                            if (builtGameObjects.Count > 0)
                            {

                                DeleteIndicator.transform.position = GetCenterOfBuiltObject(builtGameObjects[SelectedBuiltObject]);
                            }
                        }
                    }
                }
                else
                {
                    var cannotRemoveMessage = new LocalizedString("MainCityUI", "cannotRemovePlacementItem");
                    String message = cannotRemoveMessage.GetLocalizedString();
                    HandleNotification(message);
                }
            }
        }

    }

    /// <summary>
    /// Exits delete mode only while objects remain; with an empty list Delete has already left the
    /// mode.
    /// </summary>
    private void Close_performed(UnityEngine.InputSystem.InputAction.CallbackContext obj)
    {
        if (inDeleteMode)
        { if (builtGameObjects.Count > 0)
            {
                inDeleteMode = false;
                hasDeletedRecently = false;
                Destroy(DeleteIndicator);
                // As when the last object goes: tiles, dialog and camera reset, the table's marker re-armed.
                placementTable.HandlePlacementComplete(true);

            }
        }

    }

    /// <summary>
    /// Waits one frame, then spawns the selected prefab at the cursor cell, parented to this grid
    /// and given the cell and this Placement. Clearing isDoneBuilding stops further GotoBuildMode
    /// calls until the build completes.
    /// </summary>
    IEnumerator HandleBuildingByInstantiating()
    {
        yield return null;
        CurrentInBuildObject =
            Instantiate(PlacementObjects[SelectedPlacementObject], gameObject.transform.position + GetLastPosition(), Quaternion.identity);
        CurrentInBuildObject.transform.parent = gameObject.transform;
        PlacementObject placementObject = CurrentInBuildObject.GetComponent<PlacementObject>();
        placementObject.gridX = lastX;
        placementObject.gridY = lastY;
        placementObject.placementParent = gameObject.GetComponent<Placement>();
        inBuildMode = false;
        isDoneBuilding = false;
    }

    /// <summary>
    /// Does nothing with an empty list. Otherwise it selects the first entry and puts the
    /// indicator, created if missing, on that entry's centre; the lastX/lastY position set at
    /// creation is overwritten at once.
    /// </summary>
    public void EnterDeleteMode()
    {
        if (builtGameObjects.Count > 0)
        {
            inDeleteMode = true;
            SelectedBuiltObject = 0;
            if (DeleteIndicator == null)
            {
                DeleteIndicator = Instantiate(DeleteIndicatorPrefab);

                DeleteIndicator.transform.SetParent(gameObject.transform);
                DeleteIndicator.transform.position = new Vector3(lastX, lastY, 0);
            }

            DeleteIndicator.transform.position = GetCenterOfBuiltObject(builtGameObjects[SelectedBuiltObject]);

            deletedObjTransform = GetCenterOfBuiltObject(builtGameObjects[SelectedBuiltObject]);
        }
    }

    /// <summary>
    /// Offsets the object's position by a quarter unit per half of its width and height, with
    /// integer division done first. Width 4 gives 4/2*0.25 = 0.5, Width 3 gives 3/2 = 1 and so
    /// 0.25, and Width 1 gives 0. The local multiplier hides the field of the same name.
    /// </summary>
    private Vector3 GetCenterOfBuiltObject(BuiltGameObject builtGameObject)
    {
        float multiplier = 0.25f;
        int x = builtGameObject.X;
        int y = builtGameObject.Y;

        float targetX = builtGameObject.Width / 2*multiplier;

        float targetY = builtGameObject.Height / 2*multiplier;

        return builtGameObject.gm.transform.position + new Vector3(targetX, targetY, 0);
    }

    /// <summary>
    /// Rebuilds one saved object from a prefab index at cell (_x, _y). Nothing is built if an entry
    /// already has that origin cell; only origins are compared, not covered areas. The object gets
    /// load mode, the save id and the item index; a Trunk also gets its save id, and plowed items
    /// get their saved seeds. In a garden, only objects flagged BuildObjectIsNotGarden are recorded
    /// and marked on the grid here.
    /// </summary>
    public void BuildFromLoad(int index, int _x, int _y, List<SeedObjProfile> seedObjProfiles, String BuildFromObjectname, bool BuildObjectIsNotGarden, int saveId,int _itemIndex)
    {
        // Setting the flag keeps GetLastPosition from moving the cursor to the grid centre.
        isLastPosSet = true;
        lastX = _x;
        lastY = _y;
        bool isAlreadyBuilt = false;

        foreach (BuiltGameObject builtGameObject in builtGameObjects)
        {
            if (builtGameObject.X == lastX && builtGameObject.Y == lastY)
            {
                isAlreadyBuilt = true;
            }
        }
        if (isAlreadyBuilt)
        {
            return;
        }
        GameObject buildingItem =
            Instantiate(PlacementObjects[index], gameObject.transform.position + GetLastPosition(), Quaternion.identity);
        buildingItem.transform.parent = gameObject.transform;
        PlacementObject placementObject = buildingItem.GetComponent<PlacementObject>();
        Debug.Log("Placement Object Name: " + placementObject.PlacementObjectName);
        placementObject.isPlaced = true;
        placementObject.SetLoadMode(inLoadMode, lastX, lastY, saveId, _itemIndex);
        placementObject.placementParent = gameObject.GetComponent<Placement>();

        if(placementObject.PlacementObjectName == "Trunk")
        {
            TrunkItemsCanvasManager trunkItemsCanvasManager=buildingItem.GetComponent<TrunkItemsCanvasManager>();

            if(trunkItemsCanvasManager==null)
            {
                Debug.Log("TrunkItemsCanvasManager is null");
                
            }
            else
            {

            trunkItemsCanvasManager.SaveId=saveId;
            }
        }


        if (seedObjProfiles != null && seedObjProfiles.Count > 0)
        {
            if (placementObject.PlacementObjectName == "Plowed Land"||placementObject.PlacementObjectName == "Plowed Sticks")
            {
                placementObject.HandleSeedObjFromLoad(seedObjProfiles, index);
            }
        }
        if (!isGarden || BuildObjectIsNotGarden)
        {
            BuiltGameObject builtGameObject = new BuiltGameObject();
            builtGameObject.gm = buildingItem;
            builtGameObject.X = _x;
            builtGameObject.Y = _y;
            builtGameObject.Width = placementObject.PlacementObjectWidth;
            builtGameObject.Height = placementObject.PlacementObjectHeight;
            builtGameObject.isPlacedByTable = true;
            builtGameObject.index = index;
            builtGameObject.itemIndex = _itemIndex;

            builtGameObjects.Add(builtGameObject);
            // SetFilledGrids also leaves the cursor at (_x, _y) when the size is not zero.
            SetFilledGrids(_x, _y, placementObject.PlacementObjectWidth, placementObject.PlacementObjectHeight);
        }

    }


    public GameObject GetCurrentInBuildObject()
    {
        return CurrentInBuildObject;
    }
    /// <summary>
    /// Brackets a run of BuildFromLoad calls; objects spawned meanwhile are told they are in load
    /// mode.
    /// </summary>
    public void StartBuilding()
    {
        inLoadMode = true;
    }

    /// <summary>
    /// Ends load mode and starts hiding the tiles, which happens a second later in
    /// DisableAllTilesViaCoroutine.
    /// </summary>
    public void FinishBuilding()
    {
        inLoadMode = false;
        queuedForDisable = true;
        DisableAllTiles();
        queuedForDisable = false;
    }

    /// <summary>
    /// Moves the cursor used by the next build; the values are not checked against the grid.
    /// </summary>
    public void SetPlacementLocation(int _x, int _y)
    {
        lastX = _x;
        lastY = _y;
    }

    /// <summary>
    /// BuildPlacementTiles reads and writes TotalPlacements, so the table must exist first. Listed
    /// objects are marked only after the tiles are built, so the tile sprites are chosen before
    /// those cells are marked.
    /// </summary>
    public void InitPlacement()
    {
        TotalPlacements = new bool[TotalX][];
        InitializePlacementTiles();
        BuildPlacementTiles();

        HandleBuildGameObjects();


    }

    /// <summary>
    /// Looks up the notification manager in the scene on each call, so one must exist.
    /// </summary>
    private void HandleNotification(String message)
    {
        FindObjectOfType<ConsumtionNotificationManager>().ShowNotifications(message);
    }

    /// <summary>
    /// Counts an axis as pressed only beyond ±0.9. Right or up selects the next entry and left or
    /// down the previous one, each clamped to 0..Count-1, and each press nudges the cursor by one
    /// cell. A diagonal applies both axes, so right plus up from index 0 with 5 entries lands on 2;
    /// at either end of the list the index stays put.
    /// </summary>
    private void HandleDeleteObjectSelection(float xAxis, float yAxis)
    {
        bool hasMoved = false;
        if (xAxis > 0.9f || xAxis < -0.9f)
        {
            TimeRemaingToNextButtonPress = ButtonPressDelateTime;
            if (xAxis > 0.9f)
            {

                SelectedBuiltObject = SelectedBuiltObject + 1;
                SelectedBuiltObject = Mathf.CeilToInt(Mathf.Clamp(SelectedBuiltObject, 0, builtGameObjects.Count - 1));
                lastX = lastX + 1;
                hasMoved = true;
            }

            if (xAxis < -0.9f)
            {

                SelectedBuiltObject = SelectedBuiltObject - 1;
                SelectedBuiltObject = Mathf.FloorToInt(Mathf.Clamp(SelectedBuiltObject, 0, builtGameObjects.Count - 1));
                lastX = lastX - 1;
                hasMoved = true;
            }
        }
        if (yAxis > 0.9f || yAxis < -0.9f)
        {
            TimeRemaingToNextButtonPress = ButtonPressDelateTime;
            if (yAxis > 0.9f)
            {

                SelectedBuiltObject = SelectedBuiltObject + 1;
                SelectedBuiltObject = Mathf.CeilToInt(Mathf.Clamp(SelectedBuiltObject, 0, builtGameObjects.Count - 1));
                lastY = lastY + 1;
                hasMoved = true;
            }

            if (yAxis < -0.9f)
            {

                SelectedBuiltObject = SelectedBuiltObject - 1;
                SelectedBuiltObject = Mathf.FloorToInt(Mathf.Clamp(SelectedBuiltObject, 0, builtGameObjects.Count - 1));
                lastY = lastY - 1;
                hasMoved = true;
            }
        }



        if (hasMoved)
        {


            // The first move after a deletion clears the flag. In a garden the indicator stays for
            // that step; elsewhere it goes on to the selected object, as on every other move.
            if (hasDeletedRecently)
            {
                if (isGarden)
                {
                    hasDeletedRecently = false;
                }
                else
                {
                    hasDeletedRecently = false;

                    DeleteIndicator.transform.position =

                    GetCenterOfBuiltObject(builtGameObjects[SelectedBuiltObject]);
                }
            }
            else
            {
                DeleteIndicator.transform.position = GetCenterOfBuiltObject(builtGameObjects[SelectedBuiltObject]);

            }

        }
    }


    /// <summary>
    /// Allocates a fresh TotalX by TotalY table with every cell empty, discarding any earlier
    /// marks.
    /// </summary>
    public void InitializePlacementTiles()
    {

        TotalPlacements = new bool[TotalX][];
        for (int i = 0; i < TotalX; i++)
        {


            TotalPlacements[i] = new bool[TotalY];
            for (int j = 0; j < TotalY; j++)
            {
                TotalPlacements[i][j] = false;


            }
        }
    }

    /// <summary>
    /// Ignored while an earlier build is unfinished.
    /// </summary>
    public void GotoBuildMode()
    {
        if (isDoneBuilding)
        {
            inBuildMode = true;
            StartCoroutine(HandleBuildingByInstantiating());

        }
    }

    public void GotoBuildMode(int num)
    {
        if (isDoneBuilding)
        {
            SelectedPlacementObject = num;
            inBuildMode = true;
            StartCoroutine(HandleBuildingByInstantiating());

        }
    }

    /// <summary>
    /// Converts the cursor cell to a local offset at half a unit per cell, matching the tile
    /// spacing. On first use the cursor goes to the grid centre by integer division: TotalX 9 and
    /// TotalY 6 give cell (4, 3) and offset (2, 1.5, 0).
    /// </summary>
    private Vector3 GetLastPosition()
    {
        float multiplier = 0.5f;
        if (!isLastPosSet)
        {

            lastX =
            (int)Mathf.Floor(TotalX / 2);

            lastY =
            (int)Mathf.Floor(TotalY / 2);

            isLastPosSet = true;
        }
        lastPos = new Vector3(lastX * multiplier, lastY * multiplier, 0);

        return lastPos;
    }


    /// <summary>
    /// Creates one tile per cell at (i*0.5, j*0.5) from this object, stores its cell on the
    /// PlacementTileBehaviour and shows the filled or empty sprite from TotalPlacements. Cells on a
    /// spacing column or row get no tile and are marked occupied. TotalPlacements must already be
    /// allocated at full size.
    /// </summary>
    public void BuildPlacementTiles()
    {
        float multiplier = 0.5f;

        Tiles = new GameObject[TotalX][];

        for (int i = 0; i < TotalX; i++)
        {
            Tiles[i] = new GameObject[TotalY];

            bool isSpacingColumn = false;
            if (needsSpacing)
            {


                foreach (int k in spacingX)
                {
                    if (k == i)
                    {
                        isSpacingColumn = true;
                    }
                }
            }



            for (int j = 0; j < TotalY; j++)
            {
                bool isSpacingRow = false;

                // A spacing column already excludes the whole column, so rows are checked only
                // outside it.
                if (needsSpacing && !isSpacingColumn)
                {

                    foreach (int k in spacingY)
                    {
                        if (k == j)
                        {
                            isSpacingRow = true;
                        }
                    }
                }

                if (!isSpacingColumn && !isSpacingRow)
                {
                    Tiles[i][j] =
                    Instantiate(TilePrefab, gameObject.transform.position + new Vector3(i * multiplier, j * multiplier, 0), Quaternion.identity);
                    Tiles[i][j].transform.parent = gameObject.transform;


                    Tiles[i][j].GetComponent<PlacementTileBehaviour>().X = i;
                    Tiles[i][j].GetComponent<PlacementTileBehaviour>().Y = j;
                    if (TotalPlacements[i][j] == true)
                    {
                        Tiles[i][j].GetComponent<SpriteRenderer>().sprite = FilledSprite;
                    }
                    else
                    {
                        Tiles[i][j].GetComponent<SpriteRenderer>().sprite = EmptySprite;
                    }
                }
                else
                {
                    Tiles[i][j] = null;
                    TotalPlacements[i][j] = true;
                }

            }
        }

        // Lets EnableAllTiles run, since Tiles exists from this point.
        hasBeenEnabled = true;

    }

    /// <summary>
    /// The delete-mode action map is live only while this component is enabled.
    /// </summary>
    void OnEnable()
    {
        playerInputActions.PlacementObjectDelete.Enable();
    }

    /// <summary>
    /// Marks the cells of every listed object that still exists and gives its
    /// PlacementTableItemDestroy, if any, the area and an index. The index counts only non-null
    /// entries, so with entries [A, null, B], B gets 1 although it sits at list position 2.
    /// </summary>
    private void HandleBuildGameObjects()
    {
        int index = 0;
        foreach (BuiltGameObject builtGameObject in builtGameObjects)
        {

            if (builtGameObject.gm != null)
            {

                PlacementTableItemDestroy placementTableItemDestroy = builtGameObject.gm.GetComponent<PlacementTableItemDestroy>();
                if (placementTableItemDestroy != null)
                {
                    placementTableItemDestroy.X = builtGameObject.X;
                    placementTableItemDestroy.Y = builtGameObject.Y;
                    placementTableItemDestroy.Width = builtGameObject.Width;
                    placementTableItemDestroy.Height = builtGameObject.Height;
                    placementTableItemDestroy.index = index;
                }

                SetFilledGrids(builtGameObject.X, builtGameObject.Y, builtGameObject.Width, builtGameObject.Height);

                index += 1;
            }

        }
    }

    /// <summary>
    /// Clears every cell of the area, then removes the entry at index only if it is in range. An
    /// area reaching past the grid throws part way, before the entry is removed.
    /// </summary>
    public void RemoveBuildGameObjects(int x, int y, int width, int height, int index)
    {

        for (int i = x; i < x + width; i++)
        {
            for (int j = y; j < y + height; j++)
            {

                TotalPlacements[i][j] = false;
            }
        }
        if (index < builtGameObjects.Count)
        {
            builtGameObjects.RemoveAt(index);
        }

    }

    /// <summary>
    /// Marks one cell occupied; X and Y must lie inside the grid.
    /// </summary>
    public void HandleCollision(int X, int Y)
    {
        TotalPlacements[X][Y] = true;
    }

    /// <summary>
    /// Marks the area's cells occupied and moves the cursor to the first cell visited, which is (x,
    /// y). A zero width or height marks nothing and leaves the cursor unchanged.
    /// </summary>
    public void SetFilledGrids(int x, int y, int width, int height)
    {
        bool setXnY = false;
        for (int i = x; i < x + width; i++)
        {
            for (int j = y; j < y + height; j++)
            {

                TotalPlacements[i][j] = true;

                if (!setXnY)
                {
                    lastX = i;
                    lastY = j;
                    setXnY = true;
                }
            }
        }
    }

    /// <summary>
    /// True only if every cell of the area is inside the grid and free; an index past any edge
    /// throws and is caught as not free. With TotalX 10, x 9 and width 2 the result is false. A
    /// zero width or height checks nothing and returns true.
    /// </summary>
    public bool IsGridEmptyForThisItem(int x, int y, int width, int height)
    {
        bool isValid = true;
        for (int i = x; i < x + width; i++)
        {
            for (int j = y; j < y + height; j++)
            {
                try
                {

                    if (TotalPlacements[i][j])
                    {
                        isValid = false;
                    }
                }
                catch
                {


                    isValid = false;
                }
            }
        }


        return isValid;

    }


    public void DisableAllTiles()
    {
        StartCoroutine(DisableAllTilesViaCoroutine());
    }

    /// <summary>
    /// After a one-second wait, hides every tile. In a garden it also ends the placement through
    /// HandlePlacementComplete, and in every case it lets building start again.
    /// </summary>
    IEnumerator DisableAllTilesViaCoroutine()
    {
        yield return new WaitForSeconds(1);
        for (int i = 0; i < TotalX; i++)
        {
            for (int j = 0; j < TotalY; j++)
            {
                if (Tiles[i][j])
                {
                    ActivateOrDeactivateTiles(Tiles[i][j], false);
                }
            }
        }

        if (isGarden)

        {
            HandlePlacementComplete();
        }
        isDoneBuilding = true;
    }
    private void ActivateOrDeactivateTiles(GameObject TileGameObj, bool isActive)
    {
        TileGameObj.SetActive(isActive);
    }

    /// <summary>
    /// Does nothing until BuildPlacementTiles has run. Spacing cells have no tile and are skipped.
    /// </summary>
    public void EnableAllTiles()
    {
        if (hasBeenEnabled)
        {
            for (int i = 0; i < TotalX; i++)
            {
                for (int j = 0; j < TotalY; j++)
                {
                    if (Tiles[i][j])
                    {
                        ActivateOrDeactivateTiles(Tiles[i][j], true);
                    }
                }
            }
        }
    }

    void OnDisable()
    {
        playerInputActions.PlacementObjectDelete.Disable();
    }

    void OnDestroy()
    {
        playerInputActions.PlacementObjectDelete.Close.performed -= Close_performed;
        playerInputActions.PlacementObjectDelete.Delete.performed -= Delete_performed;
    }

    /// <summary>
    /// Lets building start again, calls the table's HandleCanvasClose if there is a table, and
    /// tells the object spawned by the last build that its parent finished.
    /// </summary>
    public void HandlePlacementComplete()
    {
        isDoneBuilding = true;
        if (placementTable != null)
        {
            placementTable.HandleCanvasClose();
        }

        if (CurrentInBuildObject)
        {
            CurrentInBuildObject.GetComponent<PlacementObject>().HandleParentBuildComplete();
        }

    }

    /// <summary>
    /// Records one placed object with its area, the prefab index from SelectedPlacementObject and
    /// the given item index. It then reports to the table with false, unlike the true passed by the
    /// delete-mode exits. This method does not mark the object's cells.
    /// </summary>
    public void HandleNotGardenPlacementComplete(GameObject gm, int X, int Y, int Width, int Height,int _index)
    {
        BuiltGameObject builtGameObject = new BuiltGameObject();
        builtGameObject.gm = gm;
        builtGameObject.X = X;
        builtGameObject.Y = Y;
        builtGameObject.Width = Width;
        builtGameObject.Height = Height;
        builtGameObject.isPlacedByTable = true;
        builtGameObject.index = SelectedPlacementObject;
        builtGameObject.itemIndex = _index;
        builtGameObjects.Add(builtGameObject);

        placementTable.HandlePlacementComplete(false);
    }

    /// <summary>
    /// Records a Width by Height block as separate 1 by 1 entries, taking objects from gm column by
    /// column. For Width 2 and Height 3, gm[0..2] go to (X, Y..Y+2) and gm[3..5] go to (X+1,
    /// Y..Y+2), so gm needs Width*Height items. Loaded blocks keep the given prefab index and
    /// others take SelectedPlacementObject; itemIndex stays 0 and no cells are marked here.
    /// </summary>
    public void HandleGardenPlacementComplete(List<GameObject> gm, int X, int Y, int Width, int Height, int index, bool fromLoad)
    {
        int gmIndex = 0;
        for (int j = 0; j < Width; j++)
        {

            for (int r = 0; r < Height; r++)
            {


                BuiltGameObject builtGameObject = new BuiltGameObject();
            builtGameObject.gm = gm[gmIndex];
            builtGameObject.X = X + j;
            builtGameObject.Y = Y + r;
            builtGameObject.Width = 1;//this needs to remain 1 as now we are handling these by treating them all as same instances
            builtGameObject.Height = 1;
            builtGameObject.isPlacedByTable = true;
            builtGameObject.index = fromLoad ? index : SelectedPlacementObject;

            builtGameObjects.Add(builtGameObject);
                gmIndex++;
            }
        }

        //this makes sure that no item goes beyond the designated index value this was causing crash when dealing firstand lasttile
        foreach (BuiltGameObject builtGameObject in builtGameObjects.ToArray())
        {
            Debug.Log(builtGameObject.Y + " | " + TotalY);
            // Every entry in the list is checked, not just the new ones. Only Y is bounded: an
            // entry outside 0..TotalY-1 has its object destroyed and is dropped.
            if (builtGameObject.Y >= TotalY || builtGameObject.Y < 0)
            {
                Destroy(builtGameObject.gm);
                builtGameObjects.Remove(builtGameObject);
            }
        }

        Debug.Log("isGarden: " + isGarden + " | " + builtGameObjects.Count);
    }

}

/// <summary>
/// One occupied area. gm is the spawned object, X and Y are its origin cell, Width and Height its
/// size in cells, index its PlacementObjects prefab index, and itemIndex the value given at
/// placement. Delete removes only entries with isPlacedByTable set.
/// </summary>
[System.Serializable]
public class BuiltGameObject
{
    public GameObject gm;

    public int Height;

    public int Width;

    public int X;

    public int Y;

    public bool isPlacedByTable;

    public int index;
    public int itemIndex;
}
