/*
 * Streaks the object vertically in local space between random heights. Each time it is enabled it
 * gets a random speed, a random Y scale and a random animation offset.
 */
using UnityEngine;

public class FastForwardEffect : MonoBehaviour
{
    public float Speed;
    public Vector3 StartPos;
    public Vector3 EndPos;
    public float MinScaleY;
    public float MaxScaleY;
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        float step = Speed * Time.deltaTime;
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, EndPos, step);
        // Within 0.1 of EndPos, new random endpoints are picked, but the object keeps its spot and
        // heads for the new EndPos, so StartPos only matters on enable.
        if (Vector3.Distance(transform.localPosition, EndPos) < 0.1f)
        {
            ResetPosition();
        }
    }

    private void OnEnable()
    {
        GetComponent<Animator>().Play(0, -1, Random.value);
        Speed = Random.Range(10f, 400f);
        transform.localScale = new Vector3(transform.localScale.x, Random.Range(MinScaleY, MaxScaleY), transform.localScale.z);
        // ResetPosition runs first so that StartPos holds a fresh random height before the object
        // is placed there.
        ResetPosition();
        transform.localPosition = StartPos;
    }
    private void ResetPosition()
    {
        StartPos = new Vector3(0, Random.Range(-500f, 500f), 0);
        EndPos = new Vector3(0, Random.Range(-500f, 500f), 0);
    }
}
