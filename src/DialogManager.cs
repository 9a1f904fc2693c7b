using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization;
using UnityEngine.InputSystem;

/// <summary>
/// One NPC's dialogs. Enabling this object opens CharacterDialogs[CurrentQuestDialogNumber] at its
/// first page; Interact pages through it, Back hides it. Passing the last page ends the dialog: the
/// NPC's NPCHandler is told (with questString for a quest dialog), then GMToEnable is enabled.
/// </summary>
public class DialogManager : MonoBehaviour
{
    public string NPCName;
    public Dialog[] CharacterDialogs;
    public int CurrentQuestDialogNumber;
    public int CurrentDialogNumber;

    [Header("Canvas Info")]
    public GameObject DialogPanel;
    public Text DialogText;
    public Text NPCNameText;

    public delegate void OnMarkerShowNotify(Transform transformToShowThisOn, bool isHold);
    public static event OnMarkerShowNotify onMarkerShowNotify;
    public delegate void OnMarkerHideNotify();
    public static event OnMarkerHideNotify onMarkerHideNotify;

    private PlayerInputActions playerInputActions;
    private bool isOpen;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }

    void Start()
    {
        playerInputActions.Dialog.Interact.performed += Interact_performed;
        playerInputActions.Dialog.Back.performed += Back_performed;
    }

    private void OnDestroy()
    {
        playerInputActions.Dialog.Interact.performed -= Interact_performed;
        playerInputActions.Dialog.Back.performed -= Back_performed;
    }

    private void Interact_performed(InputAction.CallbackContext obj)
    {
        GotoNextDialog();
    }

    private void Back_performed(InputAction.CallbackContext obj)
    {
        HideDialog();
    }

    private void OnEnable()
    {
        // Every opening starts the current quest dialog from its first page.
        CurrentDialogNumber = 0;
        isOpen = true;
        onMarkerHideNotify?.Invoke();
        PlayerController playerController = GetPlayerController();
        if (playerController != null)
        {
            playerController.HandleDialogShowing();
        }
        if (DialogPanel != null)
        {
            DialogPanel.SetActive(true);
        }
        if (NPCNameText != null)
        {
            NPCNameText.text = NPCName;
        }
        ShowPage();
        playerInputActions.Dialog.Enable();
    }

    private void OnDisable()
    {
        if (!isOpen)
            return;
        isOpen = false;
        playerInputActions.Dialog.Disable();
        if (DialogPanel != null)
        {
            DialogPanel.SetActive(false);
        }
        PlayerController playerController = GetPlayerController();
        if (playerController != null)
        {
            playerController.HandleDialogHiding();
        }
    }

    /// <summary>
    /// True while the current quest dialog still has a page at or after CurrentDialogNumber; false
    /// from the moment its last page is passed until the dialog is opened again.
    /// </summary>
    public bool HasMoreDialogs()
    {
        Dialog dialog = GetCurrentDialog();
        return dialog != null && dialog.text != null && CurrentDialogNumber < dialog.text.Length;
    }

    /// <summary>
    /// Does nothing unless open (one canvas button drives several managers).
    /// </summary>
    public void GotoNextDialog()
    {
        if (!isOpen)
            return;
        CurrentDialogNumber++;
        if (HasMoreDialogs())
        {
            ShowPage();
        }
        else
        {
            CompleteDialog(GetCurrentDialog());
        }
    }

    /// <summary>
    /// Back: closes without finishing and shows the NPC's prompt again, the player still being in
    /// range.
    /// </summary>
    public void HideDialog()
    {
        if (!isOpen)
            return;
        MarkerHandler markerHandler = GetComponentInParent<MarkerHandler>();
        if (markerHandler != null && markerHandler.enabled)
        {
            markerHandler.needsExtraction = true;
            onMarkerShowNotify?.Invoke(markerHandler.ButtonTransform == null ? markerHandler.transform : markerHandler.ButtonTransform, markerHandler.isHold);
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The prompt is not shown again here: the Interact release that follows would reopen the
    /// dialog; the player re-enters the trigger, as NPCHandler expects after a completed dialog.
    /// </summary>
    private void CompleteDialog(Dialog dialog)
    {
        gameObject.SetActive(false);
        if (dialog == null)
            return;
        NPCHandler npcHandler = GetNPCHandler();
        if (npcHandler != null)
        {
            bool completesQuest = dialog.hasQuest && !dialog.isQuestCompletedByOtherItem;
            npcHandler.HandleDialogComplete(completesQuest ? dialog.questString : null);
        }
        if (dialog.GMToEnable != null)
        {
            dialog.GMToEnable.SetActive(true);
        }
    }

    private void ShowPage()
    {
        Dialog dialog = GetCurrentDialog();
        if (DialogText == null || dialog == null || dialog.text == null || CurrentDialogNumber >= dialog.text.Length)
            return;
        if (string.IsNullOrEmpty(dialog.textID))
        {
            DialogText.text = dialog.text[CurrentDialogNumber];
        }
        else
        {
            // Page n of a dialog is the entry "<textID>_<n>" of the DialogueCollection table.
            LocalizedString localizedPage = new LocalizedString("DialogueCollection", dialog.textID + "_" + CurrentDialogNumber);
            DialogText.text = localizedPage.GetLocalizedString();
        }
    }

    private Dialog GetCurrentDialog()
    {
        if (CharacterDialogs == null || CharacterDialogs.Length == 0)
            return null;
        return CharacterDialogs[Mathf.Clamp(CurrentQuestDialogNumber, 0, CharacterDialogs.Length - 1)];
    }

    /// <summary>
    /// The NPCHandler above this object, else the one whose dialogManager is this.
    /// </summary>
    private NPCHandler GetNPCHandler()
    {
        NPCHandler npcHandler = GetComponentInParent<NPCHandler>();
        if (npcHandler != null)
            return npcHandler;
        foreach (NPCHandler item in FindObjectsOfType<NPCHandler>())
        {
            if (item.dialogManager == this)
                return item;
        }
        return null;
    }

    private PlayerController GetPlayerController()
    {
        PlayerController playerController = FindObjectOfType<PlayerController>();
        if (playerController == null)
        {
            PlayerControllerManager playerControllerManager = FindObjectOfType<PlayerControllerManager>();
            if (playerControllerManager != null)
                playerController = playerControllerManager.playerController;
        }
        return playerController;
    }
}
