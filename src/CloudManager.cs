using UnityEngine;

/// <summary>
/// Drifts the cloud at a constant physics velocity and wraps it back to x = -40 after MaxPostionX.
/// </summary>
public class CloudManager : MonoBehaviour
{
    Rigidbody2D rb;
    public float Speed;
    public float MaxPostionX;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.velocity = new Vector2(Speed, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if(transform.position.x > MaxPostionX)
        {
            transform.position = new Vector3(-40, transform.position.y, transform.position.z);
        }
    }
}
