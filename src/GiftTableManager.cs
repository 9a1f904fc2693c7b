using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// The church gift table. It stays active so the sermon, save and load can find it; the player
/// opens its canvas through a marker (GiftTableCanvas enabled), picks cake or juice with Select,
/// puts one from the inventory on the table with Interact and leaves with Close. Cakes and juice
/// on the table draw more believers to the next sermon (SermonPeopleSpawner), which clears them.
/// </summary>
public class GiftTableManager : MonoBehaviour
{
    public int TotalCakes;
    public int TotalJuice;
    /// <summary>Set by whoever changes the totals; the table redraws on its next frame.</summary>
    public bool ShowUpdated;

    public string CakeItemName = "Cake";
    public string JuiceItemName = "Juice";
    public GameObject GiftTableCanvas;
    public List<GameObject> SelectionIndicators; // 0 cake, 1 juice
    public Text CakeText;
    public Text JuiceText;
    public GameObject[] CakeObjects;  // shown on the table, one per cake
    public GameObject[] JuiceObjects;

    int selected;
    bool isOpen;
    PlayerInputActions playerInputActions;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
        playerInputActions.GiftTableManager.Select.performed += Select_performed;
        playerInputActions.GiftTableManager.Interact.performed += Interact_performed;
        playerInputActions.GiftTableManager.Close.performed += Close_performed;
    }

    private void Update()
    {
        if (ShowUpdated)
        {
            ShowUpdated = false;
            UpdateAllCakeAndJuice();
        }
        if (!isOpen && GiftTableCanvas != null && GiftTableCanvas.activeSelf)
        {
            Open();
        }
    }

    private void OnDestroy()
    {
        playerInputActions.GiftTableManager.Select.performed -= Select_performed;
        playerInputActions.GiftTableManager.Interact.performed -= Interact_performed;
        playerInputActions.GiftTableManager.Close.performed -= Close_performed;
    }

    void Open()
    {
        isOpen = true;
        selected = 0;
        playerInputActions.GiftTableManager.Enable();
        FindObjectOfType<PlayerController>().HandleDialogShowing();
        UpdateAllCakeAndJuice();
    }

    void Close_performed(InputAction.CallbackContext obj)
    {
        if (!isOpen) return;
        isOpen = false;
        playerInputActions.GiftTableManager.Disable();
        GiftTableCanvas.SetActive(false);
        FindObjectOfType<PlayerController>().HandleDialogHiding();
    }

    void Select_performed(InputAction.CallbackContext obj)
    {
        float y = obj.ReadValue<Vector2>().y;
        if (y > 0.5f) selected = 0;
        else if (y < -0.5f) selected = 1;
        UpdateAllCakeAndJuice();
    }

    void Interact_performed(InputAction.CallbackContext obj)
    {
        if (!isOpen) return;
        string itemName = selected == 0 ? CakeItemName : JuiceItemName;
        ItemManager itemManager = FindObjectOfType<PlayerController>().GetComponent<ItemManager>();
        if (!itemManager.hasItem(itemName)) return;
        itemManager.RemoveItems(itemName, 1);
        if (selected == 0) TotalCakes++; else TotalJuice++;
        UpdateAllCakeAndJuice();
    }

    /// <summary>
    /// Shows as many cakes and juices on the table as the totals, the counts on the canvas and the
    /// selected row.
    /// </summary>
    public void UpdateAllCakeAndJuice()
    {
        if (CakeObjects != null) for (int i = 0; i < CakeObjects.Length; i++) CakeObjects[i].SetActive(i < TotalCakes);
        if (JuiceObjects != null) for (int i = 0; i < JuiceObjects.Length; i++) JuiceObjects[i].SetActive(i < TotalJuice);
        if (CakeText != null) CakeText.text = TotalCakes.ToString();
        if (JuiceText != null) JuiceText.text = TotalJuice.ToString();
        if (SelectionIndicators != null) for (int i = 0; i < SelectionIndicators.Count; i++) SelectionIndicators[i].SetActive(i == selected);
    }
}
