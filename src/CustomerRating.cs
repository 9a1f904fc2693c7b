using UnityEngine;

public class CustomerRating : MonoBehaviour
{
    public GameObject[] Ratings;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void EndAnimationEventHandler()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Activates the first count stars, so count must not exceed Ratings.Length. Customer passes values
    /// from 1 to 5.
    /// </summary>
    public void ShowStars(int count)
    {
        for(int i =0; i < count; i++)
        {
            Ratings[i].SetActive(true);
        }
    }
}
