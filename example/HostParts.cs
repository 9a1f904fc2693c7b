// The engine's parts that no stand-in runs by itself: animation clips ending in an event, and 2D
// trigger contacts. Added to scene objects by Scenes; they act each frame like any component.
using System.Collections.Generic;
using UnityEngine;

/// <summary>An animation clip of the given length that sends its event (a method name) at the end,
/// to target when the animated object is a child of the one holding the script.</summary>
public class AnimationEventHost : MonoBehaviour
{
    public string method;
    public float seconds;
    public GameObject target;
    float elapsed;

    void OnEnable() { elapsed = 0f; }
    void Update()
    {
        if (elapsed < 0f) return;
        elapsed += Time.deltaTime;
        if (elapsed >= seconds) { elapsed = -1f; (target != null ? target : gameObject).SendMessage(method); }
    }
}

/// <summary>
/// Trigger contacts: a collider on an object with a Rigidbody2D overlapping a trigger collider gets
/// OnTriggerEnter2D on both objects, and OnTriggerExit2D when they part or one goes inactive.
/// </summary>
public class Physics2DHost : MonoBehaviour
{
    readonly HashSet<(Collider2D trigger, Collider2D body)> touching = new HashSet<(Collider2D, Collider2D)>();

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
    }

    static bool Overlap(Bounds a, Bounds b) => a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
}
