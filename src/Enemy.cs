/*
 * Drives an enemy that chases the player with pathfinding, takes hits and drops loot when it dies.
 * Start looks up its components and runs two coroutine loops. One copies the path velocity into
 * the animator every frame. The other waits for a PlayerController, then polls the distance to it.
 * Damage sets off timed coroutines that stop the path, push the body back and start chasing again.
 * When health reaches zero, the enemy reports the kill, spawns drops and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class Enemy : MonoBehaviour
{
    public string EnemyName;
    public float Health;
    public float AttackPoints;
    public float Speed;
    public float attackTimeOut;
    AIPath aIPath;
    AIDestinationSetter aIDestinationSetter;
    Animator animator;
    public List<DropItem> dropItems;
    public List<ExtractedSkillPoints> extractedSkillPoints;
    public AudioClip DieAudioClip;
    public bool isDebug;

    private bool isAttacking;
    private float CurrentSpeed;
    public float KnockBackForce = 0.3f;
    public float Delay = 0.5f;
    /// <summary>
    /// This is true for the 1.5 s after a hit, and Damage ignores further hits while it is set.
    /// </summary>
    private bool isInDamage;
    private PlayerController PlayerController;

    void Start()
    {
        aIPath = GetComponent<AIPath>();
        animator = GetComponent<Animator>();
        aIDestinationSetter = GetComponent<AIDestinationSetter>();
        // Only this use is null-checked. UpdateAnimation, Damage and the distance loop use aIPath,
        // animator and aIDestinationSetter directly, so the object needs all three components.
        if (aIPath != null)
        {
            aIPath.maxSpeed = Speed;
        }
        // UpdateAnimation yields one frame and starts itself again, so the animator parameters
        // follow the movement every frame.
        StartCoroutine(UpdateAnimation());
        StartCoroutine(GetPlayerController());
    }

    /// <summary>
    /// Waits until the player is there (on a new game it lies asleep in the clinic, inactive); the
    /// distance loop depends on PlayerController being set.
    /// </summary>
    private IEnumerator GetPlayerController() {
        do
        {
            yield return null;
            PlayerController = FindObjectOfType<PlayerController>();
        } while (PlayerController == null);
        StartCoroutine(CheckForPlayerDistance(0));
    }

    IEnumerator UpdateAnimation()
    {
        yield return null;
        // The 0.4 dead zone leaves Horizontal and Vertical at their last values while the enemy
        // barely moves, so the animator keeps its facing. For example, velocity (0.1, -1) updates
        // only Vertical, to -1.
        if (aIPath.velocity.x > 0.4f || aIPath.velocity.x < -.4f)
        {
            animator.SetFloat("Horizontal", aIPath.velocity.x);
        }
        if (aIPath.velocity.y > 0.4f || aIPath.velocity.y < -.4f)
        {
            animator.SetFloat("Vertical", aIPath.velocity.y);
        }
        // For example, velocity (1, 1) with Speed 2 gives 2 × 2 = 4.
        CurrentSpeed = aIPath.velocity.sqrMagnitude * Speed;
        animator.SetFloat("Speed", CurrentSpeed);
        StartCoroutine(UpdateAnimation());
    }

    /// <summary>
    /// Polls on a changing interval. Because times is incremented before the wait, the first call
    /// waits 1 s. A poll after the player was within 5 units waits 6 s, and one after the player
    /// was farther away waits 2 s.
    /// </summary>
    IEnumerator CheckForPlayerDistance(float times) {
        times++;
        yield return new WaitForSeconds(times);
        float distance = Vector2.Distance(PlayerController.transform.position, transform.position);
        if (isDebug) {
            Debug.Log("Disance: "+distance.ToString());
        }
        // Within 5 units the enemy chases. Within 1.5 units it also deals a fixed 5 damage on this
        // poll, so this contact damage happens at most once per 6 s cycle.
        if (distance < 5) {
            aIDestinationSetter.target = PlayerController.transform;
            times = 5;
            if (distance < 1.5f) {
                PlayerController.DamagePlayer(5);
            }
        } else {
            aIDestinationSetter.target = null;
            times = 1;
        }
        StartCoroutine(CheckForPlayerDistance(times));
    }

    public void EndDamage()
    {
        animator.SetTrigger("Idle");
        aIPath.canMove = true;
        isInDamage = false;
    }

    /// <summary>
    /// Hits that land during the 1.5 s window are dropped, until EndDamageCoroutine clears
    /// isInDamage and lets the enemy move again.
    /// </summary>
    public void Damage(int DamagePoints)
    {
        if (isInDamage)
        {
            return;
        }
        else
        {
            aIDestinationSetter.target = null;
            isInDamage = true;
            Health -= DamagePoints;
            aIPath.canMove = false;
            animator.SetTrigger("Hurt");
            HandleKnockBack();
            StartCoroutine(EndDamageCoroutine());
            // The hurt and knockback steps still run on the killing hit. For example, Health 10
            // hit for 10 reaches 0, which triggers the death sound (if there is an AudioSource),
            // the kill report by EnemyName and Die.
            if (Health <= 0)
            {
                AudioSource auidoSource = gameObject.GetComponent<AudioSource>();
                if (auidoSource != null)
                {
                    auidoSource.clip = DieAudioClip;
                    auidoSource.Play();
                }
                FindObjectOfType<AchievementTracker>().HandleEnemyKill(EnemyName);
                StartCoroutine(Die());
            }
        }
    }

    IEnumerator EndDamageCoroutine()
    {
        yield return new WaitForSeconds(1.5f);
        EndDamage();
    }

    /// <summary>
    /// Pushes the enemy straight away from the player found here. Timeline: at 1.5 s EndDamage lets
    /// it move again, at 2 s StopMovement zeroes the body's velocity, and after a further Delay
    /// (0.5 s by default) movement resumes and the player is targeted again.
    /// </summary>
    private void HandleKnockBack()
    {
        // Get the PlayerController component
        var playerController = FindObjectOfType<PlayerController>();

        // Calculate the direction away from the player
        Vector2 knockbackDirection = (transform.position - playerController.gameObject.transform.position).normalized;

        // Retrieve the Rigidbody2D component of the enemy
        Rigidbody2D rb = GetComponent<Rigidbody2D>();

        aIPath.canMove = false;

        // Without a Rigidbody2D there is no push and no StopMovement chain, so movement comes back
        // only through EndDamage after 1.5 s.
        if (rb == null)
        {
            Debug.Log("RigidBody2d Not FOund");
            return;
        }

        // Apply the knockback force to the enemy by adding force to its rigidbody
        rb.AddForce(knockbackDirection * KnockBackForce, ForceMode2D.Impulse);
        StartCoroutine(StopMovement());
    }

    IEnumerator StopMovement()
    {
        // Wait for the knockback force to take effect
        yield return new WaitForSeconds(2f);

        // Stop the enemy from moving further due to knockback
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        StartCoroutine(StartMovementAfterStopping());
    }

    IEnumerator StartMovementAfterStopping()
    {
        yield return new WaitForSeconds(Delay);
        aIPath.canMove = true;
        // Targets the player again even if they are now beyond 5 units, and the next distance poll
        // may clear the target again.
        aIDestinationSetter.target = FindObjectOfType<PlayerControllerManager>().playerController.gameObject.transform;
    }


    IEnumerator Die()
    {
        aIPath.canMove = false;
        yield return new WaitForSeconds(0.1f);
        CreateDropItems();
        Destroy(gameObject);
    }

    private void CreateDropItems()
    {
        foreach(DropItem dropItem in dropItems) {
            float extraPercentage = FindObjectOfType<AchievementTracker>().SendToCity;
            // Each entry is rolled on its own, with SendToCity added as extra percentage points.
            // For example, ProbabilityOfDrop 30 plus SendToCity 10 drops when a roll in 0..100 is
            // at most 40. A total of 100 or more always drops.
            if (Random.Range(0f, 100f) <= dropItem.ProbabilityOfDrop + extraPercentage)
            {
                Instantiate(dropItem.PickableItem, new Vector3(transform.position.x, transform.position.y, 0), Quaternion.identity);
            }
        }
        foreach(ExtractedSkillPoints skillPoints in extractedSkillPoints) {
            // Spawns quantity copies of each skill-point prefab, each offset by up to 0.1 units in
            // x and y.
            for (var i = 0; i < skillPoints.quantity; i++) { 
                Instantiate(skillPoints.SkillPointPrefab, transform.position + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), 0), Quaternion.identity);
            }
        }
    }
}

/// <summary>
/// A loot entry: the prefab to spawn and its drop chance in percent, limited to 0–100 in the
/// inspector.
/// </summary>
[System.Serializable]
public class DropItem
{
    public GameObject PickableItem;
    [Range(0f, 100f)]
    public float ProbabilityOfDrop;
}
