/*
 * Runs a chicken that wanders, lays eggs on a timer and reacts to being thrown. A one-second
 * coroutine steps it up to Speed units toward a random nearby point and picks a new point on
 * arrival. A second coroutine counts down CurrentTimeToLayEggs, adds to EggSpawner.EggCount and
 * posts a localized notice. On solid ground, HandleLanding halves the current wait once per egg
 * and shows a heart for five seconds; on water it plays the Die trigger instead.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Localization;

public class ChickenManager : MonoBehaviour
{
    public GameObject HeartObject;
    bool canFly = true;

    public float TimeToLayEggs;
    public int ChickenId;
    float CurrentTimeToLayEggs;
    bool HasHeart;
    public bool IsOnWater;

    CarryableItem carryableItem;
    EggSpawner eggSpawner;

    public float Speed; // meters/second
    Vector3 target;
    Animator animator;


    // Start is called before the first frame update
    void Start()
    {
        canFly = true;
        carryableItem = GetComponent<CarryableItem>();
        eggSpawner = FindObjectOfType<EggSpawner>();
        animator = GetComponent<Animator>();
        // Starting the default-layer state at a random normalized time keeps chickens from
        // animating in step.
        animator.Play(0, -1, UnityEngine.Random.value);
        // Targeting the current spot makes the first tick pick a fresh random target.
        target = transform.position;
        CurrentTimeToLayEggs = TimeToLayEggs;
        StartCoroutine(LayEgg());
        StartCoroutine(UpdateViaCoroutine());
    }



    IEnumerator UpdateViaCoroutine()
    {

        yield return new WaitForSeconds(1f);

        float step = Speed;


        gameObject.transform.position = Vector3.MoveTowards(transform.position, target, step);
        if (Vector3.Distance(gameObject.transform.position, target) < 0.1f)
        {
            ResetPosition();
        }

        // Facing is only updated once the chicken has landed and while it is not being carried.
        if (!carryableItem.isGettingCarried && !canFly)
        {
            if (target.x < transform.position.x)
            {
                animator.SetFloat("Horizontal", -1);
            }
            else
            {
                animator.SetFloat("Horizontal", 1);
            }
        }



        StartCoroutine(UpdateViaCoroutine());
    }


    void ResetPosition()
    {
        // Example: from (2, 3) the new target lies within x 1 to 3 and y 2 to 4, with z set to 0.
        target = new Vector3(gameObject.transform.position.x + UnityEngine.Random.Range(-1f, 1f), gameObject.transform.position.y + UnityEngine.Random.Range(-1f, 1f), 0);
    }

    IEnumerator HandleNotification(string message)
    {
        yield return null;
        FindObjectOfType<ConsumtionNotificationManager>().ShowNotifications(message);
    }

    IEnumerator LayEgg()
    {
        HasHeart = false;
        // The halved wait counts only for the egg in progress; later eggs go back to the full
        // TimeToLayEggs. The wait reads CurrentTimeToLayEggs each frame, so a landing (or a load)
        // during it shortens it.
        float waited = 0;
        while (waited < CurrentTimeToLayEggs)
        {
            yield return null;
            waited += Time.deltaTime;
        }
        eggSpawner.EggCount++;
        CurrentTimeToLayEggs = TimeToLayEggs;

        LocalizedString message = new LocalizedString("MainCityUI", "egg_deposited");
        StartCoroutine(HandleNotification(message.GetLocalizedString()));
        StartCoroutine(LayEgg());
    }

    public void HandleDie()
    {
        Destroy(gameObject);
    }

    void HandleWaterLanding()
    {
        HeartObject.SetActive(false);
        animator.SetTrigger("Die");
    }

    public void HandleLanding()
    {
        // Water takes priority: no halving, heart or achievement, only the Die animation.
        if (IsOnWater)
        {
            HandleWaterLanding();
            return;
        }
        // Example: TimeToLayEggs 60 becomes a 30-second wait after the first landing. A second
        // landing before that egg leaves it at 30, because HasHeart is already set.
        if (!HasHeart)
        {
            CurrentTimeToLayEggs = CurrentTimeToLayEggs / 2;
            HasHeart = true;
        }
        canFly = false;
        HeartObject.SetActive(true);
        FindObjectOfType<AchievementTracker>().HandleChickenThrowing();
        StartCoroutine(HideHeart());
    }

    IEnumerator HideHeart()
    {
        yield return new WaitForSeconds(5f);
        HeartObject.SetActive(false);
    }

    public void HandlePickup()
    {
        canFly = true;
    }

    public float GetCurrentTimeToLayEggs()
    {
        return CurrentTimeToLayEggs;
    }
    /// <summary>
    /// Used when loading; replaces the wait length the LayEgg loop compares against.
    /// </summary>
    public void SetCurrentTimeToLayEggs(float timeToLayEggsFromSave)
    {
        CurrentTimeToLayEggs = timeToLayEggsFromSave;
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        // IsOnWater is set here and read by HandleLanding to choose the water outcome.
        if (collision.CompareTag("Water"))
        {
            IsOnWater = true;
        }
    }
}
