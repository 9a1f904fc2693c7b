/*
 * Makes a bird flee the player and later return to feed. Touching the player starts a flight 50
 * units to the side away from the player, and Update moves the parent toward that point each
 * frame. BirdRenderer reports when the bird is off screen, and ResetBirdLocation then waits out
 * BirdComebackTime until the grandparent renderer is also unseen. The bird then snaps back to its
 * stored spot and, after a short random delay, resumes eating through
 * BirdEatingFruitsAndVegetables.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BirdFlyAway : MonoBehaviour
{
    public float moveSpeed;
    public GameObject parent;
    private Vector2 newLocation;
    private bool isMoving;
    private Animator animator;
    private Vector2 originalLocation;
    bool BirdLocationResetted;
    public float BirdComebackTime = 5f;
    public GameObject ParentsParent;
    private Renderer ParentsParentRenderer;
    float CurrentBirdComebackTime;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        // Starting the default state at a random normalized time keeps birds that share one
        // animation out of step.
        animator.Play(0, -1, Random.value);

        originalLocation = parent.gameObject.transform.position;

        ParentsParentRenderer = ParentsParent.GetComponent<Renderer>();

    }

    // Update is called once per frame
    void Update()
    {
        if (isMoving)
        {
            // MoveTowards steps at most moveSpeed*deltaTime per frame and stops on newLocation
            // without overshooting.
            parent.transform.position = Vector2.MoveTowards(parent.transform.position, newLocation, moveSpeed * Time.deltaTime);
        }

    }

    IEnumerator ResetAnimationForBirdJump()
    {
        // Random.value * 2 gives a delay between 0 and 2 seconds.
        yield return new WaitForSeconds(Random.value * 2);
        animator.SetTrigger("StopFlying");
        HandleAttackBirds();
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        HandleFlyAway(collision);

    }

    private void HandleFlyAway(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {

            // Ignoring triggers while already moving keeps a flight from being restarted or
            // redirected mid-air.
            if (isMoving == false)
            {
                animator.SetTrigger("Fly");

                DisableAttackBird();


                GetComponent<AudioSource>().Play();

                CurrentBirdComebackTime = BirdComebackTime;
                if (collision.gameObject.transform.position.x < transform.position.x) // right side
                {
                    animator.SetFloat("Horizontal", 1);
                    // Random.Range with int bounds returns 0 to 9, so values 6 to 9 pick +2 and
                    // values 0 to 5 pick -2 on y: a 4 in 10 chance of drifting up.
                    newLocation = new Vector2(parent.transform.position.x, parent.transform.position.y) + new Vector2(50, Random.Range(0, 10) > 5 ? 2f : -2f);
                }
                else
                {
                    animator.SetFloat("Horizontal", -1);
                    newLocation = new Vector2(parent.transform.position.x, parent.transform.position.y) + new Vector2(-50, Random.Range(0, 10) > 5 ? 2f : -2f);
                }

                isMoving = true;

                // start rendering this bird That it's going out of scene
                GetComponent<BirdRenderer>().isEnabledToHide = true;



            }


        }
    }

    public void UpdateOriginalLocation(Vector2 _originalLocation)
    {
        originalLocation = _originalLocation;
    }
    public void UpdateBirdComebackTime(float _BirdComebackTime)
    {
        BirdComebackTime = _BirdComebackTime;


    }
    public void UpdateAttackFruitAndVegetable(GameObject gm)
    {
        BirdEatingFruitsAndVegetables BEF = GetComponent<BirdEatingFruitsAndVegetables>();
        if (BEF != null)
        {
            BEF.SetFruitsAndVegetablesManager(gm);
        }
        // With an eating component present, this places the parent at originalLocation and begins
        // eating at once.
        HandleAttackBirds();


    }

    void DisableAttackBird()
    {
        BirdEatingFruitsAndVegetables BEF = GetComponent<BirdEatingFruitsAndVegetables>();
        if(BEF != null)
        {
            BEF.StopEating();
        }
    }

    void HandleAttackBirds()
    {
        BirdEatingFruitsAndVegetables BEF = GetComponent<BirdEatingFruitsAndVegetables>();
        if(BEF != null)
        {
            // Bird Coming Back
            parent.gameObject.transform.position = originalLocation;
            BEF.StartEating();
        }
    }

        
    public void ResetBirdLocation()
    {
        BirdLocationResetted = true;
        
        
        StartCoroutine(HandleResetBirdLocation());
    }
    IEnumerator HandleResetBirdLocation()
    {
        yield return new WaitForSeconds(BirdComebackTime);
        if (BirdLocationResetted)
        {
            // Waiting until the grandparent renderer is unseen keeps the snap back out of view;
            // otherwise the check repeats after another BirdComebackTime.
            if (ParentsParentRenderer.isVisible == false)
            {
                isMoving = false;
                parent.transform.position = originalLocation;
                GetComponent<AudioSource>().Pause();
                StartCoroutine(ResetAnimationForBirdJump());
                BirdLocationResetted = false;

            }
            else
            {
                // restart all of this coroutines if bird parent is still visible
                StartCoroutine(HandleResetBirdLocation());
            }
            
        }
        

    }

}
