/*
 * A collectible diamond that shows the sprite for its skill point type and, once the player
 * touches it, flies to the points panel and credits that type there. Touching it starts a chain of
 * coroutines. One frame later the target point is worked out. A self-restarting coroutine then
 * moves the diamond one step per frame until it is within 1 unit. A submit coroutine then stops
 * every coroutine, reports the type to the PointsPanelManager and destroys the diamond.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PickableSkillPoint : MonoBehaviour
{
    public SkillPointType skillPointType;

    public Sprite GreenDiamond;
    public Sprite RedDiamond;
    public Sprite BlueDiamond;


    SpriteRenderer spriteRenderer;
    public float Speed = 5f;
    bool shouldMove;

    Vector3 newLocation;


    
    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // SetDiamond uses the renderer cached on the line above, so it must not run before Start.
        SetDiamond(skillPointType);
    }

    
    public void SetDiamond(SkillPointType skillPoint)
    {
        skillPointType = skillPoint;
        switch (skillPointType)
        {
            case SkillPointType.Blue:
                spriteRenderer.sprite = BlueDiamond;
                break;
            case SkillPointType.Red:
                spriteRenderer.sprite = RedDiamond;
                break;
            case SkillPointType.Green:
                spriteRenderer.sprite = GreenDiamond;
                break;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            StartCoroutine(HandleTriggerEnter());
        }
    }

    IEnumerator HandleTriggerEnter()
    {
        yield return null;

        Transform trans = FindObjectOfType<PointsPanelManager>().transform;

        // The panel's transform position is treated as a screen point and converted to world space
        // at the camera's near clip depth.
        newLocation = Camera.main.ScreenToWorldPoint(new Vector3(trans.position.x, trans.position.y, Camera.main.nearClipPlane));

      

        shouldMove = true;
        StartCoroutine(HandleUpdateViaCoroutine());
    }

    IEnumerator HandleUpdateViaCoroutine()
    {
        yield return null;
        if(shouldMove)
        {
            // Speed is a distance per step and is not scaled by time, so the diamond moves Speed
            // units on each frame this coroutine runs.
            transform.position = Vector3.MoveTowards(transform.position, newLocation, Speed);


            if(Vector3.Distance(transform.position, newLocation) < 1)
            {
                StartCoroutine(HandleSubmit());
            }

            // Restarting itself after a one-frame yield makes this a per-frame loop, which runs
            // until HandleSubmit stops all coroutines.
            StartCoroutine(HandleUpdateViaCoroutine());

        }
    }

    IEnumerator HandleSubmit()
    {
        yield return null;
        // Stopping every coroutine ends the movement loop before the point is credited and the
        // object destroyed.
        StopAllCoroutines();
        FindObjectOfType<PointsPanelManager>().HandleSubmit(skillPointType);
        Destroy(gameObject);
    }
}
