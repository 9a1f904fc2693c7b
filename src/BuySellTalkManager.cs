/*
 * Shows a Buy, Talk and Sell choice menu above a person and moves an arrow between the shown
 * options with the stick. Options are indices 0 Buy, 1 Talk and 2 Sell. Enabling hides world
 * markers through a static event, tells the PlayerController a dialog is showing and enables the
 * input map. A self-repeating coroutine keeps the panel over the person each frame. Interact
 * activates the chosen opener object and deactivates this menu. Close flags the parent marker for
 * extraction, raises the show event and hides the dialog instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization;
using UnityEngine.InputSystem;


public class BuySellTalkManager : MonoBehaviour
{
    [Header("Options to Show")]
    public bool ShowTalk;
    public bool ShowBuy;
    public bool ShowSell;

    [Header("Display Info")]
    public Vector3 Offset;

    [Header("Canvas Info")]
    public GameObject BuySellTalkCanvas;
    public GameObject BuySellTalkPanel;
    public GameObject BuyPanel;
    public GameObject SellPanel;
    public GameObject TalkPanel;

    [Header("Arrow Info")]
    public GameObject BuyArrow;
    public GameObject SellArrow; 
    public GameObject TalkArrow;

    [Header("Personal Info")]
    public string PersonName;
    public Text PersonNameText;

    public MarkerHandler markerHandler;

    [Header("TaskOpener Info")]
    public GameObject buyManagerOpener;
    public GameObject sellManagerOpener;
    public GameObject dialogOpener;

    /// <summary>
    /// 0 Buy, 1 Talk, 2 Sell; the same values drive both the arrows and Interact.
    /// </summary>
    private int Selected;
    private PlayerInputActions playerInputActions;
     
    private bool isOpen;

     /// <summary>
     /// Seconds left before another stick move is accepted.
     /// </summary>
     private float arrowKeyTimer;

     private int MinSelection;
     private int MaxSelection;

     private Camera MainCamera;


     public delegate void OnMarkerShowNotify(Transform transformToShowThisOn, bool isHold);
     /// <summary>
     /// Static, so a subscriber hears from every menu instance; both are raised with ?.Invoke, so
     /// having no subscribers is fine.
     /// </summary>
     public static event OnMarkerShowNotify onMarkerShowNotify;

     public delegate void OnMarkerHideNotify();
     public static event OnMarkerHideNotify onMarkerHideNotify;
    void Awake()
    {
        playerInputActions = new PlayerInputActions();
    }

    // Start is called before the first frame update
    void Start()
    {
         MainCamera = Camera.main;

          // The arrows stay between the first shown option (Buy, else Talk, else Sell) and the
          // last (Sell, else Talk, else Buy).
          MinSelection = ShowBuy ? 0 : (ShowTalk ? 1 : 2);
          MaxSelection = ShowSell ? 2 : (ShowTalk ? 1 : 0);


          // Attached once in Start. The handlers fire only while the map is enabled between
          // OnEnable and OnDisable, and they also check isOpen.
          playerInputActions.BuySellTalkManager.Close.performed += Close_performed;
          playerInputActions.BuySellTalkManager.Interact.performed += Interact_performed;
          playerInputActions.BuySellTalkManager.Select.performed += Select_performed;
    
    }

    private void OnDestroy() 
    {
          playerInputActions.BuySellTalkManager.Close.performed -= Close_performed;
          playerInputActions.BuySellTalkManager.Interact.performed -= Interact_performed;
          playerInputActions.BuySellTalkManager.Select.performed -= Select_performed;
    }

    private void Interact_performed(InputAction.CallbackContext obj)
    {
          if(isOpen)
          {
               // Activates the opener for the selected index, then deactivates this menu, which
               // also disables its input map.
               switch(Selected)
               {
                    
                    case 1:
                    dialogOpener.SetActive(true);
                    break;

                    case 0:
                    buyManagerOpener.SetActive(true);
                    break;

                    case 2:
                    sellManagerOpener.SetActive(true);
                    break;

                    default:
                    break;
               }

               gameObject.SetActive(false);
          }
    }

     private void Close_performed(InputAction.CallbackContext obj)
     {
          if(isOpen)
          {
               // Raises onMarkerShowNotify for this transform with isHold false.
               GetComponentInParent<MarkerHandler>().needsExtraction = true;
               onMarkerShowNotify?.Invoke(transform, false);

               FindObjectOfType<PlayerController>().HandleDialogHiding();
               gameObject.SetActive(false);
          }
     }

     /// <summary>
     /// Re-schedules itself once per frame while the menu is open, keeping the panel over the
     /// person's screen position plus Offset and counting down the arrows' cooldown.
     /// </summary>
     IEnumerator UpdateViaCoroutine()
     {
          // Each pass waits one frame first. Once isOpen is false the chain stops re-scheduling.
          yield return null;

          if(isOpen)
          {
               // WorldToScreenPoint gives pixel coordinates, so Offset here is in screen pixels.
               BuySellTalkPanel.transform.position = MainCamera.WorldToScreenPoint(transform.parent.position) + Offset;
               arrowKeyTimer -= Time.deltaTime;

               StartCoroutine(UpdateViaCoroutine());
          }
          
     }

    /// <summary>
    /// A move is ignored until the cooldown of the last one, counted down each frame by
    /// UpdateViaCoroutine, has run out.
    /// </summary>
    private void HandleSelect(float xAxis)
    {
          
          if(arrowKeyTimer > 0)
          {       
               return;
          }
          else
          {
               if(xAxis > 0.9f || xAxis < -0.9f)
               {
                    // Sets a 0.3 second cooldown for the next move.
                    arrowKeyTimer = 0.3f;
               
                    if(xAxis>0.9f)
                    {
                         Selected ++;
                         // Right moves from Buy to Talk to Sell, over a hidden Talk, clamped
                         // between MinSelection and MaxSelection.
                         if(Selected == 1 && !ShowTalk)
                         {
                              Selected ++;
                         }
                         // With Buy and Sell but no Talk, a right press from 0 gives 1, skips to 2
                         // and stays 2. A left press from 2 returns to 0 the same way.
                         Selected = Mathf.CeilToInt(Mathf.Clamp(Selected, MinSelection, MaxSelection));
                             
                    }
                    if(xAxis < -0.9f)
                    {
                         Selected --;
                         if(Selected == 1 && !ShowTalk)
                         {
                              Selected --;
                         }
                         Selected = Mathf.FloorToInt(Mathf.Clamp(Selected, MinSelection, MaxSelection));
                    }
                    // Redraws the arrows for the new selection.
                    HandleSelect();
               }
          }
    }

    void OnEnable()
    {
          // Talk, at index 1, is selected first; without Talk, Buy, else Sell.
          Selected = ShowTalk ? 1 : (ShowBuy ? 0 : 2);

          // Markers are hidden before the menu appears.
          onMarkerHideNotify?.Invoke();
          

          BuySellTalkCanvas.SetActive(true);   
          HandleSelect();
          HandleShowOptions();
          // isOpen is set before the coroutine starts, so its first pass keeps the chain running.
          isOpen = true;
          StartCoroutine(UpdateViaCoroutine());
          // With the cooldown cleared, the first stick move is accepted at once.
          arrowKeyTimer = 0.0f;

          PersonNameText.text = PersonName;

          markerHandler.DisableScript();
          FindObjectOfType<PlayerController>().HandleDialogShowing();
          
          playerInputActions.BuySellTalkManager.Enable();
    }

    private void Select_performed(InputAction.CallbackContext obj)
    {
          Vector2 gamePadSelect = obj.ReadValue<Vector2>();

          HandleSelect(gamePadSelect.x);
    }

    void OnDisable()
    {
          playerInputActions.BuySellTalkManager.Disable();
          BuySellTalkCanvas.SetActive(false);
          isOpen = false;
    }

     void HandleShowOptions()
     {
          // Each option panel's visibility follows its Show flag directly.
          if(ShowBuy)
          {
               BuyPanel.SetActive(true);
          }
          else
          {
               BuyPanel.SetActive(false);
          }

          if(ShowSell)
          {
               SellPanel.SetActive(true);
          }
          else
          {
               SellPanel.SetActive(false);
          }

          if(ShowTalk)
          {
               TalkPanel.SetActive(true);
          }
          else
          {
               TalkPanel.SetActive(false);
          }    
     }


     void HandleSelect()
     {
          // Shows only the arrow of the selected option; any other value leaves the arrows as they
          // are.
          switch(Selected)
          {
               case 1:
               BuyArrow.SetActive(false);
               SellArrow.SetActive(false);
               TalkArrow.SetActive(true);
               break;

               case 0:
               BuyArrow.SetActive(true);
               SellArrow.SetActive(false);
               TalkArrow.SetActive(false);
               break;

               case 2:
               BuyArrow.SetActive(false);
               SellArrow.SetActive(true);
               TalkArrow.SetActive(false);
               break;


               default:
               break;
          }
     }
}
