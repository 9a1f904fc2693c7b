/*
 * Slides an image back and forth horizontally between two x positions set relative to its parent,
 * at speed units per second, until isClicked stops it. On enable it clears isClicked and shifts
 * the image by a random amount within LeftOffset..RightOffset. It begins moving only after three
 * seconds. Each target is a new child object at the parent's x plus the chosen offset, at the
 * image's current height. On arrival within 0.001 the direction flips and a new target replaces
 * the old one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ImageMovement : MonoBehaviour
{
     public float LeftOffset;
     public float RightOffset;

     public bool ShouldMoveRight;
     public float speed;
     public Transform TargetPostion;
     public Vector3 testPos;

     public bool isClicked;
     public bool shouldMoveOnClick;

     public bool isOpen;

     GameObject gm;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
          if(isOpen)
          {
               if(isClicked == false)
               { 
                    float step = speed * Time.deltaTime;
                    // MoveTowards never overshoots, so the arrival test is eventually met.
                    transform.position = Vector3.MoveTowards(transform.position, testPos, step);

                    if(Vector3.Distance(transform.position, testPos) < 0.001f)
                    {
                         ShouldMoveRight = !ShouldMoveRight;
                         CalculateTargetPostion();
                    }
               }
          }
    }

     void OnEnable()
     {
          isClicked = false;

          float randomVal = Random.Range(LeftOffset, RightOffset);
          transform.position = new Vector3(transform.position.x + randomVal, transform.position.y, transform.position.z);

          StartCoroutine(ResetIsOpen());
     }

     IEnumerator ResetIsOpen()
     {
          // ChurchMiniGameManager clears isOpen when it hides the game; this turns it back on
          // after the delay.
          yield return new WaitForSeconds(3);

          isOpen = true;
          CalculateTargetPostion();
     }

     void CalculateTargetPostion()
     {
          float parent_x_position = transform.parent.transform.position.x;

          // The previous target is destroyed first, so targets do not pile up under the parent.
          if(gm != null)
          {
               Destroy(gm);
          }

          GameObject newGameObject = new GameObject("transformChurchMinigame");
          // Instantiate copies the temporary object, which is then destroyed, so only the copy
          // stays as the target.
          gm = Instantiate(newGameObject, transform.position, Quaternion.identity);
          Destroy(newGameObject);
          gm.transform.SetParent(transform.parent);

          if(ShouldMoveRight)
          {
               gm.transform.position = new Vector3(parent_x_position + RightOffset, transform.position.y, transform.position.z);
          }
          else
          {
               gm.transform.position = new Vector3(parent_x_position + LeftOffset, transform.position.y, transform.position.z);
          }

          TargetPostion = gm.transform;

          testPos = TargetPostion.position;
     }
}
