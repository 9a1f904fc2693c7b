/*
 * Shows one placement tile as empty or filled and reports props that touch it. Anything tagged
 * Prop, whether by trigger or solid contact, turns the tile filled and sends its X and Y to the
 * nearest Placement above it.
 */
using UnityEngine;

public class PlacementTileBehaviour : MonoBehaviour
{
    public int X;
    public int Y;
    public Sprite FilledSprite;
    private Sprite EmptySprite;
    // Start is called before the first frame update
    void Start()
    {
        // Remembers the renderer's own sprite as the empty look; the field stays null until Start
        // runs.
        EmptySprite = GetComponent<SpriteRenderer>().sprite;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ShowEmptySprite()
    {
        this.GetComponent<SpriteRenderer>().sprite = EmptySprite;
    }

    public void ShowFilledSprite()
    {
        this.GetComponent<SpriteRenderer>().sprite = FilledSprite;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The trigger and collision paths do the same work.
        if (collision.gameObject.CompareTag("Prop"))
        {
            HandleCollision();
            this.gameObject.GetComponent<SpriteRenderer>().sprite = FilledSprite;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Prop"))
        {
            HandleCollision();
            this.gameObject.GetComponent<SpriteRenderer>().sprite = FilledSprite;
        }
    }


    public void HandleCollision()
    {
        // Searches this object and then its ancestors for the Placement.
        this.gameObject.GetComponentInParent<Placement>().HandleCollision(X, Y);
    }
}
