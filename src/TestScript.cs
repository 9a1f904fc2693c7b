using UnityEngine;

public class TestScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Reads the third profile, so the list needs at least three entries whenever it is
        // non-null.
        if (SaveData.current.propManagerProfiles != null)
        {
            Debug.Log("[Test DATA]" + SaveData.current.propManagerProfiles[2].id.ToString() 
                + " | " + SaveData.current.propManagerProfiles[2].RespawnTimeRemaining.ToString());
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
