/*
 * Chooses crops for a bird flock to attack on a timer. Start subscribes to static events that keep
 * a list of live crop managers and that deliver the bird collection object. When the collection
 * arrives, GetObjectToBeAttacked waits AttackTimeout seconds, then picks a random crop that is off
 * screen and, when scarecrows exist, farther than ScarecrowRadius from every one of them. A chosen
 * crop goes into ObjectToBeAttacked, and SetAttackLocationForBirds moves the flock there; the
 * coroutine then stops restarting itself. A failed try restarts it, and so does losing the target
 * or the end of the cooldown that ShowNotificationForDestroy starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

public class AttackBirdManager : MonoBehaviour
{
    /// <summary>
    /// Seconds waited before each attempt to choose a target; CheckForDestroyedObject waits half of
    /// it. Start replaces it with DemoAttackTimeOut when isDemo is set.
    /// </summary>
    public float AttackTimeout;
    public float BirdReturnTimeout;

    /// <summary>
    /// Distance in x and y world units; a crop at or within this distance of any scarecrow is
    /// rejected.
    /// </summary>
    public float ScarecrowRadius;

    public List<Placement> placements;

    /// <summary>
    /// Set only by the bird collection creation event. SetAttackLocationForBirds reads it, and the
    /// search starts only once it is set.
    /// </summary>
    GameObject BirdCollection;

    [Header("Demo Information")]
    public bool isDemo;

    public float DemoAttackTimeOut;

    float CurrentAttactTimeout;

    GameObject ObjectToBeAttacked;

    /// <summary>
    /// True from ShowNotificationForDestroy until CheckForDestroyedObject clears it. It blocks
    /// repeat notifications and keeps the destroyed handler from starting a second search while the
    /// cooldown runs.
    /// </summary>
    bool hasDestroyedSomething;
    private void Start()
    {
        if (isDemo)
        {
            Debug.Log("Demo Operation Sets Flags");
            AttackTimeout = DemoAttackTimeOut;
        }

        // The list is created before subscribing, so the created handler never adds into a null
        // list.
        fruitsAndVegetablesManagers = new List<FruitsAndVegetablesManager>();
        FruitsAndVegetablesManager.onFruitsAndVegetablesManagerCreated += FruitsAndVegetablesManager_onFruitsAndVegetablesManagerCreated;
        FruitsAndVegetablesManager.onFruitsAndVegetablesManagerDestroyed += FruitsAndVegetablesManager_onFruitsAndVegetablesManagerDestroyed;
 
        BirdCollectionNotifier.onBirdCollectionCreation += BirdCollectionNotifier_onBirdCollectionCreation;

    }

    List<FruitsAndVegetablesManager> fruitsAndVegetablesManagers;

    /// <summary>
    /// Each creation event starts its own search coroutine.
    /// </summary>
    private void BirdCollectionNotifier_onBirdCollectionCreation(GameObject _gm)
    {
        Debug.Log("Bird collection has been notified | "+AttackTimeout);
        BirdCollection = _gm;
        StartCoroutine(GetObjectToBeAttacked());
    }


    private void FruitsAndVegetablesManager_onFruitsAndVegetablesManagerDestroyed(FruitsAndVegetablesManager fruitsAndVegetablesManager)
    {
        fruitsAndVegetablesManagers.Remove(fruitsAndVegetablesManager);
        // The target gone otherwise than eaten (harvested): the attack is over, the loop looks again.
        if (fruitsAndVegetablesManager.gameObject == ObjectToBeAttacked && !hasDestroyedSomething)
        {
            StartCoroutine(GetObjectToBeAttacked());
        }
    }

    private void FruitsAndVegetablesManager_onFruitsAndVegetablesManagerCreated(FruitsAndVegetablesManager fruitsAndVegetablesManager)
    {
        fruitsAndVegetablesManagers.Add(fruitsAndVegetablesManager);
    }

    IEnumerator GetObjectToBeAttacked()
    {
        // The wait comes before any check, so the first attack comes no sooner than AttackTimeout
        // after the collection arrives.
        yield return new WaitForSeconds(AttackTimeout);

        if (ObjectToBeAttacked==null)
        {
            bool foundObjectToAttack = false;

            if (fruitsAndVegetablesManagers.Count > 0)
            {
                ScareCrowManager[] scareCrowManagers = FindObjectsOfType<ScareCrowManager>();
                
                if (scareCrowManagers.Length==0)
                {
                    // The integer Range excludes its maximum, so with 3 crops rand is 0, 1 or 2.
                    int rand = UnityEngine.Random.Range(0, fruitsAndVegetablesManagers.Count);
                    // Without scarecrows there is one random pick per round; a visible crop fails
                    // the round, and the search retries after another full timeout.
                    if (!IsObjectInView(fruitsAndVegetablesManagers[rand].gameObject))
                    {
                        foundObjectToAttack = true;
                        ObjectToBeAttacked = fruitsAndVegetablesManagers[rand].gameObject;
                    }              
                }
                else
                {
                    // With scarecrows, up to five random picks are tried in one round.
                    int loopBreaker = 0;
                    do
                    {
                        bool hasScare = true;
                        int rand = UnityEngine.Random.Range(0, fruitsAndVegetablesManagers.Count);
                        // A pick passes only if every scarecrow is beyond the radius. Once a near
                        // scarecrow clears hasScare, a later far one copies that false into
                        // foundObjectToAttack, so scarecrow order does not matter. A visible crop
                        // never sets the flag.
                        foreach (var item in scareCrowManagers)
                        {                       
                            
                            // Vector2.Distance ignores z, so only the x-y separation counts.
                            if (Vector2.Distance(item.gameObject.transform.position, fruitsAndVegetablesManagers[rand].gameObject.transform.position)> ScarecrowRadius)
                            {
                                if (!IsObjectInView(fruitsAndVegetablesManagers[rand].gameObject))
                                {
                                    foundObjectToAttack = hasScare;
                                    ObjectToBeAttacked = fruitsAndVegetablesManagers[rand].gameObject;
                                }
                            }
                            else
                            {
                                // ObjectToBeAttacked may still hold the rejected crop here; it is
                                // cleared below when no crop is chosen.
                                foundObjectToAttack = false;
                                hasScare = false;
                            }
                        }
                        if (foundObjectToAttack)
                        {
                            break;
                        }
                        loopBreaker++;
                    } while (loopBreaker<5);
                }

                

                // On success nothing restarts the coroutine; the search stays idle until the
                // target is lost or the cooldown ends.
                if (foundObjectToAttack)
                {                

                    //Do attack
                    SetAttackLocationForBirds();

                }
                else
                {
                    //If no valid objects for attack, wait for more timeout
                    ObjectToBeAttacked = null;
                    StartCoroutine(GetObjectToBeAttacked());
                }
            }
            else
            {
                //Wait for another thingy to become availabale
                StartCoroutine(GetObjectToBeAttacked());
            }

        }
        else //an existing bad object already exists, wait for another timeout
        {
            // Reached when a restart finds the previous target still alive; polling repeats each
            // timeout until it is gone.
            StartCoroutine(GetObjectToBeAttacked());
        }

        
    }

    void SetAttackLocationForBirds()
    {
        // Children are gathered before the parent moves; each bird then gets its own point near
        // the target.
        BirdFlyAway[] birds = BirdCollection.GetComponentsInChildren<BirdFlyAway>();
        BirdCollection.transform.position = ObjectToBeAttacked.transform.position;
        foreach (var bird in birds)
        {
            bird.UpdateBirdComebackTime(BirdReturnTimeout);
            // Picks a random point in a 2x2 square centred on the target. For a target at (4, 2),
            // x falls in 3..5 and y in 1..3.
            Vector2 attackPos = new Vector2(UnityEngine.Random.Range(ObjectToBeAttacked.transform.position.x - 1, ObjectToBeAttacked.transform.position.x + 1), UnityEngine.Random.Range(ObjectToBeAttacked.transform.position.y - 1, ObjectToBeAttacked.transform.position.y + 1));
            bird.UpdateOriginalLocation(attackPos);
            bird.UpdateAttackFruitAndVegetable(ObjectToBeAttacked);
        }        
    }

    /// <summary>
    /// Renderer.isVisible is true while any camera renders the object; the crop object must carry a
    /// Renderer.
    /// </summary>
    bool IsObjectInView(GameObject gm)
    {
        if (gm.GetComponent<Renderer>().isVisible)
        {
            return true;
        }
        else //not visible=false return false
        {
            return false;
        }
    }

    /// <summary>
    /// Only the first call in each cooldown shows the notification and starts the cooldown.
    /// </summary>
    public void ShowNotificationForDestroy()
    {
        if (!hasDestroyedSomething)
        {
            hasDestroyedSomething = true;
            LocalizedString localKey = new LocalizedString("DialogueCollection", "BatBirdAttackMessage");
            FindObjectOfType<BatNotificationManager>().ShowNotification(localKey.GetLocalizedString());
            StartCoroutine(CheckForDestroyedObject());
        }

    }

    IEnumerator CheckForDestroyedObject()
    {
        // With AttackTimeout 20, the flag clears after 10 s. The new search then waits its own 20
        // s, so the next attack comes at least 30 s after the notification.
        yield return new WaitForSeconds(AttackTimeout/2);
        hasDestroyedSomething = false;
        StartCoroutine(GetObjectToBeAttacked());
    }

    /// <summary>
    /// Removes the static event handlers so this destroyed component is no longer called.
    /// </summary>
    private void OnDestroy()
    {
        FruitsAndVegetablesManager.onFruitsAndVegetablesManagerCreated -= FruitsAndVegetablesManager_onFruitsAndVegetablesManagerCreated;
        FruitsAndVegetablesManager.onFruitsAndVegetablesManagerDestroyed -= FruitsAndVegetablesManager_onFruitsAndVegetablesManagerDestroyed;

        BirdCollectionNotifier.onBirdCollectionCreation -= BirdCollectionNotifier_onBirdCollectionCreation;
    }
}
