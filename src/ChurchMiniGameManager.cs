/*
 * Runs a one-press timing minigame. While it is enabled the player input map is off and the
 * minigame map is on. Interact snaps the Brocula image to the panel's height plus Offset, stops
 * both moving images and judges the hit. A distance under 70 plays the gulp sound and reports
 * success to the SermonBeliever; anything else plays the error sound and reports failure. Three
 * seconds later input is handed back and the panel hides, and after one more second the object
 * deactivates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class ChurchMiniGameManager : MonoBehaviour
{
     public GameObject BroculaImage;
     public GameObject BloodImage;

     public GameObject PanelObject;

     public Vector3 Offset;

     private float BroculaImageY;

     public AudioClip GulpSound;
     public AudioClip ErrorSound;

     public SermonBeliever sermonBeliever;
     public Animator PanelAnimator;

     private PlayerInputActions playerInputActions;

     void Awake()
     {
          playerInputActions = new PlayerInputActions();
     }

    // Start is called before the first frame update
    void Start()
    {
          // Records the starting height. OnEnable restores it on later openings and skips it while
          // it is still 0, as on the first enable, which runs before Start.
          BroculaImageY = BroculaImage.transform.position.y;

          playerInputActions.ChurchMiniGame.Interact.performed += Interact_performed;
    }

    private void Interact_performed(InputAction.CallbackContext obj)
    {
          BroculaImage.transform.position = new Vector3(BroculaImage.transform.position.x, PanelObject.transform.position.y, BroculaImage.transform.position.z) + Offset;
          BroculaImage.GetComponent<ImageMovement>().isClicked = true;
          BloodImage.GetComponent<ImageMovement>().isClicked = true;

          HandleClick();
          StartCoroutine(HideChurchMiniGame());
    }

     void HandleClick()
     {
          // Measured after the snap, so only the images' remaining offset counts toward the 70
          // limit.
          float distance = Vector3.Distance(BroculaImage.transform.position, BloodImage.transform.position);
          AudioSource audioSource = GetComponent<AudioSource>();
          if(distance < 70)
          {
               audioSource.clip = GulpSound;
               sermonBeliever.EndSucking(true);
          }
          else
          {
               audioSource.clip = ErrorSound;
               sermonBeliever.EndSucking(false);
          }
          
          audioSource.Play();
     }
    // Update is called once per frame
    void Update()
    {
        
    }

     IEnumerator HideChurchMiniGame()
     {
          yield return new WaitForSeconds(3);
          playerInputActions.ChurchMiniGame.Disable();
          playerInputActions.Player.Enable();

          PanelAnimator.SetTrigger("Hide");

          // Clearing isOpen stops the images' back-and-forth movement.
          BloodImage.GetComponent<ImageMovement>().isOpen = false;
          BroculaImage.GetComponent<ImageMovement>().isOpen = false;

          StartCoroutine(HideCanvas());
     }

     IEnumerator HideCanvas()
     {
          yield return new WaitForSeconds(1);
          gameObject.SetActive(false);
     }

    void OnEnable()
    {

          PanelAnimator.SetTrigger("Show");

          if(BroculaImageY != 0)
          {
               BroculaImage.transform.position = new Vector3(BroculaImage.transform.position.x, BroculaImageY, BroculaImage.transform.position.z);
          }
          
          playerInputActions.ChurchMiniGame.Enable();
          playerInputActions.Player.Disable();
    }
}
