using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// The unlock canvas (AllCanvasManager.UnlockSystemCanvas): lists what is unlocked in the category
/// that UnlockCategorySelector picks; Close hides the canvas and re-arms the marker holding it.
/// Unlock states are saved by category and item name.
/// </summary>
public class UnlockSystemManager : MonoBehaviour
{
    public List<UnlockItemList> unlockItemLists = new List<UnlockItemList>();
    public GameObject UnlockItemPanelPrefab;
    public GameObject ContentContainer;
    public Text CategoryNameText;
    public Sprite LockedSprite;

    PlayerInputActions playerInputActions;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
        playerInputActions.UnlockItem.Close.performed += Close_performed;
    }

    private void OnEnable()
    {
        playerInputActions.UnlockItem.Enable();
        FindObjectOfType<PlayerController>()?.HandleDialogShowing();
    }

    private void OnDisable()
    {
        playerInputActions.UnlockItem.Disable();
        FindObjectOfType<PlayerController>()?.HandleDialogHiding();
    }

    private void OnDestroy()
    {
        playerInputActions.UnlockItem.Close.performed -= Close_performed;
    }

    void Close_performed(InputAction.CallbackContext obj)
    {
        GetComponentInParent<MarkerHandler>().needsExtraction = true;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the item rows for the category at index: one panel per item, its text the item's
    /// name, its image LockedSprite while still locked.
    /// </summary>
    public void HandleCategoryChange(int index)
    {
        if (index < 0 || index >= unlockItemLists.Count) return;
        UnlockItemList list = unlockItemLists[index];
        if (CategoryNameText != null) CategoryNameText.text = list.UnlockItemCollectionName;
        if (ContentContainer == null || UnlockItemPanelPrefab == null) return;

        List<Transform> children = new List<Transform>();
        foreach (Transform child in ContentContainer.transform) children.Add(child);
        foreach (Transform child in children) { child.gameObject.SetActive(false); Destroy(child.gameObject); }

        foreach (UnlockItem item in list.unlockItems)
        {
            GameObject panel = Instantiate(UnlockItemPanelPrefab);
            panel.transform.SetParent(ContentContainer.transform, false);
            Text text = panel.GetComponentInChildren<Text>();
            if (text != null) text.text = item.NameToShow;
            Image image = panel.GetComponent<Image>();
            if (image != null && !item.isUnlocked) image.sprite = LockedSprite;
        }
    }
}
