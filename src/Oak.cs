/*
 * Moves an oak through three growth stages on a countdown and swaps its sprite at stages 2 and 3;
 * stage 1 keeps whatever sprite the renderer already has.
 */
using UnityEngine;

public class Oak : MonoBehaviour
{
    public int DaysToChangeOneState;
    public Sprite[] sprites;
    public SpriteRenderer spriteRenderer;
    private float TimeToChangeState;
    private float TimeInADay = 10f;
    private int currentState = 1;

    void Start()
    {
        // One day lasts TimeInADay seconds, so 3 days per stage gives a 30-second countdown.
        TimeToChangeState = DaysToChangeOneState * TimeInADay;
    }

    void Update()
    {
        if (currentState < 3)
        {
            TimeToChangeState -= Time.deltaTime;

            if (TimeToChangeState <= 0f)
            {
                currentState += 1;
                TimeToChangeState = DaysToChangeOneState * TimeInADay;
                UpdateSpriteAsPerState(currentState);
            }
        }
    }

    /// <summary>
    /// Stage 2 uses sprites[1] and stage 3 uses sprites[2]; any other value leaves the sprite
    /// unchanged.
    /// </summary>
    private void UpdateSpriteAsPerState(int State)
    {
        if (State == 2)
        {
            spriteRenderer.sprite = sprites[1];
        }
        else if (State == 3)
        {
            spriteRenderer.sprite = sprites[2];
        }
    }
}
