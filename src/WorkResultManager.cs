using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

/// <summary>
/// The result screen shown when a shift ends; every result is kept in OldRatings, which is saved
/// and loaded.
/// </summary>
public class WorkResultManager : MonoBehaviour
{
    public List<Rating> OldRatings = new List<Rating>();

    public GameObject ResultPanel;
    public Text PlaceNameText;
    public Text CustomersServedText;
    public Text MoneyEarnedText;
    public GameObject[] Stars;

    private PlayerInputActions playerInputActions;
    private bool isOpen;
    private bool hasStoppedPlayer;

    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }

    void Start()
    {
        playerInputActions.WorkResultManager.Close.performed += Close_performed;
    }

    private void OnDestroy()
    {
        playerInputActions.WorkResultManager.Close.performed -= Close_performed;
    }

    private void Close_performed(InputAction.CallbackContext obj)
    {
        if (isOpen)
        {
            HandleClose();
        }
    }

    /// <summary>
    /// Records the shift and shows it. stopPlayer holds the player while the screen is up; it is
    /// false after a death, when the death sequence owns the player.
    /// </summary>
    public void ShowResults(Rating rating, bool stopPlayer)
    {
        if (OldRatings == null)
        {
            OldRatings = new List<Rating>();
        }
        OldRatings.Add(rating);

        PlaceNameText.text = rating.PlaceName;
        CustomersServedText.text = rating.CustomersServed.ToString();
        MoneyEarnedText.text = rating.MoneyEarned.ToString();
        // Stars rounds the average: 3.5 shows 4 stars.
        int stars = Mathf.RoundToInt(rating.Stars);
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(i < stars);
        }

        ResultPanel.SetActive(true);
        hasStoppedPlayer = stopPlayer;
        if (stopPlayer)
        {
            FindObjectOfType<PlayerController>().HandleDialogShowing();
        }
        playerInputActions.WorkResultManager.Enable();
        isOpen = true;
    }

    public void HandleClose()
    {
        isOpen = false;
        playerInputActions.WorkResultManager.Disable();
        ResultPanel.SetActive(false);
        if (hasStoppedPlayer)
        {
            hasStoppedPlayer = false;
            FindObjectOfType<PlayerController>().HandleDialogHiding();
        }
    }
}
