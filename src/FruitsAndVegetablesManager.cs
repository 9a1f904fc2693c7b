/*
 * Grows a crop through three sprite stages on a 5 second coroutine tick, and at stage 3 stops
 * ticking and enables its colliders and crafting item for harvest. Static events announce each
 * crop on Start and on OnDestroy. A load path sets the stage and remaining time before Start and
 * reapplies the sprite and stage 3 state one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FruitsAndVegetablesManager : MonoBehaviour
{
    public string CropName;

    public int stage = 1;
    /// <summary>
    /// Seconds per stage; PlowedLandManager.GrowItem overwrites it from the day length.
    /// </summary>
    public float TimePerStage = 1300;

    public Sprite[] sprites;

    private float timeInThisStage;

    public CircleCollider2D circleCollider2D;
    public CircleCollider2D circleCollider2DTrigger;

    public CraftingItem craftingItem;


    public delegate void OnFruitsAndVegetablesManagerCreated(FruitsAndVegetablesManager fruitsAndVegetablesManager);
    public static event OnFruitsAndVegetablesManagerCreated onFruitsAndVegetablesManagerCreated;

    public delegate void OnFruitsAndVegetablesManagerDestroyed(FruitsAndVegetablesManager fruitsAndVegetablesManager);
    public static event OnFruitsAndVegetablesManagerDestroyed onFruitsAndVegetablesManagerDestroyed;

    private SpriteRenderer spriteRenderer;
    // Start is called before the first frame update
    void Start()
    {
        if (!inLoadMode) timeInThisStage = TimePerStage;
        spriteRenderer = GetComponent<SpriteRenderer>();

        // Always the first sprite here; a loaded crop gets its stage sprite from HandlePostLoad a
        // second later.
        spriteRenderer.sprite = sprites[0];

        onFruitsAndVegetablesManagerCreated?.Invoke(this);

        StartCoroutine(HandleUpdateViaCoroutine());
    }

    private IEnumerator SendCreateSignal()
    {
        yield return new WaitForSeconds(1f);
        onFruitsAndVegetablesManagerCreated?.Invoke(this);
    }

    private IEnumerator HandleUpdateViaCoroutine()
    {
        // Time drops in 5 second steps, so a stage ends on the first tick at or past TimePerStage:
        // with 12 it advances at 15 seconds, and with 1300 after 260 ticks.
        yield return new WaitForSeconds(5f);

        if (stage != 3)
        {
            timeInThisStage -= 5f;
            if (timeInThisStage <= 0)
            {
                stage++;
                ChangeSprite();
                timeInThisStage = TimePerStage;

                HandleStage3();
            }

            StartCoroutine(HandleUpdateViaCoroutine());
        }
    }

    private void ChangeSprite()
    {
        if (spriteRenderer == null)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
        // Stage is 1-based: stage 2 shows sprites[1].
        spriteRenderer.sprite = sprites[stage - 1];
    }

    private void HandleStage3()
    {
        if (stage == 3)
        {
            circleCollider2D.enabled = true;
            circleCollider2DTrigger.enabled = true;
            craftingItem.enabled = true;

            craftingItem.HandleStage3ForFruitsAndVegetable();
        }
    }

    public int GetStage()
    {
        return stage;
    }

    public float GetTimeInThisStage()
    {
        return timeInThisStage;
    }

    /// <summary>
    /// Set only by SetStageAndTime and cleared by HandlePostLoad; Start reads it to keep the loaded
    /// time.
    /// </summary>
    private bool inLoadMode;

    /// <summary>
    /// Called by the plowed land right after Instantiate, before Start; Start keeps the loaded
    /// remainder.
    /// </summary>
    public void SetStageAndTime(int _stage, float _timeInThisStage)
    {
        stage = _stage;
        timeInThisStage = _timeInThisStage;

        inLoadMode = true;

        StartCoroutine(HandlePostLoad());
    }

    private IEnumerator HandlePostLoad()
    {
        yield return new WaitForSeconds(1f);

        ChangeSprite();
        // Needed for a crop loaded at stage 3, because the tick coroutine calls HandleStage3 only
        // when a stage advances.
        HandleStage3();

        inLoadMode = false;
    }

    private void OnDestroy()
    {
        onFruitsAndVegetablesManagerDestroyed?.Invoke(this);
    }
}
