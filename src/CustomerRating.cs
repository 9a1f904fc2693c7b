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
    /// Activates the first num stars, so num must not exceed Ratings.Length. Customer passes values
    /// from 1 to 5.
    /// </summary>
    public void ShowStars(int num)
    {
        for(int i =0; i < num; i++)
        {
            Ratings[i].SetActive(true);
        }
    }
}
