// The engine's parts that no stand-in runs by itself: animation clips ending in an event, and 2D
// trigger contacts. Added to scene objects by Scenes; they act each frame like any component.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An animation clip of the given length that sends its event (a method name) at the end. It plays
/// when the object is enabled, or, with a parameter, each time the Animator's trigger or bool of
/// that name turns on (a trigger is used up by the transition).
/// </summary>
public class AnimationEventHost : MonoBehaviour
{
    public string method;
    public float seconds;
    public string parameter;
    public bool isTrigger;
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
        gameObject.SendMessage(method);
    }
}

/// <summary>
/// Trigger contacts: a collider on an object with a Rigidbody2D overlapping a trigger collider gets
/// OnTriggerEnter2D on both objects, and OnTriggerExit2D when they part or one goes inactive.
/// Collisions: two solid colliders, one of them with a Rigidbody2D, get OnCollisionEnter2D/Exit2D
/// alike (they overlap; nothing pushes them apart).
/// </summary>
public class Physics2DHost : MonoBehaviour
{
    readonly HashSet<(Collider2D trigger, Collider2D body)> touching = new HashSet<(Collider2D, Collider2D)>();
    readonly HashSet<(Collider2D, Collider2D)> hitting = new HashSet<(Collider2D, Collider2D)>();

    void FixedUpdate()
    {
        var live = FindObjectsOfType<Collider2D>();
        var now = new HashSet<(Collider2D, Collider2D)>();
        foreach (Collider2D body in live)
        {
            if (!body.enabled || body.isTrigger || body.GetComponent<Rigidbody2D>() == null) continue;
            foreach (Collider2D trigger in live)
                if (trigger != body && trigger.enabled && trigger.isTrigger && Overlap(trigger.bounds, body.bounds)) now.Add((trigger, body));
        }
        foreach (var pair in now)
            if (touching.Add(pair)) { pair.Item1.SendMessage("OnTriggerEnter2D", pair.Item2); pair.Item2.SendMessage("OnTriggerEnter2D", pair.Item1); }
        touching.RemoveWhere(pair =>
        {
            if (now.Contains(pair)) return false;
            if (pair.trigger && pair.trigger.gameObject.activeInHierarchy) pair.trigger.SendMessage("OnTriggerExit2D", pair.body);
            if (pair.body && pair.body.gameObject.activeInHierarchy) pair.body.SendMessage("OnTriggerExit2D", pair.trigger);
            return true;
        });
        Collisions(live);
    }

    void Collisions(Collider2D[] live)
    {
        var solid = System.Array.FindAll(live, c => c.enabled && !c.isTrigger);
        var now = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < solid.Length; i++)
            for (int j = i + 1; j < solid.Length; j++)
            {
                Collider2D a = solid[i], b = solid[j];
                if (a.gameObject != b.gameObject && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null) && Overlap(a.bounds, b.bounds)) now.Add((a, b));
            }
        foreach (var (a, b) in now)
            if (hitting.Add((a, b))) { a.SendMessage("OnCollisionEnter2D", new Collision2D(b.gameObject)); b.SendMessage("OnCollisionEnter2D", new Collision2D(a.gameObject)); }
        hitting.RemoveWhere(pair =>
        {
            if (now.Contains(pair)) return false;
            var (a, b) = pair;
            if (a && b && a.gameObject.activeInHierarchy) a.SendMessage("OnCollisionExit2D", new Collision2D(b.gameObject));
            if (a && b && b.gameObject.activeInHierarchy) b.SendMessage("OnCollisionExit2D", new Collision2D(a.gameObject));
            return true;
        });
    }

    static bool Overlap(Bounds a, Bounds b) => a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
}

/// <summary>An animator state that a trigger starts and whose clip ends in an event: the trigger is taken and the method sent after the clip's length.</summary>
public class TriggerClip : MonoBehaviour
{
    public string trigger, method;
    public float seconds;
    float elapsed = -1f;

    void Update()
    {
        var animator = GetComponent<Animator>();
        if (animator.GetBool(trigger)) { animator.SetBool(trigger, false); elapsed = 0f; }
        else if (elapsed >= 0f && (elapsed += Time.deltaTime) >= seconds) { elapsed = -1f; gameObject.SendMessage(method); }
    }
}
