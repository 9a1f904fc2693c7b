/*
 * Lets the player move a highlight through a vertical list of category images while this object is
 * enabled. Enabling selects category 0, turns on its image and the input map, and tells the unlock
 * manager. Each frame, a stick y value past 0.9 in either direction steps the selection up or
 * down, clamped to the list, with a half-second repeat delay.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class UnlockCategorySelector : MonoBehaviour
{
    public int SelectedCategory;
    public List<Image> CategoryImages;
    public UnlockSystemManager unlockSystemManager;
    private bool isOpen;
    private PlayerInputActions playerInputActions;
    private float ButtonPressDelateTime = 0.5f; // Button Hold Delay
    private float TimeRemaingToNextButtonPress;
    private void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isOpen)
        {
           Vector2 input = playerInputActions.UnlockItem.Select.ReadValue<Vector2>();
            HandleSelect(input.y);
        }
    }

    private void HandleSelect(float yAxis)
    {
        // The delay drains only here, once per open frame, and disabling does not reset it.
        if (TimeRemaingToNextButtonPress > 0)
        {
            TimeRemaingToNextButtonPress -= Time.deltaTime;
            return;
        }
        if(yAxis > 0.9f || yAxis < -0.9f)
        {
            TimeRemaingToNextButtonPress = ButtonPressDelateTime;
            int oldSelectedCategory = SelectedCategory;
            if (yAxis > 0.9f)
            {
                SelectedCategory--;
                // Up lowers the index, and clamping holds it at the ends. Pressing up on category
                // 0 keeps 0, but it still hides and reshows the same image and notifies the
                // manager again.
                SelectedCategory = Mathf.CeilToInt(Mathf.Clamp(SelectedCategory, 0, CategoryImages.Count-1));
            }

            if (yAxis < -0.9f)
            {
                SelectedCategory++;
                SelectedCategory = Mathf.FloorToInt(Mathf.Clamp(SelectedCategory, 0, CategoryImages.Count-1));
            }

            if(oldSelectedCategory != -1)
            {
                CategoryImages[oldSelectedCategory].gameObject.SetActive(false);
            }
            CategoryImages[SelectedCategory].gameObject.SetActive(true);

            unlockSystemManager.HandleCategoryChange(SelectedCategory);
        }
    }

    private void OnEnable()
    {
        isOpen = true;
        SelectedCategory = 0;
        playerInputActions.UnlockItem.Enable();
        CategoryImages[SelectedCategory].gameObject.SetActive(true);
        unlockSystemManager.HandleCategoryChange(SelectedCategory);
    }

    private void OnDisable()
    {
        isOpen = false;
        CategoryImages[SelectedCategory].gameObject.SetActive(false);
        playerInputActions.UnlockItem.Disable();
    }
}
