// The engine's parts that no stand-in runs by itself: animation clips ending in an event, and 2D
// trigger contacts. Added to scene objects by Scenes; they act each frame like any component.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An animation clip of the given length that sends its event (a method name, with its object argument
/// if any) at the end. It plays
/// when the object is enabled, or, with a parameter, each time the Animator's trigger or bool of that name turns on (a
/// trigger is used up by the transition).
/// </summary>
public class AnimationEventHost : MonoBehaviour
{
    public string method;
    public float seconds;
    public string parameter;
    public bool isTrigger;
    public Object arg;
    float elapsed;

    void OnEnable() { elapsed = 0f; }
    void Update()
    {
        if (parameter != null && !GetComponent<Animator>().GetBool(parameter)) { elapsed = 0f; return; }
        if (elapsed < 0f) return;
        elapsed += Time.deltaTime;
        if (elapsed < seconds) return;
        elapsed = -1f;
        if (isTrigger) GetComponent<Animator>().SetBool(parameter, false);
        gameObject.SendMessage(method, arg);
    }
}

/// <summary>
/// Trigger contacts: a collider on an object with a Rigidbody2D overlapping a trigger collider gets
/// OnTriggerEnter2D on both objects, and OnTriggerExit2D when they part or one goes inactive; two solid
/// colliders, one on a body, get OnCollisionEnter2D/Exit2D the same way (a body's own children excepted).
/// Solid colliders: a dynamic body that moved into a solid collider not on a dynamic body (nor under its own
/// object) stops at its face, where the two still touch.
/// </summary>
public class Physics2DHost : MonoBehaviour
{
    readonly HashSet<(Collider2D trigger, Collider2D body)> touching = new HashSet<(Collider2D, Collider2D)>();
    readonly HashSet<(Collider2D, Collider2D)> colliding = new HashSet<(Collider2D, Collider2D)>();
    readonly Dictionary<Rigidbody2D, Vector2> last = new Dictionary<Rigidbody2D, Vector2>();

    // The physics step after the scripts' FixedUpdate moves, before Update reads the positions.
    void Update()
    {
        const float slack = 0.001f;
        var live = FindObjectsOfType<Collider2D>();
        foreach (Rigidbody2D rb in FindObjectsOfType<Rigidbody2D>())
        {
            Vector2 now = rb.position, from = last.TryGetValue(rb, out Vector2 p) ? p : now;
            Collider2D body = rb.GetComponent<Collider2D>();
            if (rb.bodyType == RigidbodyType2D.Dynamic && body != null && body.enabled && !body.isTrigger)
                foreach (Collider2D wall in live)
                {
                    Rigidbody2D owner = wall.GetComponentInParent<Rigidbody2D>();
                    if (wall.isTrigger || !wall.enabled || Within(wall.transform, rb.transform) || owner != null && owner.bodyType == RigidbodyType2D.Dynamic) continue;
                    Vector2 c = wall.bounds.center, reach = (Vector2)(wall.bounds.extents + body.bounds.extents) - new Vector2(slack, slack);
                    if (Mathf.Abs(now.x - c.x) >= reach.x || Mathf.Abs(now.y - c.y) >= reach.y) continue;
                    if (Mathf.Abs(from.x - c.x) >= reach.x) now.x = c.x + (from.x < c.x ? -1 : 1) * (reach.x + slack / 2);
                    else if (Mathf.Abs(from.y - c.y) >= reach.y) now.y = c.y + (from.y < c.y ? -1 : 1) * (reach.y + slack / 2);
                    else continue; // it was in it already
                    rb.position = now;
                }
            last[rb] = now;
        }
    }

    void FixedUpdate()
    {
        var live = FindObjectsOfType<Collider2D>();
        var now = new HashSet<(Collider2D, Collider2D)>();
        var solid = new HashSet<(Collider2D, Collider2D)>();
        foreach (Collider2D body in live)
        {
            if (!body.enabled || body.isTrigger || body.GetComponent<Rigidbody2D>() == null) continue;
            foreach (Collider2D other in live)
                if (other != body && other.enabled && Overlap(other.bounds, body.bounds))
                {
                    if (other.isTrigger) now.Add((other, body));
                    else if (!Within(other.transform, body.transform) && !solid.Contains((body, other))) solid.Add((other, body));
                }
        }
        foreach (var pair in solid)
            if (colliding.Add(pair)) { pair.Item1.SendMessage("OnCollisionEnter2D", new Collision2D(pair.Item2.gameObject)); pair.Item2.SendMessage("OnCollisionEnter2D", new Collision2D(pair.Item1.gameObject)); }
        colliding.RemoveWhere(pair =>
        {
            if (solid.Contains(pair)) return false;
            if (pair.Item1 && pair.Item1.gameObject.activeInHierarchy) pair.Item1.SendMessage("OnCollisionExit2D", new Collision2D(pair.Item2.gameObject));
            if (pair.Item2 && pair.Item2.gameObject.activeInHierarchy) pair.Item2.SendMessage("OnCollisionExit2D", new Collision2D(pair.Item1.gameObject));
            return true;
        });
        foreach (var pair in now)
            if (touching.Add(pair)) { pair.Item1.SendMessage("OnTriggerEnter2D", pair.Item2); pair.Item2.SendMessage("OnTriggerEnter2D", pair.Item1); }
        touching.RemoveWhere(pair =>
        {
            if (now.Contains(pair)) return false;
            if (pair.trigger) pair.trigger.SendMessage("OnTriggerExit2D", pair.body); // a collider switched off gets its exit too
            if (pair.body) pair.body.SendMessage("OnTriggerExit2D", pair.trigger);
            return true;
        });
    }

    static bool Within(Transform t, Transform root) { for (; t != null; t = t.parent) if (t == root) return true; return false; }
    static bool Overlap(Bounds a, Bounds b) => a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
}
