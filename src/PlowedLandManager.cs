/*
 * Lets the player plant a seed on a plot: entering its trigger makes this plot the ready one,
 * Interact opens the gardening canvas bound to it, and GrowItem spawns the chosen seed prefab as a
 * child with a per-stage time taken from the day length. A load path spawns a seed with a saved
 * stage and remaining time. While a crop grows, trigger events are ignored; GrownItemDestroyed
 * clears that two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlowedLandManager : MonoBehaviour
{
    public GameObject GardeningCanvas;

    private PlayerController playerController;
    private GardeningCanvasManager gardeningCanvasManager;

    /// <summary>
    /// Parallel to seedPrefabs: the seed named at index i spawns seedPrefabs[i].
    /// </summary>
    public string[] seedNames;
    public GameObject[] seedPrefabs;

    public delegate void OnResetPlowledLandManager();
    /// <summary>
    /// Every plot subscribes in Start; raising it clears the ready flag on all of them, including
    /// the one that raised it.
    /// </summary>
    public static event OnResetPlowledLandManager onResetPlowledLandManager;

    //holder
    public bool isHold;
    public float holdTimeTotal = 0;
    private float holdTime = 0;

    public bool isGrowingCrop;
    /// <summary>
    /// True only from one frame after the player enters until the next Interact, exit or reset
    /// broadcast.
    /// </summary>
    private bool isReadyToGrowCrop;

    private GameObject SeedObject;
    private string GrowingSeedName;

    public delegate void OnMarkerHideNotify();
    public static event OnMarkerHideNotify onMarkerHideNotify;
    public delegate void OnMarkerShowNotify(Transform transformToShowThisOn, bool isHold);
    public static event OnMarkerShowNotify onMarkerShowNotify;

    private bool inLoadMode;
    private int loadSelected;
    private int loadDays;
    private float loadTimeInThisStage;

    private PlayerInputActions playerInputActions;
    private bool hasStartedPlowing;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }

    // Start is called before the first frame update
    void Start()
    {
        isReadyToGrowCrop = false;

        AllCanvasManager allCanvasManager = FindObjectOfType<AllCanvasManager>();
        GardeningCanvas = allCanvasManager.GetGardenCanvas();
        gardeningCanvasManager = GardeningCanvas.GetComponent<GardeningCanvasManager>();

        playerInputActions.PlowedLand.Interact.performed += Interact_performed;

        holdTime = holdTimeTotal;

        onResetPlowledLandManager += PlowedLandManager_onResetPlowledLandManager;
    }

    private void PlowedLandManager_onResetPlowledLandManager()
    {
        ResetIsReadyToGrowCrop();
    }

    /// <summary>
    /// Interact acts only while this plot is ready, and opening the canvas clears that flag, so
    /// each entry opens the canvas at most once.
    /// </summary>
    private void Interact_performed(UnityEngine.InputSystem.InputAction.CallbackContext obj)
    {
        if (isReadyToGrowCrop)
        {
            ShowGardenCanvas();
        }
    }

    private void OnDestroy()
    {
        onResetPlowledLandManager -= PlowedLandManager_onResetPlowledLandManager;
        playerInputActions.PlowedLand.Interact.performed -= Interact_performed;
    }

    private void ShowGardenCanvas()
    {
        GardeningCanvas.SetActive(true);
        gardeningCanvasManager.SetPlowedManager(gameObject.GetComponent<PlowedLandManager>());
        gardeningCanvasManager.BuildPhoneTiles();

        //player isnt ready to crop anymore
        isReadyToGrowCrop = false;
    }

    private IEnumerator ResetOtherPlowedLands()
    {
        yield return null;
        // Runs a frame after the reset broadcast, so it sets this plot ready after every plot was
        // cleared; normally only the most recently entered plot stays ready.
        isReadyToGrowCrop = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (isGrowingCrop)
        {
            return;
        }
        if (collision.gameObject.CompareTag("Player"))
        {

            onResetPlowledLandManager?.Invoke();

            // BlockAttack and the input enabling also wait a frame, in step with the ready flag.
            StartCoroutine(DisablePlayer(collision));

            onMarkerShowNotify?.Invoke(transform,false);
            StartCoroutine(ResetOtherPlowedLands());

            StartCoroutine(EnablePlowedLandPlayerInputActions());
        }
    }

    private IEnumerator EnablePlowedLandPlayerInputActions()
    {
        yield return null;
        playerInputActions.PlowedLand.Enable();
    }

    private IEnumerator DisablePlayer(Collider2D collision)
    {
        yield return null;
        playerController = collision.gameObject.GetComponent<PlayerController>();
        playerController.BlockAttack();
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (isGrowingCrop)
        {
            return;
        }
        if (collision.gameObject.CompareTag("Player"))
        {
            onMarkerHideNotify?.Invoke();
            isReadyToGrowCrop = false;

            // Fills the field if the delayed lookup in DisablePlayer has not run yet, e.g. when
            // the player leaves within a frame of entering.
            if (playerController == null)
            {
                playerController = FindObjectOfType<PlayerController>();
            }

            playerInputActions.PlowedLand.Disable();
        }
    }

    public void ResetIsReadyToGrowCrop()
    {
        isReadyToGrowCrop = false;
    }

    public void GrowItem(LightItem item, int days)
    {
        int selected = 0;
        foreach (var seedName in seedNames)
        {
            if (item.name == seedName)
            {
                GrowingSeedName = seedName;
                SeedObject = Instantiate(seedPrefabs[selected], transform.position, Quaternion.identity);

                SeedObject.transform.SetParent(transform);

                // Only crops whose CraftingItem flags shouldIdentifyParent get the parent link,
                // the stage time and the stamina cost.
                if (SeedObject.GetComponent<CraftingItem>().shouldIdentifyParent)
                {
                    SeedObject.GetComponent<CraftingItem>().ParentTracker(gameObject);
                    SeedObject.GetComponent<FruitsAndVegetablesManager>().TimePerStage = GetTimePerStage(days);
                    playerController.ConsumeStamina(1);
                }

                isGrowingCrop = true;

                onMarkerHideNotify?.Invoke();
            }
            selected++;
        }
    }

    public string GetSeedObjectName()
    {
        // Unity's null check is true for a destroyed object, so the name is returned only while
        // the spawned crop exists.
        if (SeedObject != null)
        {
            return GrowingSeedName;
        }
        return "";
    }

    public GameObject GetSeedObject()
    {
        return SeedObject;
    }

    public bool GetIsGrowingCrop()
    {
        return isGrowingCrop;
    }

    private float GetTimePerStage(int days)
    {
        // Day length split into thirds, times days: with 600 seconds to day end and 2 days, each
        // stage lasts 400 seconds.
        return FindObjectOfType<DayAndNightCycle>().secondsToDayEnd * days / 3f;
    }

    public void GrowItemFromLoad(string _name, int _days, float _timeInThisStage)
    {
        int selected = 0;
        // Stays -1 for an unknown name, and StartGrowing then falls back to the first prefab.
        int loadSelected = -1;

        foreach (var seedName in seedNames)
        {
            if (_name == seedName)
            {
                GrowingSeedName = _name;
                loadSelected = selected;
            }
            selected++;
        }

        this.loadSelected = loadSelected;
        loadDays = _days;
        loadTimeInThisStage = _timeInThisStage;

        inLoadMode = true;

        StartGrowing(loadSelected, loadDays, loadTimeInThisStage);
    }

    private void StartGrowing(int _loadSelected, int _days, float _timeInThisStage)
    {
        if (_loadSelected < 0)
        {
            _loadSelected = 0;
        }

        SeedObject = Instantiate(seedPrefabs[_loadSelected], transform.position, Quaternion.identity);
        SeedObject.transform.SetParent(transform);

        if (SeedObject.GetComponent<CraftingItem>().shouldIdentifyParent)
        {
            SeedObject.GetComponent<CraftingItem>().ParentTracker(gameObject);
            SeedObject.GetComponent<FruitsAndVegetablesManager>().SetStageAndTime(_days, _timeInThisStage);
        }

        isReadyToGrowCrop = false;
        // Marks the plot busy, so both trigger handlers return early until GrownItemDestroyed
        // clears the flag.
        isGrowingCrop = true;
    }

    private IEnumerator UpdateGrowingCropFrag()
    {
        // The 2 second delay keeps trigger events ignored for a short time after the crop is
        // removed.
        yield return new WaitForSeconds(2f);
        isGrowingCrop = false;
    }
    public void GrownItemDestroyed()
    {
        StartCoroutine(UpdateGrowingCropFrag());
    }
}
