/*
 * Eases this object so that the PlayerController found at Start sits at the centre of the main
 * camera's view. SetTarget can switch to another transform.
 */
using UnityEngine;

//CameraFollower

public class CameraFollower : MonoBehaviour
{
    public float dampTime = 0.15f;

    private Vector3 velocity = Vector3.zero;

    private Transform target;
    private Camera camera1;

    // Start is called before the first frame update
    void Start()
    {
        target = FindObjectOfType<PlayerController>().gameObject.transform;
        camera1 = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        if (target)
        {
            Vector3 point = camera1.WorldToViewportPoint(target.position);
            // This is the world offset from the point at the viewport centre, taken at the
            // target's depth, to the target. Under 0.09 units the camera does not move.
            Vector3 delta = target.position - camera1.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, point.z));
            if (delta.magnitude < 0.09f)
                return;
            Vector3 destination = transform.position + delta;
            // SmoothDamp carries velocity from frame to frame and closes the gap in roughly
            // dampTime seconds.
            transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
        }
    }

    public Transform GetTarget()
    {
        return target;
    }

    public void SetTarget(Transform newTarget)
    {
        target = newTarget;
    }
}
